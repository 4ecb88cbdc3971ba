using System;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Writes a text file line by line
    /// </summary>
    public class TextWriter : IDisposable
    {
        /// <summary>Writer</summary>
        private StreamWriter m_StreamWriter;

        /// <summary>
        /// Opens the file for writing
        /// </summary>
        /// <param name="inFilePath">File path</param>
        /// <param name="inFileShare">What others may do with the file meanwhile</param>
        /// <param name="inFileMode">How the file is opened</param>
        /// <param name="inEncoding">Encoding</param>
        public TextWriter(string inFilePath, FileShare inFileShare, FileMode inFileMode, Encoding inEncoding)
        {
            m_StreamWriter = new StreamWriter(new FileStream(inFilePath, inFileMode, FileAccess.Write, inFileShare), inEncoding);
        }

        /// <summary>
        /// Writes the text as one line
        /// </summary>
        /// <param name="inLine">Text</param>
        public void Write(string inLine)
        {
            m_StreamWriter.WriteLine(inLine);
        }

        /// <summary>
        /// Flushes and closes the file
        /// </summary>
        public void Dispose()
        {
            m_StreamWriter.Dispose();
        }
    }
}
