/*
 * Keeps one database space measurement, a name with the maximum, allocated and used sizes in
 * bytes, and derives free space and percentages from them. Every byte count passes through
 * forOverflow when a record is built, restored and read, which maps negative values into the
 * unsigned 32-bit range. The name is stored lower-cased, with the caller's spelling kept for
 * display. SetItem and the restoring constructor share a layout of five items after BaseItemCount,
 * in which the display name is optional.
 */
#region Using

using System;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

#endregion

//****************************************************************************
#region File  UCSMonitorCom / MNT / MNTDBSpace.cs
//
//      DBSpaceAgentの監視結果を管理するクラスを定義したファイル
//
//****************************************************************************
#endregion

namespace lorrevia.com.UCS.Monitor
{
    //========================================================================
    #region Class  MNTDBSpace

    /// <summary>
    /// DBSpaceAgentの監視結果を管理するクラス
    /// </summary>
    /// 
    //------------------------------------------------------------------------
    public class MNTDBSpace : MNTBase
    {
        #region フィールド

        // 監視依存データ
        private string m_DBName;

        // 可変データ
        private long m_MaximumBytes;
        private long m_AllocateBytes;
        private long m_UsedBytes;

        // 後から増えた項目（前方互換を考慮して別枠として扱う）
        private string m_DBNameForDisplay;

        #endregion

        #region プロパティ
        
        //------------監視依存データ------------------------------------------
        
        /// <summary>
        /// DB名
        /// </summary>
        public string DBName
        {
            get
            {
                return m_DBName;
            }
        }        
        
        //------------可変データ------------------------------------------

        /// <summary>
        /// int32をlongに変換したときprototypeのスタックで値が変わっているため、
        /// </summary>
        /// <param name="inLong"></param>
        /// <returns></returns>
        private long forOverflow( long inLong )
        {
            // ２のべき乗値（32bit値に使用される値）
            long two32 = 2L << 31;

            // two32 is 2L << 31, that is 4294967296, so the mask keeps the low 32 bits of a
            // negative value: -1 becomes 4294967295 and -2147483648 becomes 2147483648.
            // Non-negative values pass unchanged, even above 2^32. A second pass changes nothing
            // because the masked result is never negative.
            if ( inLong < 0 )
            {
                // エージェント側で将来KTなどの単位が追加されても大丈夫なように、
                // Parseが例外を吐くint.MaxValueやuint.MaxValueを使わず、
                // 2のべきじょう（32bit値）を2のべき乗値（64bit値）に変換することで、長さを担保する。
                return inLong & (two32 - 1);
            }

            return inLong;
        }


        /// <summary>
        /// DBの最大サイズ（Byte単位）
        /// </summary>
        public long MaximumBytes
        {
            get
            {
                // Masked again on read, although the stored value was already masked at
                // construction or restore.
                return forOverflow(m_MaximumBytes);
            }
        }

        /// <summary>
        /// DBが占有している領域サイズ（Byte単位）
        /// </summary>
        public long AllocateBytes
        {
            get
            {
                return forOverflow( m_AllocateBytes );
            }
        }

        /// <summary>
        /// DBで使用している領域サイズ（Byte単位）
        /// </summary>
        public long UsedBytes
        {
            get
            {
                return forOverflow(m_UsedBytes);
            }
        }

        /// <summary>
        /// DBの使用率(%)
        /// </summary>
        public float UsedPercent
        {
            // Computed in float, so 750 used of 1000 gives 75. A zero maximum yields NaN or
            // infinity instead of an exception.
            get { return (float)UsedBytes / MaximumBytes * 100; }
        }

        /// <summary>
        /// DBの未使用容量(Byte単位)
        /// </summary>
        public long FreeSpaceBytes
        {
            // Negative when the used size exceeds the maximum.
            get { return MaximumBytes - UsedBytes; }
        }

        /// <summary>
        /// DBの空き容量(%)
        /// </summary>
        public float FreeSpacePercent
        {
            // Follows from FreeSpaceBytes, so 250 free of 1000 gives 25, which equals 100 minus
            // UsedPercent up to rounding.
            get { return (float)FreeSpaceBytes / MaximumBytes * 100; }
        }


        //------------後から増えた項目------------------------------------------

        /// <summary>
        /// 表示用名
        /// </summary>
        public string DBNameForDisplay
        {
            get
            {
                return m_DBNameForDisplay;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 新規作成するときの生成子
        /// （旧バージョンのSQLファイルに対応してるので注意）
        /// </summary>
        public MNTDBSpace( WatcherTypeCode inWatcherType,
                           string          inNodeID,
                           string          inDBName,
                           long            inMaximumBytes,
                           long           inAllocateBytes,
                           long           inUsedBytes )
            : base( MonitorRecTypeCode.DBSpace,
                    inWatcherType,
                    NewestVersionBaseItemCount + 5,
                    INIAgentENV.OwnerID,
                    INIAgentENV.OwnerCD,
                    inNodeID,
                    null )
        {
            // The name is lower-cased with the current culture, and a null name throws
            // NullReferenceException. The base was given NewestVersionBaseItemCount + 5 items,
            // matching the four original items plus the display name.
            m_DBName = inDBName.ToLower();
            m_MaximumBytes = forOverflow( inMaximumBytes );
            m_AllocateBytes = forOverflow( inAllocateBytes );
            m_UsedBytes = forOverflow( inUsedBytes );

            m_DBNameForDisplay = inDBName;
        }


        /// <summary>
        /// Pigeon経由で復元させるときの生成子
        /// </summary>
        public MNTDBSpace( BSTRX inBSTRX )
            : base( inBSTRX )
        {
            // long.Parse throws FormatException on non-numeric text, and each parsed size is
            // masked like the constructor's input.
            m_DBName = BSTRX[BaseItemCount];

            m_MaximumBytes = forOverflow( long.Parse( BSTRX[BaseItemCount + 1] ) );
            m_AllocateBytes = forOverflow( long.Parse( BSTRX[BaseItemCount + 2] ) );
            m_UsedBytes = forOverflow( long.Parse( BSTRX[BaseItemCount + 3] ) );


            // Fewer than BaseItemCount + 5 items means the display name is absent, so the stored
            // name is used for display. With BaseItemCount 10, an array of 14 items takes this
            // branch.
            if ( BSTRX.Items.Length < ( BaseItemCount + 5 ) )
            {
                //旧バージョンが送ってきた場合は新しい情報がないので生成元の値を使用する
                m_DBNameForDisplay = m_DBName;

                return;
            }

            m_DBNameForDisplay = BSTRX[BaseItemCount + 4];

        }


        #endregion

        #region IBStrString

        /// <summary>
        /// 当オブジェクトの情報からBSTRXを生成する
        /// </summary>
        public override void SetItem()
        {
            // Writes the masked values, so a restored record never carries negative sizes.
            BSTRX[BaseItemCount] = m_DBName;

            BSTRX[BaseItemCount + 1] = m_MaximumBytes.ToString();
            BSTRX[BaseItemCount + 2] = m_AllocateBytes.ToString();
            BSTRX[BaseItemCount + 3] = m_UsedBytes.ToString();


            // A too short array gets the display name appended through ItemList rather than
            // written by index.
            if ( BSTRX.Items.Length < ( BaseItemCount + 5 ) )
            {
                BSTRX.ItemList.Add( m_DBNameForDisplay );

                return;
            }

            BSTRX[BaseItemCount + 4] = m_DBNameForDisplay;

        }

        #endregion

        #region MessageCD_ABCD

        /// <summary>
        /// Aランクのメッセージ管理CD
        /// </summary>
        public override string MessageCD_A
        {
            get { return "0120-010-A"; }
        }

        /// <summary>
        /// Bランクのメッセージ管理CD
        /// </summary>
        public override string MessageCD_B
        {
            get { return "0120-010-B"; }
        }

        /// <summary>
        /// Only ranks A and B exist here; reading C or D throws NotSupportedException.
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
        /// DB容量監視独自の置換文字列を取得する
        /// </summary>
        /// <returns>置換文字列クラスの配列</returns>
        public override AlterString[] GetAlterStrings()
        {
            // Each size appears twice: once with current-culture thousands separators (1234567
            // gives "1,234,567") and once as FileControl.EditFileSize's text. The name token uses
            // the display spelling.
            return new AlterString[] {
                                        // 自固有
                                        new AlterString("%DBName%", DBNameForDisplay),
                                        new AlterString("%MaximumDBSize%", MaximumBytes.ToString("#,##0")),
                                        new AlterString( "%MaximumDBSizeEdit%", FileControl.EditFileSize( MaximumBytes ) ),
                                        new AlterString("%AllocateDBSize%", AllocateBytes.ToString("#,##0")),
                                        new AlterString( "%AllocateDBSizeEdit%", FileControl.EditFileSize( AllocateBytes ) ),
                                        new AlterString("%UsedDBSize%", UsedBytes.ToString("#,##0")),
                                        new AlterString( "%UsedDBSizeEdit%", FileControl.EditFileSize( UsedBytes ) )
                                     };
        }


        #endregion

        #region クリーンアップ

        /// <summary>
        /// 文字列系フィールドのクリーンアップを行う。
        /// </summary>
        public override void CleanupData()
        {
            // Base fields are cleaned first; the byte sizes are numbers and need no cleaning.
            base.CleanupData();

            // 1行表示フィールド（" "と"'"を"_"に変換する）
            m_DBName = ConvertMethod.CleanupString( m_DBName );

            // 表示用（" "と"'"を"_"に変換する）
            m_DBNameForDisplay = ConvertMethod.CleanupString( m_DBNameForDisplay );

        }

        #endregion
    }
    #endregion

}
