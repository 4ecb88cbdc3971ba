/*
 * Captures one event-log entry: log name, entry type, source, numeric message ID and message text.
 * It also holds two flags, one for whether the registration info is local and one for excluding
 * the entry from abnormal-event monitoring. The value constructor copies the fields from an
 * EventLogData, the BSTRX constructor reads them from fixed offsets after the base items, and
 * SetItem writes them back, appending the flag slots when a shorter record lacks them. ShrinkData
 * limits the message by UTF-8 byte length, and CleanupData passes the text fields through the
 * ConvertMethod cleanup calls.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>事件日誌偵測結果資料(2014/7/23追加)。</summary>
    public class MNTEventLog : MNTBase
    {
        /// <summary>記錄名  。</summary>
        private string m_LogName;

        /// <summary>事件類型。</summary>
        private EventLogTypeCode m_EventLogType;

        /// <summary>源場所  。</summary>
        private string m_Source;

        /// <summary>訊息代號。</summary>
        private long m_MessageCD;

        /// <summary>訊息文章。</summary>
        private string m_Message;

        /// <summary>ＵＣＳＨＴＴＰ訊息登記情報是本機端嗎？ = true:登記過本機端。 = false:尚未登記本機端。</summary>
        private bool m_IsLocalChecked;

        /// <summary>無視訊息的指定。If true 這張紀錄無視於異常監視的對象。</summary>
        private bool m_IgnoredMessage;

        /// <summary>取得記錄名  。</summary>
        public string LogName
        {
            get
            {
                return this.m_LogName;
            }
        }

        /// <summary>取得事件類型。</summary>
        public EventLogTypeCode EventLogType
        {
            get
            {
                return this.m_EventLogType;
            }
        }

        /// <summary>取得源場所  。</summary>
        public string Source
        {
            get
            {
                return this.m_Source;
            }
        }

        /// <summary>取得訊息代號。</summary>
        public long MessageCD
        {
            get
            {
                return this.m_MessageCD;
            }
        }

        /// <summary>取得訊息文章。</summary>
        public string Message
        {
            get
            {
                return this.m_Message;
            }
        }

        /// <summary>ＵＣＳＨＴＴＰ訊息登記情報是本機端嗎？ = true:登記過本機端。 = false:尚未登記本機端。 </summary>
        public bool IsLocalChecked
        {
            get
            {
                return this.m_IsLocalChecked;
            }
        }

        /// <summary>無視訊息的指定。If true 這張紀錄無視於異常監視的對象。</summary>
        public bool IgnoredMessage
        {
            get
            {
                return this.m_IgnoredMessage;
            }
            // This is the only settable field, so the ignore flag can change after construction,
            // and SetItem writes its current value.
            set
            {
                this.m_IgnoredMessage = value;
            }
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inEventLogData">事件日誌。</param>
        /// <param name="inIsLocalChecked">ＵＣＳＨＴＴＰ訊息登記情報是本機端嗎？ = true:登記過本機端。 = false:尚未登記本機端。</param>
        /// <param name="inIgnoredMessage">無視訊息的指定。If true 這張紀錄無視於異常監視的對象。</param>
        public MNTEventLog(WatcherTypeCode inWatcherType, EventLogData inEventLogData,
                           bool inIsLocalChecked, bool inIgnoredMessage) :
            base(MonitorRecTypeCode.EventLog, inWatcherType, NewestVersionBaseItemCount + 6, null, null, null, inEventLogData.OccurredTime)
        {
            this.m_LogName = inEventLogData.LogName;
            // The type is taken unchanged from the entry's EntryType.
            this.m_EventLogType = this.GetEventLogType(inEventLogData);
            this.m_Source = inEventLogData.Source;
            this.m_MessageCD = inEventLogData.MessageCD;
            this.m_Message = inEventLogData.Message;
            this.m_IsLocalChecked = inIsLocalChecked;
            this.m_IgnoredMessage = inIgnoredMessage;
        }
        private EventLogTypeCode GetEventLogType(EventLogData inEventLogData)
        {
            return inEventLogData.EntryType;
        }

        /// <summary>建構函式：BSTRX型式todan。</summary>
        /// <param name="inBSTRX">BSTRX型式庋。</param>
        public MNTEventLog(BSTRX inBSTRX) :
            base(inBSTRX)
        {
            this.m_LogName = this.BSTRX[BaseItemCount];
            // The parsed number is cast to the enum without a range check, so an undefined value
            // is kept as it is.
            this.m_EventLogType = (EventLogTypeCode)(int.Parse(this.BSTRX[BaseItemCount + 1]));
            this.m_Source = this.BSTRX[BaseItemCount + 2];
            this.m_MessageCD = long.Parse(this.BSTRX[BaseItemCount + 3]);
            this.m_Message = this.BSTRX[BaseItemCount + 4];
            //2014/7/30追加
            if (this.BSTRX.Items.Length < BaseItemCount + 6)
            {
                // Records without this slot read as not registered locally.
                this.m_IsLocalChecked = false;
            }
            else
            {
                // Boolean.Parse accepts "True" or "False" in any case and throws on other text;
                // SetItem writes bool.ToString output, which reads back here.
                this.m_IsLocalChecked = Boolean.Parse(this.BSTRX[BaseItemCount + 5]);
            }
            //2014/8/3追加
            if (this.BSTRX.Items.Length < BaseItemCount + 7)
            {
                // Records without this slot read as not ignored.
                this.m_IgnoredMessage = false;
            }
            else
            {
                this.m_IgnoredMessage = Boolean.Parse(this.BSTRX[BaseItemCount + 6]);
            }
        }

        /// <summary>設定內部資料到BSTRX的各項目欄位。</summary>
        public override void SetItem()
        {
            this.BSTRX[BaseItemCount] = this.m_LogName;
            this.BSTRX[BaseItemCount + 1] = ((int)this.m_EventLogType).ToString();
            this.BSTRX[BaseItemCount + 2] = this.m_Source;
            this.BSTRX[BaseItemCount + 3] = this.m_MessageCD.ToString();
            this.BSTRX[BaseItemCount + 4] = this.m_Message;
            //2014/7/30追加
            if (this.BSTRX.Items.Length < BaseItemCount + 6)
            {
                // Appends instead of assigning when the list stops before this slot; the next
                // check re-reads the length, so the ignore flag is appended right after it.
                this.BSTRX.ItemList.Add(this.m_IsLocalChecked.ToString());
            }
            else
            {
                this.BSTRX[BaseItemCount + 5] = this.m_IsLocalChecked.ToString();
            }
            //2014/8/3追加
            if (this.BSTRX.Items.Length < BaseItemCount + 7)
            {
                this.BSTRX.ItemList.Add(this.m_IgnoredMessage.ToString());
            }
            else
            {
                this.BSTRX[BaseItemCount + 6] = this.m_IgnoredMessage.ToString();
            }
        }

        /// <summary>電文的收縮處理。</summary>
        public override void ShrinkData()
        {
            // Replaces the message with the shrunk result, using the overflow text and the UTF-8
            // byte limit from the shared INIMonitorData instance.
            this.m_Message = ConvertMethod.ShrinkTextUseByteLength(this.m_Message, INIMonitorData.INIInstance.OverflowString_EventLog,
                                                                   INIMonitorData.INIInstance.MaximumByteLengthInUTF8_EventLog);
        }

        /// <summary>取得本物件的訊息CD(正常發生時)。 </summary>
        public override string MessageCD_A
        {
            get { return "0020-010-A"; }
        }

        /// <summary>
        /// Only the occurrence code exists for this record; the B, C and D codes throw
        /// NotSupportedException.
        /// </summary>
        public override string MessageCD_B
        {
            get { throw new NotSupportedException(); }
        }

        public override string MessageCD_C
        {
            get { throw new NotSupportedException(); }
        }

        public override string MessageCD_D
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>取得本物件的訊息CD(無視訊息指定時)。</summary>
        public string MessageCD_A_IgnoreMessage
        {
            // This is not an override, so callers must choose it themselves over MessageCD_A for
            // ignored messages.
            get { return "0020-020-A"; }
        }

        /// <summary>作成替換字串的陣列。</summary>
        /// <returns>替換字串的陣列。</returns>
        public override AlterString[] GetAlterStrings()
        {
            AlterString[] tAlterStrings = new AlterString[5];
            tAlterStrings[0] = new AlterString("%EventLogName%", this.LogName);
            tAlterStrings[1] = new AlterString("%EventSource%", this.Source);
            // Enum.ToString gives the member name, or the number when the value has no named
            // member.
            tAlterStrings[2] = new AlterString("%EventType%", this.EventLogType.ToString());
            tAlterStrings[3] = new AlterString("%EventMessageID%", this.MessageCD.ToString());
            tAlterStrings[4] = new AlterString("%EventMessage%", this.Message);
            return tAlterStrings;
        }

        /// <summary>
        /// 清理：處理StringTable不允許存在的文字字碼
        /// </summary>
        public override void CleanupData()
        {
            // The base cleanup runs first. Log name and source use CleanupString, while the
            // message uses the multi-line variant.
            base.CleanupData();
            this.m_LogName = ConvertMethod.CleanupString(this.m_LogName);
            this.m_Source = ConvertMethod.CleanupString(this.m_Source);
            this.m_Message = ConvertMethod.CleanupString_MultiLine(this.m_Message);
        }
    }
}
