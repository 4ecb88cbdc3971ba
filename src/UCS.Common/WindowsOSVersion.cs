using System;
using System.Runtime.InteropServices;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Name and version of the operating system the program runs on
    /// </summary>
    public class WindowsOSVersion
    {
        /// <summary>Product name</summary>
        public string ProductName
        {
            get { return RuntimeInformation.OSDescription; }
        }

        /// <summary>Service pack, such as "Service Pack 1"; empty when there is none</summary>
        public string CSDVersion
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        /// <summary>Service pack, such as "SP1"</summary>
        public string CSDVersion_Short
        {
            get { return CSDVersion.Replace("Service Pack ", "SP"); }
        }

        /// <summary>Major.minor</summary>
        public string CurrentVersion
        {
            get { return Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor; }
        }

        /// <summary>Build</summary>
        public string CurrentBuild
        {
            get { return Environment.OSVersion.Version.Build.ToString(); }
        }

        /// <summary>Product name and service pack</summary>
        public string ProductName_CSDVersdion
        {
            get { return doJoin(ProductName, CSDVersion); }
        }

        /// <summary>Product name and short service pack</summary>
        public string ProductName_CSDVersdion_Short
        {
            get { return doJoin(ProductName, CSDVersion_Short); }
        }

        /// <summary>Version.build</summary>
        public string Version_Build
        {
            get { return CurrentVersion + "." + CurrentBuild; }
        }

        /// <summary>
        /// Product name, then a space and the service pack where there is one
        /// </summary>
        /// <param name="inProductName">Product name</param>
        /// <param name="inServicePack">Service pack</param>
        /// <returns>Joined name</returns>
        private static string doJoin(string inProductName, string inServicePack)
        {
            if (string.IsNullOrEmpty(inServicePack))
            {
                return inProductName;
            }
            return inProductName + " " + inServicePack;
        }
    }
}
