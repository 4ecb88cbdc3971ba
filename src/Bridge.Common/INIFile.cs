using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// A settings file of key=value lines; lines starting with ';' or '[' and blank lines are
    /// ignored, and a missing file reads as empty
    /// </summary>
    public class INIFile
    {
        /// <summary>
        /// One key of the file
        /// </summary>
        public class INIFileItem
        {
            /// <summary>File</summary>
            private INIFile m_INIFile;
            /// <summary>Key</summary>
            private string m_Key;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="inINIFile">File</param>
            /// <param name="inKey">Key</param>
            internal INIFileItem(INIFile inINIFile, string inKey)
            {
                m_INIFile = inINIFile;
                m_Key = inKey;
            }

            /// <summary>
            /// The value, or the default when the key is absent
            /// </summary>
            /// <param name="inDefaultValue">Default</param>
            /// <returns>Value</returns>
            public string GetStringSingleValue(string inDefaultValue)
            {
                string value;
                if (!m_INIFile.m_ValueByKey.TryGetValue(m_Key, out value))
                {
                    return inDefaultValue;
                }
                return value;
            }

            /// <summary>
            /// The value as a number, or the default when the key is absent or not a number
            /// </summary>
            /// <param name="inDefaultValue">Default</param>
            /// <returns>Value</returns>
            public int GetIntSingleValue(int inDefaultValue)
            {
                int value;
                if (!int.TryParse(GetStringSingleValue(null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    return inDefaultValue;
                }
                return value;
            }

            /// <summary>
            /// Sets the value; Save writes it
            /// </summary>
            /// <param name="inValue">Value</param>
            public void SetStringSingleValue(string inValue)
            {
                m_INIFile.m_ValueByKey[m_Key] = inValue;
                m_INIFile.m_UpdatedValueByKey[m_Key] = inValue;
            }

            /// <summary>
            /// Sets the value as a number; Save writes it
            /// </summary>
            /// <param name="inValue">Value</param>
            public void SetIntSingleValue(int inValue)
            {
                SetStringSingleValue(inValue.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Folder path</summary>
        private string m_FolderPath;
        /// <summary>File name</summary>
        private string m_FileName;
        /// <summary>Values by key, as read and set</summary>
        private Dictionary<string, string> m_ValueByKey;
        /// <summary>Values set since the last read</summary>
        private Dictionary<string, string> m_UpdatedValueByKey;
        /// <summary>Write time of the file read; MinValue when it was missing</summary>
        private DateTime m_LastWriteTimeUtc;
        /// <summary>Length of the file read; -1 when it was missing</summary>
        private long m_Length;

        /// <summary>
        /// Reads the file
        /// </summary>
        /// <param name="inFolderPath">Folder path</param>
        /// <param name="inFileName">File name</param>
        /// <param name="inReadOnly">Always false: the file can be saved</param>
        /// <param name="inCaseSensitive">Always false: keys match in any case</param>
        public INIFile(string inFolderPath, string inFileName, bool inReadOnly, bool inCaseSensitive)
        {
            m_FolderPath = inFolderPath;
            m_FileName = inFileName;
            doRead();
        }

        /// <summary>
        /// Item of the key
        /// </summary>
        public INIFileItem this[string inKey]
        {
            get { return new INIFileItem(this, inKey); }
        }

        /// <summary>
        /// Reads the file again when it changed on disk since it was read
        /// </summary>
        /// <returns>true: it changed and was read again</returns>
        public bool Refresh()
        {
            FileInfo fileInfo = new FileInfo(doGetFilePath());
            if (fileInfo.Exists ? (fileInfo.LastWriteTimeUtc == m_LastWriteTimeUtc && fileInfo.Length == m_Length) : m_Length < 0)
            {
                return false;
            }
            doRead();
            return true;
        }

        /// <summary>
        /// Writes the values set since the last read into the file, keeping its other lines
        /// </summary>
        /// <param name="inSystemCD">System code naming the mutex</param>
        public void Save(string inSystemCD)
        {
            using (WaitMutex waitMutex = new WaitMutex(inSystemCD + ".INIFile." + m_FileName))
            {
                Directory.CreateDirectory(m_FolderPath);
                string filePath = doGetFilePath();
                List<string> lines = new List<string>();
                if (File.Exists(filePath))
                {
                    lines.AddRange(File.ReadAllLines(filePath, Encoding.UTF8));
                }
                foreach (KeyValuePair<string, string> updatedValue in m_UpdatedValueByKey)
                {
                    string line = updatedValue.Key + "=" + updatedValue.Value;
                    int lineIndex = lines.FindIndex(fileLine => string.Equals(doGetKey(fileLine), updatedValue.Key, StringComparison.OrdinalIgnoreCase));
                    if (lineIndex < 0)
                    {
                        lines.Add(line);
                    }
                    else
                    {
                        lines[lineIndex] = line;
                    }
                }
                File.WriteAllLines(filePath, lines, new UTF8Encoding(false));
            }
            doRead();
        }

        /// <summary>
        /// Full path of the file
        /// </summary>
        /// <returns>File path</returns>
        private string doGetFilePath()
        {
            return Path.Combine(m_FolderPath, m_FileName);
        }

        /// <summary>
        /// Key of a key=value line, or null for any other line
        /// </summary>
        /// <param name="inLine">Line</param>
        /// <returns>Key</returns>
        private static string doGetKey(string inLine)
        {
            string line = inLine.Trim();
            int separatorIndex = line.IndexOf('=');
            if (line.StartsWith(";") || line.StartsWith("[") || separatorIndex <= 0)
            {
                return null;
            }
            return line.Substring(0, separatorIndex).Trim();
        }

        /// <summary>
        /// Reads the file, dropping values set and not saved
        /// </summary>
        private void doRead()
        {
            m_ValueByKey = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            m_UpdatedValueByKey = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            FileInfo fileInfo = new FileInfo(doGetFilePath());
            if (!fileInfo.Exists)
            {
                m_LastWriteTimeUtc = DateTime.MinValue;
                m_Length = -1;
                return;
            }
            m_LastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
            m_Length = fileInfo.Length;
            foreach (string line in File.ReadAllLines(fileInfo.FullName, Encoding.UTF8))
            {
                string key = doGetKey(line);
                if (key != null)
                {
                    m_ValueByKey[key] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
        }
    }
}
