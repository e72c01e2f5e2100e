// Stands in for avrdude.exe, the Windows build of avrdude that the program carries as a resource
// and starts to write a firmware file to the box: it runs Debian's avrdude with the arguments it
// was given and returns its exit code.
using System.Diagnostics;
using System.Linq;

namespace Avrdude
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var start = new ProcessStartInfo("avrdude", string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
            };

            using (Process avrdude = Process.Start(start))
            {
                avrdude.WaitForExit();
                return avrdude.ExitCode;
            }
        }
    }
}
