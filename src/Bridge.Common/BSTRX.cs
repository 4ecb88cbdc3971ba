using System;
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Item list of one record. Base64Extension writes one Monitor file line; Plain writes a list
    /// that nests inside one item of another list.
    /// </summary>
    public class BSTRX
    {
        /// <summary>
        /// Form of the text a list is read from: PlainTab is a Base64Extension line, every other
        /// style a Plain string.
        /// </summary>
        public enum StringStyle
        {
            Plain,
            PlainTab,
            Plain09,
            DelimitTab,
            BSTRX
        }

        /// <summary>Item separator of both encodings</summary>
        private const char c_Delimiter = '\t';
        /// <summary>Escape character of the Plain encoding</summary>
        private const char c_Escape = '\\';

        /// <summary>Items</summary>
        private List<string> m_ItemList;

        /// <summary>
        /// Creates a list of empty items
        /// </summary>
        /// <param name="inItemCount">Item count</param>
        public BSTRX(int inItemCount)
        {
            m_ItemList = new List<string>();
            for (int idx = 0; idx < inItemCount; idx++)
            {
                m_ItemList.Add(string.Empty);
            }
        }

        /// <summary>
        /// Creates a list holding the given items
        /// </summary>
        /// <param name="inItems">Items</param>
        public BSTRX(string[] inItems)
        {
            m_ItemList = new List<string>(inItems);
        }

        /// <summary>
        /// Reads a list from its encoded text; an empty text gives no items, except in the
        /// DelimitTab style, where it is one empty item
        /// </summary>
        /// <param name="inString">Encoded text</param>
        /// <param name="inStringStyle">Form of the text</param>
        public BSTRX(string inString, StringStyle inStringStyle)
        {
            m_ItemList = new List<string>();
            if (inString == null || (inString.Length == 0 && inStringStyle != StringStyle.DelimitTab))
            {
                return;
            }

            if (inStringStyle == StringStyle.PlainTab)
            {
                foreach (string item in inString.Split(c_Delimiter))
                {
                    m_ItemList.Add(Encoding.UTF8.GetString(Convert.FromBase64String(item)));
                }
            }
            else
            {
                doParsePlain(inString);
            }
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
        /// The items themselves; adding to it grows the list
        /// </summary>
        public List<string> ItemList
        {
            get { return m_ItemList; }
        }

        /// <summary>
        /// Copy of the items
        /// </summary>
        public string[] Items
        {
            get { return m_ItemList.ToArray(); }
        }

        /// <summary>
        /// Each item as Base64 of its UTF-8 bytes, joined by tabs; holds no line break
        /// </summary>
        public string Base64Extension
        {
            get
            {
                string[] encodedItems = new string[m_ItemList.Count];
                for (int idx = 0; idx < m_ItemList.Count; idx++)
                {
                    encodedItems[idx] = Convert.ToBase64String(Encoding.UTF8.GetBytes(m_ItemList[idx] ?? string.Empty));
                }
                return string.Join(c_Delimiter, encodedItems);
            }
        }

        /// <summary>
        /// Items joined by tabs, with backslash, tab, CR and LF escaped in each item
        /// </summary>
        public string Plain
        {
            get
            {
                StringBuilder result = new StringBuilder();
                for (int idx = 0; idx < m_ItemList.Count; idx++)
                {
                    if (idx > 0)
                    {
                        result.Append(c_Delimiter);
                    }
                    foreach (char c in m_ItemList[idx] ?? string.Empty)
                    {
                        if (c == c_Escape)
                        {
                            result.Append(c_Escape).Append(c_Escape);
                        }
                        else if (c == '\t')
                        {
                            result.Append(c_Escape).Append('t');
                        }
                        else if (c == '\r')
                        {
                            result.Append(c_Escape).Append('r');
                        }
                        else if (c == '\n')
                        {
                            result.Append(c_Escape).Append('n');
                        }
                        else
                        {
                            result.Append(c);
                        }
                    }
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// Splits a Plain string at its unescaped tabs and unescapes each item
        /// </summary>
        /// <param name="inString">Plain string</param>
        private void doParsePlain(string inString)
        {
            StringBuilder item = new StringBuilder();
            for (int idx = 0; idx < inString.Length; idx++)
            {
                char c = inString[idx];
                if (c == c_Delimiter)
                {
                    m_ItemList.Add(item.ToString());
                    item.Clear();
                }
                else if (c == c_Escape && idx + 1 < inString.Length)
                {
                    idx++;
                    char escaped = inString[idx];
                    if (escaped == 't')
                    {
                        item.Append('\t');
                    }
                    else if (escaped == 'r')
                    {
                        item.Append('\r');
                    }
                    else if (escaped == 'n')
                    {
                        item.Append('\n');
                    }
                    else
                    {
                        item.Append(escaped);
                    }
                }
                else
                {
                    item.Append(c);
                }
            }
            m_ItemList.Add(item.ToString());
        }
    }
}
