using System.Text.RegularExpressions;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Text checks
    /// </summary>
    public static class CheckMethod
    {
        /// <summary>
        /// Whether the pattern matches the text
        /// </summary>
        /// <param name="inText">Text</param>
        /// <param name="inPattern">Regular expression</param>
        /// <param name="inIgnoreCase">Whether the match ignores case</param>
        /// <returns>true: matches</returns>
        public static bool RegularExpression(string inText, string inPattern, bool inIgnoreCase)
        {
            return Regex.IsMatch(inText, inPattern, inIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
        }
    }
}
