namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// One placeholder of a message and the text that replaces it
    /// </summary>
    public class AlterString
    {
        /// <summary>Placeholder</summary>
        private string m_Key;
        /// <summary>Replacement text</summary>
        private string m_Value;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inKey">Placeholder</param>
        /// <param name="inValue">Replacement text</param>
        public AlterString(string inKey, string inValue)
        {
            m_Key = inKey;
            m_Value = inValue;
        }

        /// <summary>
        /// Reads the pair back from EncodeString
        /// </summary>
        /// <param name="inEncodeString">Two-item Plain string</param>
        public AlterString(string inEncodeString)
        {
            BSTRX bstrx = new BSTRX(inEncodeString, BSTRX.StringStyle.Plain);
            m_Key = bstrx[0];
            m_Value = bstrx[1];
        }

        /// <summary>Placeholder</summary>
        public string Key
        {
            get { return m_Key; }
        }

        /// <summary>Replacement text</summary>
        public string Value
        {
            get { return m_Value; }
        }

        /// <summary>The pair as a two-item Plain string</summary>
        public string EncodeString
        {
            get { return new BSTRX(new string[] { m_Key, m_Value }).Plain; }
        }
    }
}
