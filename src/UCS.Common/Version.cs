namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Version of this library
    /// </summary>
    public static class Version
    {
        /// <summary>Major, minor and build, two digits each: "020300" for 2.3.0</summary>
        public static string VersionFixString
        {
            get
            {
                System.Version version = typeof(Version).Assembly.GetName().Version;
                return version.Major.ToString("00") + version.Minor.ToString("00") + version.Build.ToString("00");
            }
        }
    }
}
