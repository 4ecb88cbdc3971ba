/*
 * Holds the monitor settings kept in UCSMonitorData.ini as one shared instance. These are the OS
 * version pattern, the UTF-8 byte limits and overflow strings for event logs, text logs and
 * notification mail subject and body, and a save retry count and interval. The private constructor
 * opens the file, and doLoad copies every key into fields, using a built-in fallback value for
 * each, then clears the dirty flags. Each property setter raises its own flag only when the value
 * changes, and Save writes just the flagged keys back before saving the file and clearing the
 * flags. Reload reopens the file, Refresh reloads only when the INIFile reports a change, and both
 * overwrite any edits not yet saved.
 */
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>UCSのモニター共通のINIファイル</summary>
    public class INIMonitorData
    {
        /// <summary>INIデータ・インスタンス</summary>
        private static INIMonitorData s_INIMonitorData;
        /// <summary>INIデータのファイル名</summary>
        public const string c_FileName = "UCSMonitorData.ini";

        /// <summary>INIファイル</summary>
        private INIFile m_INIFile;

        /// <summary>OS情報パターン名</summary>
        private const string c_OSVersionPattern = "OSVersionPattern";
        /// <summary>OS情報パターン</summary>
        private string m_OSVersionPattern;
        /// <summary>OS情報パターン修正フラグ</summary>
        private bool m_UpdatedOSVersionPattern;

        /// <summary>OS情報</summary>
        private string m_OSVersion;

        /// <summary>イベントログ最大バイト長項目名(UTF-8)</summary>
        private const string c_MaximumByteLengthInUTF8_EventLog = "MaximumByteLengthInUTF8_EventLog";
        /// <summary>イベントログ最大バイト長(UTF-8)</summary>
        private int m_MaximumByteLengthInUTF8_EventLog;
        /// <summary>イベントログ最大バイト長修正フラグ</summary>
        private bool m_UpdatedMaximumByteLengthInUTF8_EventLog;

        /// <summary>イベントログあふれ文字列項目名</summary>
        private const string c_OverflowString_EventLog = "OverflowString_EventLog";
        /// <summary>イベントログあふれ文字列</summary>
        private string m_OverflowString_EventLog;
        /// <summary>イベントログあふれ文字列文字列修正フラグ</summary>
        private bool m_UpdatedOverflowString_EventLog;

        /// <summary>テキストログ最大バイト長項目名(UTF-8)</summary>
        private const string c_MaximumByteLengthInUTF8_TextLog = "MaximumByteLengthInUTF8_TextLog";
        /// <summary>テキストログ最大バイト長(UTF-8)</summary>
        private int m_MaximumByteLengthInUTF8_TextLog;
        /// <summary>テキストログ最大バイト長修正フラグ</summary>
        private bool m_UpdatedMaximumByteLengthInUTF8_TextLog;

        /// <summary>テキストログあふれ文字列項目名</summary>
        private const string c_OverflowString_TextLog = "OverflowString_TextLog";
        /// <summary>テキストログあふれ文字列</summary>
        private string m_OverflowString_TextLog;
        /// <summary>テキストログあふれ文字列修正フラグ</summary>
        private bool m_UpdatedOverflowString_TextLog;

        /// <summary>通知メール件名最大バイト長項目名(UTF-8)</summary>
        private const string c_MaximumByteLengthInUTF8_Message_Subject = "MaximumByteLengthInUTF8_Message_Subject";
        /// <summary>通知メール件名最大バイト長(UTF-8)</summary>
        private int m_MaximumByteLengthInUTF8_Message_Subject;
        /// <summary>通知メール件名最大バイト長修正フラグ</summary>
        private bool m_UpdatedMaximumByteLengthInUTF8_Message_Subject;

        /// <summary>通知メール件名あふれ文字列項目名</summary>
        private const string c_OverflowString_Message_Subject = "OverflowString_Message_Subject";
        /// <summary>通知メール件名あふれ文字列</summary>
        private string m_OverflowString_Message_Subject;
        /// <summary>通知メール件名あふれ文字列文字列修正フラグ</summary>
        private bool m_UpdatedOverflowString_Message_Subject;

        /// <summary>通知メール本文最大バイト長項目名(UTF-8)</summary>
        private const string c_MaximumByteLengthInUTF8_Message_Body = "MaximumByteLengthInUTF8_Message_Body";
        /// <summary>通知メール本文最大バイト長(UTF-8)</summary>
        private int m_MaximumByteLengthInUTF8_Message_Body;
        /// <summary>通知メール本文最大バイト長修正フラグ</summary>
        private bool m_UpdatedMaximumByteLengthInUTF8_Message_Body;

        /// <summary>通知メール本文あふれ文字列項目名</summary>
        private const string c_OverflowString_Message_Body = "OverflowString_Message_Body";
        /// <summary>通知メール本文あふれ文字列</summary>
        private string m_OverflowString_Message_Body;
        /// <summary>通知メール本文あふれ文字列文字列修正フラグ</summary>
        private bool m_UpdatedOverflowString_Message_Body;

        /// <summary>リトライ最大回数</summary>
        private const string c_SaveRetryCount = "SaveRetryCount";
        /// <summary>リトライ最大回数</summary>
        private int m_SaveRetryCount;
        /// <summary>SaveRetryCount修正フラグ</summary>
        private bool m_UpdatedSaveRetryCount;

        /// <summary>リトライ間隔(ミリ秒)</summary>
        private const string c_SaveRetryIntervalMilliseconds = "SaveRetryIntervalMilliseconds";
        /// <summary>リトライ間隔(ミリ秒)</summary>
        private int m_SaveRetryIntervalMilliseconds;
        /// <summary>SaveRetryIntervalMilliseconds修正フラグ</summary>
        private bool m_UpdatedSaveRetryIntervalMilliseconds;

        /// <summary>INIデータ・インスタンス</summary>
        public static INIMonitorData INIInstance
        {
            // Creates the instance on first use; the constructor is private, so this getter is the
            // only way to obtain one. The null test runs once outside and again inside the
            // WaitMutex named after this class's full name. A caller that had to wait on the mutex
            // therefore finds the instance the first caller built, instead of constructing and
            // loading a second one.
            get
            {
                if (s_INIMonitorData == null)
                {
                    // The using block disposes the WaitMutex right after the instance has been
                    // assigned; later calls see a non-null field and skip the mutex entirely.
                    using (WaitMutex waitMutex = new WaitMutex(typeof(lorrevia.com.UCS.Monitor.INIMonitorData).FullName, WaitMutex.MutexRangeCode.Application))
                    {
                        if (s_INIMonitorData == null)
                        {
                            s_INIMonitorData = new INIMonitorData();
                        }
                    }
                }
                return s_INIMonitorData;
            }
        }

        /// <summary>INIファイル</summary>
        public INIFile INIFile
        {
            get
            {
                // Reload replaces this object with a new INIFile, so a reference taken earlier
                // keeps pointing at the file object that was open before the reload.
                return m_INIFile;
            }
        }

        /// <summary>OS情報パターン</summary>
        public string OSVersionPattern
        {
            get { return m_OSVersionPattern; }
            set
            {
                // The flag is raised only for a real change, so assigning the current value again
                // does not make Save rewrite the key. Changing it and then setting the original
                // back leaves the flag raised. A new pattern does not alter OSVersion once that
                // has been built, because its cache is not cleared here.
                if (m_OSVersionPattern != value)
                {
                    m_UpdatedOSVersionPattern = true;
                    m_OSVersionPattern = value;
                }
            }
        }

        /// <summary>OS情報</summary>
        public string OSVersion
        {
            get
            {
                // Built on the first read and kept in m_OSVersion for the life of the instance;
                // neither doLoad nor the OSVersionPattern setter resets it, so later pattern
                // changes do not show up here.
                if (m_OSVersion == null)
                {
                    WindowsOSVersion windowsOSVersion = new WindowsOSVersion();
                    // Maps each %-delimited symbol to one WindowsOSVersion property. With the
                    // fallback pattern "%pss% (%vb%)", only ProductName_CSDVersdion_Short and
                    // Version_Build are used, the second inside parentheses.
                    Dictionary<string, string> replaceValueBySymbol = new Dictionary<string, string>();
                    replaceValueBySymbol.Add(@"%p%", windowsOSVersion.ProductName);
                    replaceValueBySymbol.Add(@"%s%", windowsOSVersion.CSDVersion);
                    replaceValueBySymbol.Add(@"%ss%", windowsOSVersion.CSDVersion_Short);
                    replaceValueBySymbol.Add(@"%v%", windowsOSVersion.CurrentVersion);
                    replaceValueBySymbol.Add(@"%b%", windowsOSVersion.CurrentBuild);
                    replaceValueBySymbol.Add(@"%ps%", windowsOSVersion.ProductName_CSDVersdion);
                    replaceValueBySymbol.Add(@"%pss%", windowsOSVersion.ProductName_CSDVersdion_Short);
                    replaceValueBySymbol.Add(@"%vb%", windowsOSVersion.Version_Build);

                    // Reads the pattern through INIInstance rather than this. These are the same
                    // object, because the private constructor is only called from that getter.
                    m_OSVersion = ConvertMethod.StringReplace(INIInstance.OSVersionPattern, replaceValueBySymbol, true);
                }
                return m_OSVersion;
            }
        }

        /// <summary>MaximumByteLengthInUTF8_EventLog</summary>
        public int MaximumByteLengthInUTF8_EventLog
        {
            get { return m_MaximumByteLengthInUTF8_EventLog; }
            set
            {
                // No range check is made, so zero or a negative byte limit is stored and saved as
                // given; the flag is what makes Save write this key.
                if (m_MaximumByteLengthInUTF8_EventLog != value)
                {
                    m_UpdatedMaximumByteLengthInUTF8_EventLog = true;
                    m_MaximumByteLengthInUTF8_EventLog = value;
                }
            }
        }

        /// <summary>OverflowString_EventLog</summary>
        public string OverflowString_EventLog
        {
            get { return m_OverflowString_EventLog; }
            set
            {
                // Overflow strings follow the same change-only rule; null is accepted and compared
                // like any other value.
                if (m_OverflowString_EventLog != value)
                {
                    m_UpdatedOverflowString_EventLog = true;
                    m_OverflowString_EventLog = value;
                }
            }
        }

        /// <summary>MaximumByteLengthInUTF8_TextLog</summary>
        public int MaximumByteLengthInUTF8_TextLog
        {
            get { return m_MaximumByteLengthInUTF8_TextLog; }
            set
            {
                if (m_MaximumByteLengthInUTF8_TextLog != value)
                {
                    m_UpdatedMaximumByteLengthInUTF8_TextLog = true;
                    m_MaximumByteLengthInUTF8_TextLog = value;
                }
            }
        }

        /// <summary>OverflowString_TextLog</summary>
        public string OverflowString_TextLog
        {
            get { return m_OverflowString_TextLog; }
            set
            {
                if (m_OverflowString_TextLog != value)
                {
                    m_UpdatedOverflowString_TextLog = true;
                    m_OverflowString_TextLog = value;
                }
            }
        }

        /// <summary>MaximumByteLengthInUTF8_Message_Subject</summary>
        public int MaximumByteLengthInUTF8_Message_Subject
        {
            get { return m_MaximumByteLengthInUTF8_Message_Subject; }
            set
            {
                if (m_MaximumByteLengthInUTF8_Message_Subject != value)
                {
                    m_UpdatedMaximumByteLengthInUTF8_Message_Subject = true;
                    m_MaximumByteLengthInUTF8_Message_Subject = value;
                }
            }
        }

        /// <summary>OverflowString_Message_Subject</summary>
        public string OverflowString_Message_Subject
        {
            get { return m_OverflowString_Message_Subject; }
            set
            {
                if (m_OverflowString_Message_Subject != value)
                {
                    m_UpdatedOverflowString_Message_Subject = true;
                    m_OverflowString_Message_Subject = value;
                }
            }
        }

        /// <summary>MaximumByteLengthInUTF8_Message_Body</summary>
        public int MaximumByteLengthInUTF8_Message_Body
        {
            get { return m_MaximumByteLengthInUTF8_Message_Body; }
            set
            {
                if (m_MaximumByteLengthInUTF8_Message_Body != value)
                {
                    m_UpdatedMaximumByteLengthInUTF8_Message_Body = true;
                    m_MaximumByteLengthInUTF8_Message_Body = value;
                }
            }
        }

        /// <summary>OverflowString_Message_Body</summary>
        public string OverflowString_Message_Body
        {
            get { return m_OverflowString_Message_Body; }
            set
            {
                if (m_OverflowString_Message_Body != value)
                {
                    m_UpdatedOverflowString_Message_Body = true;
                    m_OverflowString_Message_Body = value;
                }
            }
        }
        
        /// <summary>SaveRetryCount</summary>
        public int SaveRetryCount
        {
            get { return m_SaveRetryCount; }
            set 
            {
                // The retry count is only stored and persisted in this class; nothing here retries
                // with it.
                if (m_SaveRetryCount != value)
                {
                    m_UpdatedSaveRetryCount = true;
                    m_SaveRetryCount = value;
                }
            }
        }

        /// <summary>SaveRetryIntervalMilliseconds</summary>
        public int SaveRetryIntervalMilliseconds
        {
            get { return m_SaveRetryIntervalMilliseconds; }
            set
            {
                // Interval in milliseconds, 100 by default from doLoad; like the other integer
                // setters, it is not range-checked.
                if (m_SaveRetryIntervalMilliseconds != value)
                {
                    m_UpdatedSaveRetryIntervalMilliseconds = true;
                    m_SaveRetryIntervalMilliseconds = value;
                }
            }
        }

        /// <summary>コンストラクタ</summary>
        private INIMonitorData()
        {
            // Loading finishes inside the constructor, before INIInstance assigns the shared
            // field, so no caller can see an instance with unread settings.
            m_INIFile = new INIFile(UCS.Common.INISystem.INIFileFolderPath, c_FileName, false, false);
            doLoad();
        }

        /// <summary>読込</summary>
        private void doLoad()
        {
            // Each key is read through the INIFile indexer with a fallback value passed in; the OS
            // pattern falls back to "%pss% (%vb%)".
            m_OSVersionPattern = m_INIFile[c_OSVersionPattern].GetStringSingleValue("%pss% (%vb%)");

            // The byte limits fall back to 8000 for the event log, text log and mail body, and to
            // 512 for the mail subject. Every overflow string falls back to "…".
            m_MaximumByteLengthInUTF8_EventLog = m_INIFile[c_MaximumByteLengthInUTF8_EventLog].GetIntSingleValue(8000);
            m_OverflowString_EventLog = m_INIFile[c_OverflowString_EventLog].GetStringSingleValue("…");
            m_MaximumByteLengthInUTF8_TextLog = m_INIFile[c_MaximumByteLengthInUTF8_TextLog].GetIntSingleValue(8000);
            m_OverflowString_TextLog = m_INIFile[c_OverflowString_TextLog].GetStringSingleValue("…");
            m_MaximumByteLengthInUTF8_Message_Subject = m_INIFile[c_MaximumByteLengthInUTF8_Message_Subject].GetIntSingleValue(512);
            m_OverflowString_Message_Subject = m_INIFile[c_OverflowString_Message_Subject].GetStringSingleValue("…");
            m_MaximumByteLengthInUTF8_Message_Body = m_INIFile[c_MaximumByteLengthInUTF8_Message_Body].GetIntSingleValue(8000);
            m_OverflowString_Message_Body = m_INIFile[c_OverflowString_Message_Body].GetStringSingleValue("…");

            // The save retry settings fall back to a count of 5 and an interval of 100
            // milliseconds.
            m_SaveRetryCount = m_INIFile[c_SaveRetryCount].GetIntSingleValue(5);
            m_SaveRetryIntervalMilliseconds = m_INIFile[c_SaveRetryIntervalMilliseconds].GetIntSingleValue(100);
            
            // The values just read match the file, so every flag is cleared. This also throws away
            // edits that were made before a Reload or Refresh and never saved.
            doClearUpdate();
        }

        /// <summary>修正フラグクリア</summary>
        private void doClearUpdate()
        {
            // Must reset every m_Updated flag. A flag missing here would stay raised after its
            // first change, so each later Save would rewrite that key.
            m_UpdatedOSVersionPattern = false;

            m_UpdatedMaximumByteLengthInUTF8_EventLog = false;
            m_UpdatedOverflowString_EventLog = false;
            m_UpdatedMaximumByteLengthInUTF8_TextLog = false;
            m_UpdatedOverflowString_TextLog = false;
            m_UpdatedMaximumByteLengthInUTF8_Message_Subject = false;
            m_UpdatedOverflowString_Message_Subject = false;
            m_UpdatedMaximumByteLengthInUTF8_Message_Body = false;
            m_UpdatedOverflowString_Message_Body = false;

            m_UpdatedSaveRetryCount = false;
            m_UpdatedSaveRetryIntervalMilliseconds = false;

        }

        /// <summary>INIファイル再ロード</summary>
        public void Reload()
        {
            // Unlike Refresh, this builds a fresh INIFile without asking whether the file changed,
            // then reloads every value.
            m_INIFile = new INIFile(UCS.Common.INISystem.INIFileFolderPath, c_FileName, false, false);
            doLoad();
        }

        /// <summary>INIファイル最新版チェック及びロード</summary>
        public void Refresh()
        {
            // When the INIFile reports nothing newer, the current values and any pending unsaved
            // edits are kept as they are.
            if (m_INIFile.Refresh() == false)
            {
                return;
            }

            //再ロード
            doLoad();
        }

        /// <summary>保存</summary>
        public void Save()
        {
            // Only keys whose flag is raised are copied into the INIFile. Keys that the setters
            // never changed keep whatever the file object already holds.
            if (m_UpdatedOSVersionPattern)
            {
                m_INIFile[c_OSVersionPattern].SetStringSingleValue(m_OSVersionPattern);
            }

            if (m_UpdatedMaximumByteLengthInUTF8_EventLog)
            {
                m_INIFile[c_MaximumByteLengthInUTF8_EventLog].SetIntSingleValue(m_MaximumByteLengthInUTF8_EventLog);
            }
            if (m_UpdatedOverflowString_EventLog)
            {
                m_INIFile[c_OverflowString_EventLog].SetStringSingleValue(m_OverflowString_EventLog);
            }
            if (m_UpdatedMaximumByteLengthInUTF8_TextLog)
            {
                m_INIFile[c_MaximumByteLengthInUTF8_TextLog].SetIntSingleValue(m_MaximumByteLengthInUTF8_TextLog);
            }
            if (m_UpdatedOverflowString_TextLog)
            {
                m_INIFile[c_OverflowString_TextLog].SetStringSingleValue(m_OverflowString_TextLog);
            }
            if (m_UpdatedMaximumByteLengthInUTF8_Message_Subject)
            {
                m_INIFile[c_MaximumByteLengthInUTF8_Message_Subject].SetIntSingleValue(m_MaximumByteLengthInUTF8_Message_Subject);
            }
            if (m_UpdatedOverflowString_Message_Subject)
            {
                m_INIFile[c_OverflowString_Message_Subject].SetStringSingleValue(m_OverflowString_Message_Subject);
            }
            if (m_UpdatedMaximumByteLengthInUTF8_Message_Body)
            {
                m_INIFile[c_MaximumByteLengthInUTF8_Message_Body].SetIntSingleValue(m_MaximumByteLengthInUTF8_Message_Body);
            }
            if (m_UpdatedOverflowString_Message_Body)
            {
                m_INIFile[c_OverflowString_Message_Body].SetStringSingleValue(m_OverflowString_Message_Body);
            }

            if (m_UpdatedSaveRetryCount)
            {
                m_INIFile[c_SaveRetryCount].SetIntSingleValue(m_SaveRetryCount);
            }
            if (m_UpdatedSaveRetryIntervalMilliseconds)
            {
                m_INIFile[c_SaveRetryIntervalMilliseconds].SetIntSingleValue(m_SaveRetryIntervalMilliseconds); 
            }

            // Writes the file with the system code from UCSEnvironments. The flags are cleared
            // only after this call returns, so if it throws they stay raised and the next Save
            // writes the same keys again.
            m_INIFile.Save(UCS.Common.UCSEnvironments.SystemCD);
            doClearUpdate();

        }
    }
}
