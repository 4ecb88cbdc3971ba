/*
 * Carries one piece of log text read from a text file, together with the file's folder, name and
 * description and a flag saying whether a local file was read. A leading UTF-8 byte-order mark is
 * removed when the record is built from values and again after cleanup, while the BSTRX
 * constructor takes the stored text as it is. The BSTRX form has five items after the base fields,
 * but records with only four are accepted: the flag then reads as false, and SetItem appends a
 * fifth item instead of overwriting one. Only MessageCD_A is supported; the other message codes
 * throw.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using System;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// 監視しているTextログ情報を扱うクラス
    /// </summary>
    public class MNTTextLog : MNTBase
    {
        private string m_TextFileFolderPath;
        private string m_TextFileName;
        private string m_TextFileDescription;
        /// <summary>
        /// ShrinkData can cut this to a configured UTF-8 byte limit, adding the configured overflow
        /// string.
        /// </summary>
        private string m_LogText;
        private bool m_IsLocalChecked;

        /// <summary>
        /// テキストファイルの入っているフォルダへのパスを取得する。
        /// </summary>
        public string TextFileFolderPath
        {
            get
            {
                return m_TextFileFolderPath;
            }
        }

        /// <summary>
        /// テキストファイルの名前を取得する。
        /// </summary>
        public string TextFileName
        {
            get
            {
                return m_TextFileName;
            }
        }

        /// <summary>
        /// テキストファイルの説明を取得する。
        /// </summary>
        public string TextFileDescription
        {
            get
            {
                return m_TextFileDescription;
            }
        }

        /// <summary>
        /// テキストログを取得する。
        /// </summary>
        public string LogText
        {
            get
            {
                return m_LogText;
            }
        }

        /// <summary>
        /// エージェントが読み込んだ時にローカルファイルを対象にしたか？
        /// </summary>
        public bool IsLocalChecked
        {
            get
            {
                return m_IsLocalChecked;
            }
        }

        /// <summary>
        /// Filled on the first read of BOM and reused after that.
        /// </summary>
        private static string s_BOM;

        public static string BOM
        {
            get
            {
                if (s_BOM == null)
                {
                    // These three bytes are the UTF-8 encoding of the byte-order mark U+FEFF, so
                    // the decoded string is a single character, which RemoveBOM compares against
                    // the first character of the text.
                    s_BOM = ConvertMethod.UTF8Byte2String(new byte[] { 0xef, 0xbb, 0xbf });
                }
                return s_BOM;
            }
        }

        private string RemoveBOM(string inLogText)
        {
            // An empty string is returned unchanged, and the length check keeps Substring(0, 1)
            // from throwing; inLogText must not be null, since its Length is read.
            if (0 < inLogText.Length)
            {
                if (inLogText.Substring(0, 1) == BOM)
                {
                    // Removes only one leading mark: a mark followed by abc gives abc, but a
                    // second mark right after the first stays.
                    return inLogText.Substring(1, inLogText.Length - 1);
                }
            }

            return inLogText;
        }

        /// <summary>
        /// Passes a null occurred time to the full constructor.
        /// </summary>
        public MNTTextLog(WatcherTypeCode inWatcherType, string inFolderPath, string inFileName, string inTextFileDescription, string inLogText, bool inIsLocalChecked)
            : this(inWatcherType, inFolderPath, inFileName, inTextFileDescription, inLogText, inIsLocalChecked, null)
        {
        }

        /// <summary>
        /// Reserves five slots beyond the base items; owner ID, owner code and node ID are null.
        /// </summary>
        public MNTTextLog(WatcherTypeCode inWatcherType, string inFolderPath, string inFileName, string inTextFileDescription, string inLogText, bool inIsLocalChecked, UTCDateTime inOccurredTime)
            : base(MonitorRecTypeCode.TextLog, inWatcherType, NewestVersionBaseItemCount + 5, null, null, null, inOccurredTime)
        {
            this.m_TextFileFolderPath = inFolderPath;
            this.m_TextFileName = inFileName;
            this.m_TextFileDescription = inTextFileDescription;
            this.m_LogText = RemoveBOM(inLogText);
            this.m_IsLocalChecked = inIsLocalChecked;
        }

        public MNTTextLog(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            this.m_TextFileFolderPath = inBSTRX[this.BaseItemCount];
            this.m_TextFileName = inBSTRX[this.BaseItemCount + 1];
            this.m_TextFileDescription = inBSTRX[this.BaseItemCount + 2];
            this.m_LogText = inBSTRX[this.BaseItemCount + 3];
            // A record with fewer than BaseItemCount + 5 items has no flag slot, so the flag
            // defaults to false.
            if (inBSTRX.Items.Length < (this.BaseItemCount + 5))
            {
                this.m_IsLocalChecked = false;
            }
            else
            {
                // bool.Parse accepts True or False in any letter case, which matches what
                // bool.ToString writes in SetItem.
                this.m_IsLocalChecked = bool.Parse(inBSTRX[this.BaseItemCount + 4]);
            }
        }

        public override void SetItem()
        {
            this.BSTRX[this.BaseItemCount] = this.m_TextFileFolderPath;
            this.BSTRX[this.BaseItemCount + 1] = this.m_TextFileName;
            this.BSTRX[this.BaseItemCount + 2] = this.m_TextFileDescription;
            this.BSTRX[this.BaseItemCount + 3] = this.m_LogText;
            // When the list is one item short, the flag is appended through ItemList so the record
            // grows to the five-item form; this depends on the four text slots already existing.
            if (this.BSTRX.Items.Length < this.BaseItemCount + 5)
            {
                this.BSTRX.ItemList.Add(this.m_IsLocalChecked.ToString());
            }
            else
            {
                this.BSTRX[this.BaseItemCount + 4] = this.m_IsLocalChecked.ToString();
            }
        }

        public override void ShrinkData()
        {
            // Only the log text is shrunk; the byte limit, measured in UTF-8, and the overflow
            // marker both come from INIMonitorData.INIInstance.
            this.m_LogText = ConvertMethod.ShrinkTextUseByteLength(this.m_LogText, INIMonitorData.INIInstance.OverflowString_TextLog, INIMonitorData.INIInstance.MaximumByteLengthInUTF8_TextLog);
        }

        public override string MessageCD_A
        {
            get
            {
                return "0100-010-A";
            }
        }
        /// <summary>
        /// Text log records have only an A message code; reading B, C or D throws
        /// NotSupportedException, so callers must not ask for them on this type.
        /// </summary>
        public override string MessageCD_B
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        public override string MessageCD_C
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        public override string MessageCD_D
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override AlterString[] GetAlterStrings()
        {
            AlterString lTextFileFolderPath = new AlterString("%TextFileFolderPath%", this.m_TextFileFolderPath);
            AlterString lTextFileName = new AlterString("%TextFileName%", this.m_TextFileName);
            AlterString lTextFileDescription = new AlterString("%TextFileDescription%", this.m_TextFileDescription);
            // The log text fills %TextMessage%, a placeholder whose name differs from the field's;
            // the local-check flag has no placeholder.
            AlterString lLogText = new AlterString("%TextMessage%", this.m_LogText);
            return new AlterString[] { lTextFileFolderPath, lTextFileName, lTextFileDescription, lLogText };
        }

        public override void CleanupData()
        {
            base.CleanupData();

            m_TextFileFolderPath = ConvertMethod.CleanupString(m_TextFileFolderPath);
            m_TextFileName = ConvertMethod.CleanupString(m_TextFileName);
            m_TextFileDescription = ConvertMethod.CleanupString(m_TextFileDescription);
            // The mark is stripped after the multi-line cleanup, so a mark left at the start of
            // the cleaned text is still removed.
            m_LogText = RemoveBOM(ConvertMethod.CleanupString_MultiLine(m_LogText));
        }
    }
}
