using System;
using System.IO;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Folders beside the running program
    /// </summary>
    public static class INISystem
    {
        /// <summary>Settings folder INI</summary>
        public static string INIFileFolderPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "INI"); }
        }

        /// <summary>Monitor file folder Pool</summary>
        public static string PoolFolderPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Pool"); }
        }

        /// <summary>Statistics file folder Statistics</summary>
        public static string StatisticsFolderPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Statistics"); }
        }
    }
}
