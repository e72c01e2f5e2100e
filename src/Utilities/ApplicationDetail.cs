/*
 * Immutable pair of an install path and a version, set once by the constructor and only read
 * afterwards.
 */
namespace Norvetor.Common.Utilities
{
    internal sealed class ApplicationDetail
    {
        public ApplicationDetail(string path, System.Version version)
        {
            Path = path;
            Version = version;
        }

        public string Path { get; }

        public System.Version Version { get; }
    }
}
