using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common.ConfigurationFile
{
    /// <summary>
    /// Comma separated items with RFC 4180 quoting
    /// </summary>
    public class CSV
    {
        /// <summary>
        /// Form of the text read
        /// </summary>
        public enum StringStyle
        {
            /// <summary>RFC 4180</summary>
            Std
        }

        /// <summary>Items</summary>
        private List<string> m_ItemList;

        /// <summary>
        /// Creates empty items
        /// </summary>
        /// <param name="inItemCount">Item count</param>
        public CSV(int inItemCount)
        {
            m_ItemList = new List<string>();
            for (int idx = 0; idx < inItemCount; idx++)
            {
                m_ItemList.Add(string.Empty);
            }
        }

        /// <summary>
        /// Reads one CSV line
        /// </summary>
        /// <param name="inText">CSV text</param>
        /// <param name="inStringStyle">Form of the text</param>
        public CSV(string inText, StringStyle inStringStyle)
        {
            m_ItemList = new List<string>();
            StringBuilder item = new StringBuilder();
            bool quoted = false;
            for (int idx = 0; idx < inText.Length; idx++)
            {
                char c = inText[idx];
                if (quoted)
                {
                    if (c != '"')
                    {
                        item.Append(c);
                    }
                    else if (idx + 1 < inText.Length && inText[idx + 1] == '"')
                    {
                        item.Append('"');
                        idx++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    m_ItemList.Add(item.ToString());
                    item.Clear();
                }
                else
                {
                    item.Append(c);
                }
            }
            m_ItemList.Add(item.ToString());
        }

        /// <summary>
        /// Item at the index
        /// </summary>
        public string this[int inIndex]
        {
            get { return m_ItemList[inIndex]; }
            set { m_ItemList[inIndex] = value; }
        }

        /// <summary>
        /// Copy of the items
        /// </summary>
        public string[] Items
        {
            get { return m_ItemList.ToArray(); }
        }

        /// <summary>
        /// Items as one CSV line; an item holding a comma, quote or line break is quoted
        /// </summary>
        public string Plain
        {
            get
            {
                string[] fields = new string[m_ItemList.Count];
                for (int idx = 0; idx < m_ItemList.Count; idx++)
                {
                    string item = m_ItemList[idx] ?? string.Empty;
                    if (item.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                    {
                        item = "\"" + item.Replace("\"", "\"\"") + "\"";
                    }
                    fields[idx] = item;
                }
                return string.Join(",", fields);
            }
        }
    }
}
