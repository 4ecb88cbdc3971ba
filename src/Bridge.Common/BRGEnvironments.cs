using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Facts of the machine the program runs on
    /// </summary>
    public static class BRGEnvironments
    {
        /// <summary>Machine name</summary>
        public static string ComputerName
        {
            get { return Environment.MachineName; }
        }
    }
}
