using Norvetor.Common.LoggerUtility;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Norvetor.Common.Update
{
    /// <summary>
    ///     Verifying firmware update file.
    /// </summary>
    internal static class MD5Verifier
    {
        /// <summary>
        ///     Verifying firmware update file.
        /// </summary>
        /// <param name="filePath">Path to downloaded update file</param>
        /// <param name="md5Hash">Original file hash</param>
        /// <returns>True if file is verify, false otherwise</returns>
        internal static bool Verify(string filePath, string md5Hash)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (FileStream fileStream = File.OpenRead(filePath))
                {
                    byte[] hash = md5.ComputeHash(fileStream);
                    // Each hash byte becomes two uppercase hex digits, so the 16-byte MD5 gives 32
                    // characters.
                    StringBuilder sb = new StringBuilder(hash.Length * 2);

                    for (int i = 0; i < hash.Length; ++i)
                        sb.Append(hash[i].ToString("X2"));

                    // The comparison ignores case, so an expected hash in lowercase still matches.
                    // A null expected hash never matches.
                    if (string.Equals(sb.ToString(), md5Hash, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.LogInfo("Update file is valid", LogCategory.Updater);
                        return true;
                    }
                }
            }

            // This is reached only on a mismatch. Errors opening the file propagate without being
            // logged.
            Logger.LogError("Update file is invalid", LogCategory.Updater);

            return false;
        }
    }
}
