using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Record and file identifiers
    /// </summary>
    public static class GUID
    {
        /// <summary>
        /// A new GUID as 32 upper-case hex digits
        /// </summary>
        /// <returns>GUID</returns>
        public static string GetGUID()
        {
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }
    }
}
