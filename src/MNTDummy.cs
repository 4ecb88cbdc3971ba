/*
 * A placeholder record of type Dummy that carries only the base items and adds no data of its own,
 * usable with any watcher type. Both value constructors pass null for owner, node and occurrence
 * time. The BSTRX constructor leaves all reading to the base, and SetItem writes nothing.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>虛擬物件規格的資料，任何監視種別都能使用。</summary>
    public class MNTDummy : MNTBase
    {
        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        public MNTDummy(WatcherTypeCode inWatcherType) :
            this(inWatcherType, null, null, null)
        {
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        public MNTDummy(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID) :
            base(MonitorRecTypeCode.Dummy, inWatcherType, NewestVersionBaseItemCount, inOwnerID, inOwnerCD, inNodeID, null)
        {
        }

        /// <summary>建構函式：BSTRX型式todan。</summary>
        /// <param name="inBSTRX">BSTRX型式庋。</param>
        public MNTDummy(BSTRX inBSTRX) :
            base(inBSTRX)
        {
        }

        /// <summary>設定內部資料到BSTRX的各項目欄位。</summary>
        public override void SetItem()
        {
        }

        /// <summary>虛擬物件沒有替換字串。</summary>
        public override AlterString[] GetAlterStrings()
        {
            // There are no replacement strings; the call throws NotSupportedException, so callers
            // must not request them.
            throw new NotSupportedException();
        }

        /// <summary>虛擬物件沒有訊息CD。</summary>
        public override string MessageCD_A
        {
            // All four message-code getters throw NotSupportedException, so a Dummy must not reach
            // code that looks up a message code.
            get { throw new NotSupportedException(); }
        }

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
    }
}
