using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// File helpers
    /// </summary>
    public static class FileControl
    {
        /// <summary>Units above bytes</summary>
        private static readonly string[] s_Units = new string[] { "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Size for display: "512B" under 1024 bytes, else one decimal and KB, MB, GB or TB
        /// </summary>
        /// <param name="inBytes">Size in bytes</param>
        /// <returns>Display text</returns>
        public static string EditFileSize(long inBytes)
        {
            if (inBytes < 1024)
            {
                return inBytes.ToString(CultureInfo.InvariantCulture) + "B";
            }
            double size = inBytes / 1024.0;
            int unitIndex = 0;
            while (size >= 1024.0 && unitIndex < s_Units.Length - 1)
            {
                size /= 1024.0;
                unitIndex++;
            }
            return size.ToString("0.0", CultureInfo.InvariantCulture) + s_Units[unitIndex];
        }
    }
}
