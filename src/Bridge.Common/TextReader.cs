using System;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Reads a text file line by line
    /// </summary>
    public class TextReader : IDisposable
    {
        /// <summary>Reader</summary>
        private StreamReader m_StreamReader;
        /// <summary>Line last read</summary>
        private string m_Line;

        /// <summary>
        /// Opens the file
        /// </summary>
        /// <param name="inFilePath">File path</param>
        /// <param name="inEncoding">Encoding</param>
        public TextReader(string inFilePath, Encoding inEncoding)
        {
            m_StreamReader = new StreamReader(inFilePath, inEncoding);
        }

        /// <summary>
        /// Moves to the next line
        /// </summary>
        /// <returns>true: there was a line</returns>
        public bool Read()
        {
            m_Line = m_StreamReader.ReadLine();
            return m_Line != null;
        }

        /// <summary>Line last read</summary>
        public string Line
        {
            get { return m_Line; }
        }

        /// <summary>
        /// Closes the file
        /// </summary>
        public void Dispose()
        {
            m_StreamReader.Dispose();
        }
    }
}
