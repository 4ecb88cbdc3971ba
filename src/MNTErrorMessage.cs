/*
 * Builds error-message records of type ErrorMessage on top of MNTMessageBase, adding only two
 * notification codes and a placeholder name of its own. The constructor overloads differ in which
 * of owner ID, owner code, node ID and occurrence time they accept. Omitted values are passed on
 * as null through chained calls until they reach one of three base constructors: plain message
 * text, a notification code with subject and text, or a notification code with replacement
 * strings. The BSTRX constructor leaves all reading to the base. Unlike the disk and event-log
 * records, this class overrides the node and owner link codes rather than the A to D codes.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>錯誤訊息資料(2014/11/3追加)。</summary>
    public class MNTErrorMessage : MNTMessageBase
    {
        #region 建構函式
        /// <summary>建構函式：新規。通報代號和副題沒指定的類型(監視種別限定)。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inMessageText">訊息本文。</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inMessageText) :
            this(inWatcherType, null, null, null, inMessageText, null)
        {
        }

        /// <summary>建構函式：新規。通報代號和副題沒指定，發生時間是現在時刻的類型(監視種別限定)。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inMessageText">訊息本文。</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inMessageText)
            : this(inWatcherType, inOwnerID, inOwnerCD, null, inMessageText, null)
        {
        }

        /// <summary>建構函式：新規。通報代號和副題沒指定，發生時間是現在時刻的類型。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inMessageText">訊息本文。</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                          string inMessageText) :
            this(inWatcherType, inOwnerID, inOwnerCD, inNodeID, inMessageText, null)
        {
        }

        /// <summary>建構函式：新規。（發生時間選擇時）通報代號和副題沒指定的類型(監視種別限定)。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inMessageText">訊息本文。</param>
        /// <param name="inOccurredTime">發生時間</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inMessageText, UTCDateTime inOccurredTime) :
            this(inWatcherType, null, null, null, inMessageText, inOccurredTime)
        {
        }

        /// <summary>建構函式：新規。（發生時間選擇時）通報代號和副題沒指定的類型(監視種別限定)。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inMessageText">訊息本文。</param>
        /// <param name="inOccurredTime">發生時間</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD,
                          string inMessageText, UTCDateTime inOccurredTime) :
            this(inWatcherType, inOwnerID, inOwnerCD, null, inMessageText, inOccurredTime)
        {
        }

        /// <summary>建構函式：新規。（發生時間選擇時）通報代號和副題沒指定。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inMessageText">訊息本文。</param>
        /// <param name="inOccurredTime">發生時間</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                          string inMessageText, UTCDateTime inOccurredTime) :
            base(MonitorRecTypeCode.ErrorMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inMessageText, inOccurredTime)
        {
        }

        /// <summary>建構函式：新規。指定通知代號和副題，發生時間是現在時刻的類型。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inNotificationCD">通知代號</param>
        /// <param name="inSubject">替換文字的文字列。</param>
        /// <param name="inMessageText">訊息本文。</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                          string inNotificationCD, string inSubject, string inMessageText)
            : base(MonitorRecTypeCode.ErrorMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID,
                   inNotificationCD, inSubject, inMessageText, null)
        {
        }

        /// <summary>建構函式：新規。（發生時間選擇時）任一訊息。超越通知代號指定通報。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inNotificationCD">通知代號</param>
        /// <param name="inSubject">替換文字的文字列。</param>
        /// <param name="inMessageText">訊息本文。</param>
        /// <param name="inOccurredTime">發生時間</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                          string inNotificationCD, string inSubject, string inMessageText, UTCDateTime inOccurredTime) :
            base(MonitorRecTypeCode.ErrorMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD,
                 inSubject, inMessageText, inOccurredTime)
        {
        }

        /// <summary>建構函式：新規。（發生時間選擇時）指定通知代號和替換字串。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inNotificationCD">通知代號</param>
        /// <param name="inOccurredTime">發生時間</param>
        /// <param name="inAlterString">替換字串的陣列</param>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                          string inNotificationCD, UTCDateTime inOccurredTime, AlterString[] inAlterString) :
            base(MonitorRecTypeCode.ErrorMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD,
                 inOccurredTime, inAlterString)
        {
        }

        /// <summary>建構函式：BSTRX型式todan。</summary>
        /// <param name="inBSTRX">BSTRX型式庋。</param>
        public MNTErrorMessage(BSTRX inBSTRX) :
            base(inBSTRX)
        {
        }

        /// <summary>取得本物件的訊息CD(節點本身發生錯誤時) </summary>
        public override string MessageCD_NodeLink
        {
            // Code for an error raised on the node itself; MessageCD_OwnerLink is the counterpart
            // for errors on the owning object, so callers choose between the two by where the
            // error arose.
            get { return "0110-010-A"; }
        }

        /// <summary>取得本物件的訊息CD(上級物件發生錯誤時) </summary>
        public override string MessageCD_OwnerLink
        {
            // Code for an error on the owning object, the counterpart of MessageCD_NodeLink above.
            get { return "0110-020-A"; }
        }

        /// <summary>作成替換字串的陣列。</summary>
        /// <returns>替換字串的陣列。</returns>
        public override AlterString[] GetAlterStrings()
        {
            // Delegates to the base helper and supplies only "%ErrorMessage%" as the placeholder
            // name; the helper decides which values fill the array it returns.
            return GetAlterStrings4MNTMessageBase("%ErrorMessage%");
        }
        #endregion
    }
}
