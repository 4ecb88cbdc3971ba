using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Text conversions shared by the records
    /// </summary>
    public static class ConvertMethod
    {
        /// <summary>Replacement of a character a stored field may not hold</summary>
        private const char c_CleanupChar = '_';

        /// <summary>
        /// Replaces every key in one pass; where keys start at the same place the longest wins
        /// </summary>
        /// <param name="inText">Text</param>
        /// <param name="inReplaceValueByKey">Replacement text by key; null counts as empty</param>
        /// <param name="inIgnoreCase">Whether keys match in any case</param>
        /// <returns>Replaced text</returns>
        public static string StringReplace(string inText, Dictionary<string, string> inReplaceValueByKey, bool inIgnoreCase)
        {
            if (string.IsNullOrEmpty(inText))
            {
                return inText;
            }
            StringComparison comparison = inIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            List<string> keys = new List<string>(inReplaceValueByKey.Keys);
            keys.RemoveAll(key => string.IsNullOrEmpty(key));
            keys.Sort((x, y) => y.Length.CompareTo(x.Length));

            StringBuilder result = new StringBuilder();
            int idx = 0;
            while (idx < inText.Length)
            {
                string matchedKey = keys.Find(key => idx + key.Length <= inText.Length && string.Compare(inText, idx, key, 0, key.Length, comparison) == 0);
                if (matchedKey == null)
                {
                    result.Append(inText[idx]);
                    idx++;
                }
                else
                {
                    result.Append(inReplaceValueByKey[matchedKey]);
                    idx += matchedKey.Length;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Single-line field: spaces, apostrophes and control characters become "_"
        /// </summary>
        /// <param name="inText">Text</param>
        /// <returns>Cleaned text</returns>
        public static string CleanupString(string inText)
        {
            return doCleanup(inText, false);
        }

        /// <summary>
        /// Multi-line field: apostrophes and control characters other than CR and LF become "_"
        /// </summary>
        /// <param name="inText">Text</param>
        /// <returns>Cleaned text</returns>
        public static string CleanupString_MultiLine(string inText)
        {
            return doCleanup(inText, true);
        }

        /// <summary>
        /// Replaces the characters a field may not hold
        /// </summary>
        /// <param name="inText">Text</param>
        /// <param name="inMultiLine">Whether CR, LF and spaces stay</param>
        /// <returns>Cleaned text</returns>
        private static string doCleanup(string inText, bool inMultiLine)
        {
            if (inText == null)
            {
                return null;
            }
            StringBuilder result = new StringBuilder(inText.Length);
            foreach (char c in inText)
            {
                bool keep;
                if (c == '\r' || c == '\n' || c == ' ')
                {
                    keep = inMultiLine;
                }
                else
                {
                    keep = c != '\'' && !char.IsControl(c);
                }
                result.Append(keep ? c : c_CleanupChar);
            }
            return result.ToString();
        }

        /// <summary>
        /// Cuts a text whose UTF-8 length passes the limit to the longest whole-character head that
        /// fits with the overflow marker, and appends the marker
        /// </summary>
        /// <param name="inText">Text</param>
        /// <param name="inOverflowString">Overflow marker</param>
        /// <param name="inMaximumByteLength">Limit in UTF-8 bytes</param>
        /// <returns>Text within the limit</returns>
        public static string ShrinkTextUseByteLength(string inText, string inOverflowString, int inMaximumByteLength)
        {
            if (inText == null || Encoding.UTF8.GetByteCount(inText) <= inMaximumByteLength)
            {
                return inText;
            }
            int byteLength = Encoding.UTF8.GetByteCount(inOverflowString);
            StringBuilder result = new StringBuilder();
            foreach (Rune rune in inText.EnumerateRunes())
            {
                byteLength += rune.Utf8SequenceLength;
                if (byteLength > inMaximumByteLength)
                {
                    break;
                }
                result.Append(rune.ToString());
            }
            return result.Append(inOverflowString).ToString();
        }

        /// <summary>
        /// MD5 of the UTF-8 bytes
        /// </summary>
        /// <param name="inText">Text</param>
        /// <returns>Hash</returns>
        public static byte[] GetMD5_UTF8(string inText)
        {
            return MD5.HashData(Encoding.UTF8.GetBytes(inText));
        }

        /// <summary>
        /// Upper-case hex text
        /// </summary>
        /// <param name="inBytes">Bytes</param>
        /// <returns>Hex text</returns>
        public static string Byte2HexString(byte[] inBytes)
        {
            return Convert.ToHexString(inBytes);
        }

        /// <summary>
        /// UTF-8 decode
        /// </summary>
        /// <param name="inBytes">UTF-8 bytes</param>
        /// <returns>Text</returns>
        public static string UTF8Byte2String(byte[] inBytes)
        {
            return Encoding.UTF8.GetString(inBytes);
        }
    }
}
