namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Message codes of the form "NNNN-XXX-L"
    /// </summary>
    public static class Code_MessageCD
    {
        /// <summary>
        /// Kind of message a code names
        /// </summary>
        public enum MessageCDTypeCode
        {
            /// <summary>The system messages of the 9901 family</summary>
            System,
            /// <summary>Codes outside the 99 range</summary>
            General,
            /// <summary>Other codes of the 99 range</summary>
            Node
        }

        /// <summary>Four digits, three digits or capitals, one capital</summary>
        private const string c_Pattern_MessageCD = @"^[0-9]{4}-[0-9A-Z]{3}-[A-Z]$";

        /// <summary>
        /// Whether the code has the message code shape, and its kind
        /// </summary>
        /// <param name="inMessageCD">Message code</param>
        /// <param name="outMessageCDType">Kind; System for an invalid code</param>
        /// <returns>true: a valid code</returns>
        public static bool Check(string inMessageCD, out MessageCDTypeCode outMessageCDType)
        {
            outMessageCDType = MessageCDTypeCode.System;
            if (inMessageCD == null || !CheckMethod.RegularExpression(inMessageCD, c_Pattern_MessageCD, false))
            {
                return false;
            }
            if (inMessageCD.StartsWith("9901"))
            {
                outMessageCDType = MessageCDTypeCode.System;
            }
            else if (inMessageCD.StartsWith("99"))
            {
                outMessageCDType = MessageCDTypeCode.Node;
            }
            else
            {
                outMessageCDType = MessageCDTypeCode.General;
            }
            return true;
        }
    }
}
