/*
 * Keeps the result of one database query check: the database name, query code and text, result
 * count, response time in milliseconds and a message. New records store the name and code
 * lower-cased, while the ForDisplay fields keep the caller's spelling, and GetAlterStrings exposes
 * the display versions. SetItem and the BSTRX constructor share one layout of eight items after
 * BaseItemCount. The two display items come last in that layout and are optional, so shorter
 * arrays still load.
 */
#region Using

using System;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

#endregion

//****************************************************************************
#region File  UCSMonitorCom / MNT / MNTDBQuery.cs
//
//      DBQueryAgentの監視結果を管理するクラスを定義したファイル
//
//****************************************************************************
#endregion

namespace lorrevia.com.UCS.Monitor
{
    //========================================================================
    #region Class  MNTDBQuery

    /// <summary>
    /// DBQueryAgentの監視結果を管理するクラス
    /// </summary>
    /// 
    //------------------------------------------------------------------------
    public class MNTDBQuery : MNTBase
    {
        #region フィールド

        // 監視依存データ
        private string m_DBName;
        private string m_QueryCD;
        private string m_QueryString;

        // 可変データ
        private int m_ResultCount;
        private long m_ResponseTimeMilliSeconds;
        private string m_Message;

        // 後から増えた項目（前方互換を考慮して別枠として扱う）
        private string m_DBNameForDisplay;
        /// <summary>
        /// These sit after the six original items in the BSTRX layout; when they are absent, the
        /// readers fall back to the stored name and code.
        /// </summary>
        private string m_QueryCDForDisplay;

        #endregion

        #region プロパティ
        
        //------------監視依存データ------------------------------------------
        
        /// <summary>
        /// DB名
        /// </summary>
        public string DBName
        {
            get { return m_DBName; }
        }

        /// <summary>
        /// SQLコード名
        /// </summary>
        public string QueryCD
        {
            get { return m_QueryCD; }
        }

        /// <summary>
        /// SQL文字列
        /// </summary>
        public string QueryString
        {
            get { return m_QueryString; }
        }


        //------------可変データ------------------------------------------

        /// <summary>
        /// SQLにより返ってきた列数
        /// </summary>
        public int ResultCount
        {
            get { return m_ResultCount; }
        }

        /// <summary>
        /// 応答時間（ミリ秒）
        /// </summary>
        public long ResponseTimeMilliSeconds
        {
            get { return m_ResponseTimeMilliSeconds; }
        }

        /// <summary>
        /// DB例外メッセージ
        /// </summary>
        public string Message
        {
            get { return m_Message; }
        }


        //------------後から増えた項目------------------------------------------
        
        /// <summary>
        /// 表示用DB名
        /// </summary>
        public string DBNameForDisplay
        {
            get { return m_DBNameForDisplay; }
        }

        /// <summary>
        /// 表示用SQLコード名
        /// </summary>
        public string QueryCDForDisplay
        {
            get { return m_QueryCDForDisplay; }
        }


        #endregion

        #region コンストラクタ

        /// <summary>
        /// 新規作成するときの生成子
        /// </summary>
        public MNTDBQuery( WatcherTypeCode inWatcherType,
                           string          inNodeID,
                           string          inDBName,
                           string          inQueryCD,
                           string          inQueryString,
                           int             inResultCount,
                           long            inResponseTimeMilliSeconds,
                           string          inMessage )
            : base( MonitorRecTypeCode.DBQuery,
                    inWatcherType,
                    NewestVersionBaseItemCount + 8,
                    INIAgentENV.OwnerID,
                    INIAgentENV.OwnerCD,
                    inNodeID,
                    null )
        {
            // ToLower uses the current culture and throws NullReferenceException on a null name or
            // code. "SalesDB" is stored as "salesdb", while the display copy below keeps
            // "SalesDB".
            m_DBName = inDBName.ToLower();
            m_QueryCD = inQueryCD.ToLower();
            m_QueryString = inQueryString;
            m_ResultCount = inResultCount;
            m_ResponseTimeMilliSeconds = inResponseTimeMilliSeconds;
            m_Message = inMessage;

            // The base was given NewestVersionBaseItemCount + 8 items, matching the six original
            // items plus these two display copies.
            m_DBNameForDisplay = inDBName;
            m_QueryCDForDisplay = inQueryCD;
        }

        /// <summary>
        /// Pigeon経由で復元させるときの生成子
        /// </summary>
        public MNTDBQuery( BSTRX inBSTRX )
            : base( inBSTRX )
        {
            // The six original items are read unconditionally, and the Parse calls throw
            // FormatException on non-numeric text.
            m_DBName = BSTRX[BaseItemCount];

            m_QueryCD = BSTRX[BaseItemCount + 1];
            m_QueryString = BSTRX[BaseItemCount + 2];
            m_ResultCount = int.Parse( BSTRX[BaseItemCount + 3] );
            m_ResponseTimeMilliSeconds = long.Parse( BSTRX[BaseItemCount + 4] );
            m_Message = BSTRX[BaseItemCount + 5];

            // Fewer than BaseItemCount + 8 items means the two display items are missing. With
            // BaseItemCount 10, an array of 16 items takes this branch and reuses the already-read
            // name and code.
            if ( BSTRX.Items.Length < ( BaseItemCount + 8 ) )
            {
                //旧バージョンが送ってきた場合は新しい情報がないので生成元の値を使用する
                m_DBNameForDisplay = m_DBName;
                m_QueryCDForDisplay = m_QueryCD;

                return;
            }

            m_DBNameForDisplay = BSTRX[BaseItemCount + 6];

            m_QueryCDForDisplay = BSTRX[BaseItemCount + 7];

        }


        #endregion

        #region IBStrString

        /// <summary>
        /// 当オブジェクトの情報からBSTRXを生成する
        /// </summary>
        public override void SetItem()
        {
            // Writes the six original items by index, at the same offsets the BSTRX constructor
            // reads.
            BSTRX[BaseItemCount] = m_DBName;
         
            BSTRX[BaseItemCount + 1] = m_QueryCD;
            BSTRX[BaseItemCount + 2] = m_QueryString;
            BSTRX[BaseItemCount + 3] = m_ResultCount.ToString();
            BSTRX[BaseItemCount + 4] = m_ResponseTimeMilliSeconds.ToString();
            BSTRX[BaseItemCount + 5] = m_Message;

            // When the array is too short for the display items, they are appended through
            // ItemList instead of written by index, so they follow whatever items the array
            // already ends with.
            if ( BSTRX.Items.Length < ( BaseItemCount + 8 ) )
            {
                BSTRX.ItemList.Add( m_DBNameForDisplay );

                BSTRX.ItemList.Add( m_QueryCDForDisplay );

                return;
            }

            BSTRX[BaseItemCount + 6] = m_DBNameForDisplay;

            BSTRX[BaseItemCount + 7] = m_QueryCDForDisplay;

        }

        #endregion

        #region MessageCD_ABCD

        /// <summary>
        /// Aランクのメッセージ管理CD
        /// </summary>
        public override string MessageCD_A
        {
            get { return "0130-010-A"; }
        }

        /// <summary>
        /// Bランクのメッセージ管理CD
        /// </summary>
        public override string MessageCD_B
        {
            get { return "0130-010-B"; }
        }

        /// <summary>
        /// Only ranks A and B exist for this record; reading C or D throws NotSupportedException.
        /// </summary>
        public override string MessageCD_C
        {
            get { throw new NotSupportedException(); }
        }

        public override string MessageCD_D
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region 置換文字列

        /// <summary>
        /// DBクエリ監視独自の置換文字列を取得する
        /// </summary>
        /// <returns>置換文字列クラスの配列</returns>
        public override AlterString[] GetAlterStrings()
        {
            // The name and code tokens use the display spelling, not the lower-cased keys, and the
            // query text and message are given unchanged.
            return new AlterString[] {
                                        // 自固有
                                        new AlterString( "%DBName%", DBNameForDisplay ),
                                        new AlterString( "%QueryCD%", QueryCDForDisplay ),
                                        new AlterString( "%QueryString%", QueryString ),
                                        new AlterString( "%DBQueryMessage%", Message )
                                     };
        }


        #endregion

        #region クリーンアップ

        /// <summary>
        /// 文字列系フィールドのクリーンアップを行う。
        /// </summary>
        public override void CleanupData()
        {
            // Base fields are cleaned first, and then each string field here is replaced with its
            // cleaned copy.
            base.CleanupData();

            // 1行表示フィールド（" "と"'"を"_"に変換する）
            m_DBName = ConvertMethod.CleanupString( m_DBName );
            m_QueryCD = ConvertMethod.CleanupString( m_QueryCD );
            // The query text is cleaned as a multi-line field, so its spaces and line breaks stay.
            m_QueryString = ConvertMethod.CleanupString_MultiLine( m_QueryString );

            // 複数行表示フィールド（"'"を"_"に変換する）
            m_Message = ConvertMethod.CleanupString_MultiLine( m_Message );

            // 表示用（" "と"'"を"_"に変換する）
            m_DBNameForDisplay = ConvertMethod.CleanupString( m_DBNameForDisplay );
            // The display copies are cleaned separately from the keys because they are independent
            // strings that can differ at least in case.
            m_QueryCDForDisplay = ConvertMethod.CleanupString( m_QueryCDForDisplay );

        }

        #endregion
    }
    #endregion

}
