using Amazon;

namespace lorrevia.com.AWS.Common
{
    /// <summary>
    /// AWS regions
    /// </summary>
    public static class AWSEndpoint
    {
        /// <summary>
        /// Display name of a region, such as "Asia Pacific (Tokyo)" for "ap-northeast-1"
        /// </summary>
        /// <param name="inSystemName">Region system name</param>
        /// <returns>Display name</returns>
        public static string GetAWSRegionDisplayName(string inSystemName)
        {
            return RegionEndpoint.GetBySystemName(inSystemName).DisplayName;
        }
    }
}
