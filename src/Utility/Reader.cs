using System.IO;

namespace Utility
{
    /// <summary>
    /// Reads the local data files.
    /// </summary>
    public static class Reader
    {
        /// <summary>
        /// The whole file, or null when there is none.
        /// </summary>
        public static string ReadText(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllText(path);
        }
    }
}
