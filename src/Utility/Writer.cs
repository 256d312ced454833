using System;
using System.IO;

namespace Utility
{
    /// <summary>
    /// Writes the local data files.
    /// </summary>
    public static class Writer
    {
        /// <summary>
        /// Writes text as the whole file, making its folder when missing. False when it fails.
        /// </summary>
        public static bool Create(string path, string text)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
