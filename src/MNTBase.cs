/*
 * Reads and writes monitor records, where each record is one line holding a BSTRX item list. The
 * abstract base owns the leading common items, whose layout depends on the record version: 12, 14
 * or 16 base items. Subclasses add their own items through SetItem and supply message codes and
 * replacement strings. When a file is read, the type code in item 0 decides which subclass parses
 * the line. Records are built either from agent and instance settings or from a parsed line, and
 * EncodeString rewrites the shared buffer from the fields each time it is read. Writing goes
 * through named mutexes into per-owner folders; monitor files are named by UTC second, so writers
 * in the same second append to one file.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Monitorファイル/Statisticsファイルの監視レコード基底クラス
    /// </summary>
    public abstract class MNTBase
    {
        // バージョン定義

        /// <summary>1.0.0.0リリース版 010000</summary>
        public const string c_RecVersion010000 = "010000";
        /// <summary>2.0.0.0リリース版 010100</summary>
        public const string c_RecVersion010100 = "010100";
        /// <summary>2.3.0.0リリース版 010200</summary>
        public const string c_RecVersion010200 = "010200";

        /// <summary>Monitorファイル拡張子 .ucsmonitor</summary>
        public const string c_FileExtension = ".ucsmonitor";

        /// <summary>Statisticsフォルダ配下への不要ファイル退避フォルダ名 Removed</summary>
        public const string c_Statistics_FolderName_Removed = "Removed";

        private MonitorRecTypeCode m_MonitorRecType;
        private string m_OSVersion;
        private WatcherTypeCode m_WatcherType;
        private string m_WatcherVersion;
        private string m_RecVersion;
        private string m_RecID;
        /// <summary>
        /// Stays at UTCDateTime.InitialDateTime for a freshly built record until CommitData or
        /// SaveUCSMonitorFiles stamps the current time. When a parsed record still holds the
        /// initial value, it falls back to the occurred time.
        /// </summary>
        private UTCDateTime m_CreateTime;
        private string m_HostName;
        private string m_OwnerID;
        private string m_OwnerCD;
        private string m_NodeID;
        private string m_NodeInstanceID;
        private string m_NodeInstanceName;
        private AdditionalInfoTypeCode m_AdditionalInfoType;
        private string m_AzureRoleName;
        private string m_AzureDeploymentID;
        private string m_AzureInstanceName;
        private string m_AmazonInstanceID;
        private UTCDateTime m_OccurredTime;
        /// <summary>
        /// Item buffer shared by the base and its subclasses. It is created either at the caller's
        /// item count or from a parsed line, and EncodeString overwrites it on every read of that
        /// property.
        /// </summary>
        private BSTRX m_BSTRX;

        /// <summary>
        /// ファイルに保存されたBase64エンコード文字列から共通監視データクラスを初期化（高速動作バージョン）
        /// </summary>
        /// <param name="inBSTRX">BSTRXクラスインスタンス</param>
        internal MNTBase(BSTRX inBSTRX)
        {
            // The parsed buffer is kept so that later encoding writes back into the same item
            // array that was read.
            m_BSTRX = inBSTRX;
            // int.Parse throws on a non-numeric item, and the cast accepts any integer, including
            // values that are not named members of the enum.
            m_MonitorRecType = (MonitorRecTypeCode)int.Parse(m_BSTRX[0]);
            m_OSVersion = m_BSTRX[1];
            m_WatcherType = (WatcherTypeCode)int.Parse(m_BSTRX[2]);
            m_WatcherVersion = m_BSTRX[3];
            m_RecVersion = m_BSTRX[4];
            m_RecID = m_BSTRX[5];
            m_CreateTime = UTCDateTime.Parse(m_BSTRX[6]);
            m_HostName = m_BSTRX[7];
            m_OwnerID = m_BSTRX[8];
            m_OwnerCD = m_BSTRX[9];
            m_NodeID = m_BSTRX[10];
            // Index layout by version. 010200 holds the instance ID and name at 11–12, the
            // additional info type at 13, a packed extra list at 14 and the occurred time at 15.
            // 010100 holds the instance ID and name at 11–12 and the occurred time at 13. Any
            // other version string, 010000 included, holds the occurred time at 11.
            if (m_RecVersion == c_RecVersion010200)
            {
                m_NodeInstanceID = m_BSTRX[11];
                m_NodeInstanceName = m_BSTRX[12];
                // V2.3.0.0から追加項目
                m_AdditionalInfoType = (AdditionalInfoTypeCode)int.Parse(m_BSTRX[13]);     // 付加情報種類
                if (m_AdditionalInfoType == AdditionalInfoTypeCode.Azure)
                {
                    // Item 14 is itself a tab-delimited list. For Azure it holds the role name,
                    // deployment ID and instance name, in the same order EncodeString packs them.
                    BSTRX bSTRX = new BSTRX(m_BSTRX[14], BSTRX.StringStyle.DelimitTab);
                    m_AzureRoleName = bSTRX[0];                         // Azureロール名
                    m_AzureDeploymentID = bSTRX[1];                     // Azureデプロイメント名
                    m_AzureInstanceName = bSTRX[2];                     // Azureインスタンス名
                    m_AmazonInstanceID = string.Empty;                  // Amazonインスタンス固有キー（再インストールされない限り不変な値）
                }
                else if (m_AdditionalInfoType == AdditionalInfoTypeCode.Amazon)
                {
                    // For Amazon the nested list carries a single value, the instance ID. All
                    // Azure fields are blanked so that stale values cannot be re-encoded.
                    BSTRX bSTRX = new BSTRX(m_BSTRX[14], BSTRX.StringStyle.DelimitTab);
                    m_AzureRoleName = string.Empty;                     // Azureロール名
                    m_AzureDeploymentID = string.Empty;                 // Azureデプロイメント名
                    m_AzureInstanceName = string.Empty;                 // Azureインスタンス名
                    m_AmazonInstanceID = bSTRX[0];                      // Amazonインスタンス固有キー（再インストールされない限り不変な値）
                }
                else
                {
                    // For None or any other code, item 14 is not read at all, and every cloud
                    // field is left empty.
                    m_AzureRoleName = string.Empty;                     // Azureロール名
                    m_AzureDeploymentID = string.Empty;                 // Azureデプロイメント名
                    m_AzureInstanceName = string.Empty;                 // Azureインスタンス名
                    m_AmazonInstanceID = string.Empty;                  // Amazonインスタンス固有キー（再インストールされない限り不変な値）
                }
                m_OccurredTime = UTCDateTime.Parse(m_BSTRX[15]);
            }
            else if (m_RecVersion == c_RecVersion010100)
            {
                m_NodeInstanceID = m_BSTRX[11];
                m_NodeInstanceName = m_BSTRX[12];
                m_AzureRoleName = string.Empty;                     // Azureロール名
                m_AzureDeploymentID = string.Empty;                 // Azureデプロイメント名
                m_AzureInstanceName = string.Empty;                 // Azureインスタンス名
                m_AmazonInstanceID = string.Empty;                  // Amazonインスタンス固有キー（再インストールされない限り不変な値）
                m_OccurredTime = UTCDateTime.Parse(m_BSTRX[13]);
            }
            else
            {
                m_NodeInstanceID = string.Empty;
                m_NodeInstanceName = string.Empty;
                m_AzureRoleName = string.Empty;                     // Azureロール名
                m_AzureDeploymentID = string.Empty;                 // Azureデプロイメント名
                m_AzureInstanceName = string.Empty;                 // Azureインスタンス名
                m_AmazonInstanceID = string.Empty;                  // Amazonインスタンス固有キー（再インストールされない限り不変な値）
                m_OccurredTime = UTCDateTime.Parse(m_BSTRX[11]);
            }

            // Compares the underlying DateTime values rather than the objects. A record saved
            // before a creation time was committed therefore reports its occurred time as its
            // creation time.
            if (m_CreateTime.DateTime == UTCDateTime.InitialDateTime.DateTime)
            {
                m_CreateTime = m_OccurredTime;
            }
        }

        /// <summary>レコードバージョン別のレコードアイテム数</summary>
        private const int c_BaseItemCount_010000 = 12;
        /// <summary>
        /// These counts follow the index layout used by the parsing constructor and EncodeString:
        /// items 0–11 for 010000, 0–13 for 010100 and 0–15 for 010200.
        /// </summary>
        private const int c_BaseItemCount_010100 = 14;
        /// <summary>V2.3.0.0から追加項目</summary>
        private const int c_BaseItemCount_010200 = 16;
        /// <summary>
        /// アイテムBSTRをセットする
        /// </summary>
        public abstract void SetItem();

        /// <summary>
        /// monitorファイルのファイル名をミューテックス名として返却する
        /// </summary>
        /// <param name="inOwnerCD">オーナーコード</param>
        /// <param name="inFileName">ファイル名</param>
        /// <returns>ミューテックス名</returns>
        public static string GetMutexNameMonitorFile(string inOwnerCD, string inFileName)
        {
            // Both parts are upper-cased, so names differing only in letter case share one mutex.
            // For example, owner "ab" and file "x.ucsmonitor" give a name ending in
            // ".MonitorFile.AB.X.UCSMONITOR".
            return "lorrevia.com.UTC.Common.MNTBase.MonitorFile." + inOwnerCD.ToUpper() + "." + inFileName.ToUpper();
        }

        /// <summary>
        /// statisticsファイルのファイル名をミューテックス名として返却する
        /// </summary>
        /// <param name="inFileName">ファイル名</param>
        /// <returns>ミューテックス名</returns>
        public static string GetMutexNameStatisticsFile(string inFileName)
        {
            // Unlike the monitor-file variant, this name has no owner part and no case folding.
            // WriteStatisticsFile always passes a newly generated GUID file name.
            return "lorrevia.com.UTC.Common.MNTBase.Statistics." + inFileName;
        }


        /// <summary>
        /// Monitor退避ファイルであるかどうか
        /// </summary>
        /// <param name="inFileInfo">ファイル情報</param>
        /// <param name="outFileStamp">退避予定日時</param>
        /// <returns>true:Monitor退避ファイル/false:非該当ファイル</returns>
        public static bool IsMonitorFile(FileInfo inFileInfo, out UTCDateTime outFileStamp)
        {
            // outFileStamp is null on every false return and holds the parsed stamp only when the
            // result is true.
            outFileStamp = null;
            // The name must have the shape that doWriteMonitorFile produces: "UTC", exactly 14
            // digits, an underscore, 32 hex characters and the .ucsmonitor extension. Anything
            // else is rejected before any parsing.
            if (!CheckMethod.RegularExpression(inFileInfo.Name, "^UTC[0-9]{14,14}_[0-9A-F]{32,32}\\.ucsmonitor$", true))
            {
                return false;
            }
            // Reads the 14 stamp digits after "UTC", which the pattern above requires.
            if (!UTCDateTime.TryParse(inFileInfo.Name.Substring(3, 14), false, out outFileStamp))
            {
                // Rejects names with the right shape whose 14 digits do not form a valid date and
                // time, such as a month of 13.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Monitorファイルを読み込んでMNTBaseサブクラスの配列インスタンスを返却する
        /// </summary>
        /// <param name="inFilePath">Monitorファイル絶対パス</param>
        /// <returns>Monitorファイルに出力されたMNTBaseサブクラスインスタンス群</returns>
        public static MNTBase[] GetUCSMonitorFile(string inFilePath)
        {
            // Records are collected in file order. An empty file yields an empty array.
            List<MNTBase> resultList = new List<MNTBase>();

            // The file is read as UTF-8, one record per line, and the reader is disposed even when
            // a line throws.
            using (lorrevia.com.Bridge.Common.TextReader inputFile = new lorrevia.com.Bridge.Common.TextReader(inFilePath, Encoding.UTF8))
            {
                while (inputFile.Read())
                {
                    BSTRX bstrx = new BSTRX(inputFile.Line, BSTRX.StringStyle.PlainTab);
                    // Only item 0 is inspected here. The chosen subclass receives the whole parsed
                    // buffer and its constructor reads the rest.
                    MonitorRecTypeCode monitorRecType = (MonitorRecTypeCode)int.Parse(bstrx[0]);

                    if (monitorRecType == MonitorRecTypeCode.Ping)
                    {
                        resultList.Add(new MNTPing(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Http)
                    {
                        resultList.Add(new MNTHttp(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.AzureInstance)
                    {
                        resultList.Add(new MNTAzureInstance(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.VMWatch_Azure)
                    {
                        resultList.Add(new MNTVMWatch_Azure(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.VMWatch_Amazon)
                    {
                        resultList.Add(new MNTVMWatch_Amazon(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.EventLog)
                    {
                        resultList.Add(new MNTEventLog(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.NTService)
                    {
                        resultList.Add(new MNTService(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Process)
                    {
                        resultList.Add(new MNTProcess(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.DiskSpace)
                    {
                        resultList.Add(new MNTDiskSpace(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.DiskBusy)
                    {
                        resultList.Add(new MNTDiskBusy(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.CPUBusy)
                    {
                        resultList.Add(new MNTCPUBusy(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.PhysicalMemory)
                    {
                        resultList.Add(new MNTPhysicalMemory(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.VirtualMemory)
                    {
                        resultList.Add(new MNTVirtualMemory(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Network)
                    {
                        resultList.Add(new MNTNetwork(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.TextLog)
                    {
                        resultList.Add(new MNTTextLog(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.DBSpace)
                    {
                        resultList.Add(new MNTDBSpace(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.DBQuery)
                    {
                        resultList.Add(new MNTDBQuery(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.ErrorMessage)
                    {
                        resultList.Add(new MNTErrorMessage(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.WarningMessage)
                    {
                        resultList.Add(new MNTWarningMessage(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.InformationMessage)
                    {
                        resultList.Add(new MNTInformationMessage(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Dummy)
                    {
                        resultList.Add(new MNTDummy(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Operation)
                    {
                        resultList.Add(new MNTOperation(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Custom0)
                    {
                        resultList.Add(new MNTCustom0(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.Custom1)
                    {
                        resultList.Add(new MNTCustom1(bstrx));
                    }
                    else if (monitorRecType == MonitorRecTypeCode.TCPPort)
                    {
                        resultList.Add(new MNTTCPPort(bstrx));
                    }
                    else
                    {
                        // An unrecognised type code aborts the whole file with the path in the
                        // message. Records parsed earlier in the loop are discarded, not returned.
                        throw new UserException("Invalid MonitorRecType : " + inFilePath);
                    }
                }
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// 最新のMonitor出力ファイルバージョン
        /// </summary>
        public static string CurrentRecVersion
        {
            // Newly constructed records always take this version, so they carry 16 base items and
            // the cloud info layout.
            get { return c_RecVersion010200; }
        }

        /// <summary>
        /// BSTRXクラスで読み込んだMonitorレコードデータベース
        /// </summary>
        internal BSTRX BSTRX
        {
            get
            {
                return m_BSTRX;
            }
        }

        /// <summary>
        /// Monitorレコード種類
        /// </summary>
        public MonitorRecTypeCode MonitorRecType
        {
            get
            {
                return m_MonitorRecType;
            }
        }

        /// <summary>
        /// WatcherファイルOSバージョン
        /// </summary>
        public string OSVersion
        {
            get
            {
                return m_OSVersion;
            }
        }

        /// <summary>
        /// Watcher種類
        /// </summary>
        public WatcherTypeCode WatcherType
        {
            get
            {
                return m_WatcherType;
            }
        }
        /// <summary>
        /// 中央ユニット動作型への生成レコードかどうか
        /// </summary>
        public bool CreatedByCentralUnit
        {
            get
            {
                // True only for these six watcher types; every other type yields false.
                if (WatcherType == WatcherTypeCode.UCSIntelligence)
                    return true;
                if (WatcherType == WatcherTypeCode.UCSDBMonitor)
                    return true;
                if (WatcherType == WatcherTypeCode.UCSDBCleaner)
                    return true;
                if (WatcherType == WatcherTypeCode.UCSWebHookWorker)
                    return true;
                if (WatcherType == WatcherTypeCode.UCSPhoneMonitor)
                    return true;
                if (WatcherType == WatcherTypeCode.UCSTransportMonitor)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Watcherファイルバージョン
        /// </summary>
        public string WatcherVersion
        {
            get
            {
                return m_WatcherVersion;
            }
        }
        /// <summary>
        /// Watcherバージョングループコード
        /// </summary>
        public WatcherVersionGroupCode WatcherVersionGroup
        {
            get
            {
                // Works because versions are six-digit strings, so the string order matches
                // numeric order. For example, "011800" is less than "011900" and maps to
                // v011900_Less, while "011900" and "012000" map to v011900. A null version sorts
                // before any string and also gives v011900_Less.
                if (string.Compare(WatcherVersion, "011900", false) < 0)
                {
                    return WatcherVersionGroupCode.v011900_Less;
                }

                return WatcherVersionGroupCode.v011900;
            }
        }
        /// <summary>
        /// Watcherバージョングループコード値
        /// </summary>
        public enum WatcherVersionGroupCode
        {
             /// <summary>
             /// Group values are spaced at 100 and 200.
             /// </summary>
             v011900_Less = 100    // 011900未満
            ,v011900      = 200    // 011900～
        };

        /// <summary>
        /// レコードバージョン
        /// </summary>
        public string RecVersion
        {
            get
            {
                return m_RecVersion;
            }
        }

        /// <summary>
        /// レコードID
        /// </summary>
        public string RecID
        {
            get
            {
                return m_RecID;
            }
        }
        /// <summary>
        /// 監視レコード作成時刻
        /// ミリ秒の精度までの比較が可能
        /// </summary>
        public UTCDateTime CreateTime
        {
            get
            {
                return m_CreateTime;
            }
            private set
            {
                m_CreateTime = value;
            }
        }

        /// <summary>
        /// UCSコンピュータ名
        /// </summary>
        public string HostName
        {
            get
            {
                return m_HostName;
            }
        }

        /// <summary>
        /// UCSコンピュータ名
        /// </summary>
        public void SetHostName(string inHostName)
        {
            // The only way to change the host name after construction. The new value reaches the
            // file only on the next EncodeString.
            m_HostName = inHostName;
        }

        /// <summary>
        /// オーナーID
        /// </summary>
        public string OwnerID
        {
            get
            {
                return m_OwnerID;
            }
        }

        /// <summary>
        /// オーナーコード
        /// </summary>
        public string OwnerCD
        {
            get
            {
                return m_OwnerCD;
            }
        }

        /// <summary>
        /// コンピュータID
        /// </summary>
        public string NodeID
        {
            get
            {
                return m_NodeID;
            }
        }

        /// <summary>
        /// Growしてデータ文字列を返却する
        /// </summary>
        /// <param name="inOwnerID">オーナーID</param>
        /// <param name="inOwnerCD">オーナーコード</param>
        /// <param name="inNodeID">コンピュータID</param>
        /// <returns>Grow後のデータ文字列</returns>
        public string GetGrowData(string inOwnerID, string inOwnerCD, string inNodeID)
        {
            // The identity fields are saved so that the record is left unchanged after the
            // re-owned encoding. Only the m_BSTRX buffer keeps the re-owned values until the next
            // EncodeString.
            string oldRecID = this.m_RecID;
            string oldOwnerID = this.m_OwnerID;
            string oldOwnerCD = this.m_OwnerCD;
            string oldNodeID = this.m_NodeID;
            string oldNodeInstanceID = this.m_NodeInstanceID;

            // A fresh record ID is generated on each call, so two grows of the same record never
            // share an ID.
            this.m_RecID = GUID.GetGUID();
            this.m_OwnerID = inOwnerID;
            this.m_OwnerCD = inOwnerCD;
            // A record with an empty NodeID is owner-linked and stays so. Node and instance IDs
            // are swapped only for computer-linked records.
            if (!string.IsNullOrEmpty(this.m_NodeID))
            {
                this.m_NodeID = inNodeID;
                if (!string.IsNullOrEmpty(this.m_NodeInstanceID))
                {
                    // The new instance ID is the hex MD5 of the new owner ID, the new node ID and
                    // the original instance ID, concatenated as UTF-8. The result depends on the
                    // target owner and node but is stable for the same inputs.
                    byte[] hash = ConvertMethod.GetMD5_UTF8(m_OwnerID + m_NodeID + m_NodeInstanceID);
                    this.m_NodeInstanceID = ConvertMethod.Byte2HexString(hash);
                }
            }
            // Encoding runs SetItem too, so subclass items are emitted along with the swapped base
            // items.
            string result = this.EncodeString;

            this.m_RecID = oldRecID;
            this.m_OwnerID = oldOwnerID;
            this.m_OwnerCD = oldOwnerCD;
            this.m_NodeID = oldNodeID;
            this.m_NodeInstanceID = oldNodeInstanceID;

            return result;
        }

        /// <summary>
        /// オーナーレコードにリンクする監視レコードかどうか
        /// </summary>
        public bool OwnerLinkMonitorRec
        {
            get
            {
                // An empty NodeID means the record belongs to the owner as a whole rather than to
                // a single computer.
                if (m_NodeID.Length == 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// コンピュータインスタンスGUID
        /// 値が設定されているレコードはコンピュータインスタンスにリンクしている
        /// 値が未設定のレコードはコンピュータにリンクしている
        /// </summary>
        public string NodeInstanceID
        {
            get
            {
                return m_NodeInstanceID;
            }
            set
            {
                m_NodeInstanceID = value;
            }
        }
        /// <summary>
        /// コンピュータインスタンス名
        /// 値が設定されているレコードはコンピュータインスタンスにリンクしている
        /// 値が未設定のレコードはコンピュータにリンクしている
        /// </summary>
        public string NodeInstanceName
        {
            get
            {
                return m_NodeInstanceName;
            }
            set
            {
                m_NodeInstanceName = value;
            }
        }
        /// <summary>
        /// 付加情報種類コード
        /// </summary>
        public AdditionalInfoTypeCode AdditionalInfoType
        {
            get
            {
                return m_AdditionalInfoType;
            }
            set
            {
                m_AdditionalInfoType = value;
            }
        }
        /// <summary>
        /// Azureロール名
        /// </summary>
        public string AzureRoleName
        {
            get
            {
                return m_AzureRoleName;
            }
            set
            {
                m_AzureRoleName = value;
            }
        }
        /// <summary>
        /// Azureデプロイメント名
        /// </summary>
        public string AzureDeploymentID
        {
            get
            {
                return m_AzureDeploymentID;
            }
            set
            {
                m_AzureDeploymentID = value;
            }
        }
        /// <summary>
        /// Azureインスタンス名
        /// </summary>
        public string AzureInstanceName
        {
            get
            {
                return m_AzureInstanceName;
            }
            set
            {
                m_AzureInstanceName = value;
            }
        }
        /// <summary>
        /// Amazonインスタンス名
        /// </summary>
        public string AmazonInstanceID
        {
            get
            {
                return m_AmazonInstanceID;
            }
            set
            {
                m_AmazonInstanceID = value;
            }
        }

        /// <summary>
        /// イベント発生日時
        /// イベントの発生日時。監視レコードが表している事実の発生日時。
        /// ミリ秒の精度までの比較が可能
        /// </summary>
        public UTCDateTime OccurredTime
        {
            get
            {
                return m_OccurredTime;
            }
            protected set
            {
                m_OccurredTime = value;
            }
        }

        /// <summary>
        /// 監視処理の開始日時
        /// イベントの収集を開始した時刻
        /// outputtime より後の時刻であることが保証される
        /// ミリ秒の精度までの比較が可能
        /// </summary>
        public virtual UTCDateTime WatchStartTime
        {
            get
            {
                // The base class has no watch start time. Reading or setting it throws unless a
                // subclass overrides it.
                throw new NotSupportedException();
            }
            protected set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// この監視レコードのベースアイテム数
        /// サブクラスのアイテム数は含まない
        /// </summary>
        public int BaseItemCount
        {
            get
            {
                // Follows the record's own version. An unknown version string counts as 010000,
                // with 12 items.
                if (m_RecVersion == c_RecVersion010200)
                {
                    return c_BaseItemCount_010200;
                }
                else if (m_RecVersion == c_RecVersion010100)
                {
                    return c_BaseItemCount_010100;
                }
                else
                {
                    return c_BaseItemCount_010000;
                }
            }
        }

        /// <summary>
        /// 最新バージョンMONITORレコードのベースアイテム数
        /// サブクラスのアイテム数は含まない
        /// </summary>
        public static int NewestVersionBaseItemCount
        {
            get
            {
                // Matches the layout every newly constructed record uses, because
                // CurrentRecVersion is 010200.
                return c_BaseItemCount_010200;
            }
        }

        /// <summary>
        /// 集約して規定データ量を確保する
        /// </summary>
        public virtual void ShrinkData()
        {
            // 何もしない
        }

        /// <summary>
        /// 監視レコード情報を追加する
        /// </summary>
        /// <param name="inMNTBase">監視レコード</param>
        public virtual void AppendMonitor(MNTBase inMNTBase)
        {
            // Only subclasses that override this can merge records. Calling it on any other record
            // throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// プロパティをクリーンアップしたのち保存する
        /// </summary>
        public virtual void CleanupData()
        {
            // Only the OS version and the four cloud identifiers pass through CleanupString.
            // Identity, time and instance fields are left as they are.
            m_OSVersion = ConvertMethod.CleanupString(m_OSVersion);
            m_AzureRoleName = ConvertMethod.CleanupString(m_AzureRoleName);
            m_AzureDeploymentID = ConvertMethod.CleanupString(m_AzureDeploymentID);
            m_AzureInstanceName = ConvertMethod.CleanupString(m_AzureInstanceName);
            m_AmazonInstanceID = ConvertMethod.CleanupString(m_AmazonInstanceID);
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inMonitorRecType">Monitorレコード種類</param>
        /// <param name="inWatcherType">Watcher種類</param>
        /// <param name="inItemCount">アイテム数</param>
        /// <param name="inOwnerID">オーナーID。nullの場合はINIAgentENVのOwnerIDを参照</param>
        /// <param name="inOwnerCD">オーナーCD。nullの場合はINIAgentENVのOwnerCDを参照</param>
        /// <param name="inNodeID">コンピュータID。nullの場合はINIAgentENVのNodeIDを参照</param>
        /// <param name="inOccurredTime">イベント発生日時</param>
        public MNTBase(MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType, int inItemCount, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime)
            : this(false, inMonitorRecType, inWatcherType,  inItemCount, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inIgnoreNodeInstanceError">NodeInstanceID/NodeInstanceNameが空でも例外にしない</param>
        /// <param name="inMonitorRecType">Monitorレコード種類</param>
        /// <param name="inWatcherType">Watcher種類</param>
        /// <param name="inItemCount">アイテム数</param>
        /// <param name="inOwnerID">オーナーID。nullの場合はINIAgentENVのOwnerIDを参照</param>
        /// <param name="inOwnerCD">オーナーCD。nullの場合はINIAgentENVのOwnerCDを参照</param>
        /// <param name="inNodeID">コンピュータID。nullの場合はINIAgentENVのNodeIDを参照</param>
        /// <param name="inOccurredTime">イベント発生日時</param>
        public MNTBase(bool inIgnoreNodeInstanceError, MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType, int inItemCount, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime)
        {
            // The buffer size comes from the caller. Since EncodeString writes base items 0–15 for
            // the current version, inItemCount must cover those 16 items plus the subclass's own.
            m_BSTRX = new BSTRX(inItemCount);

            m_MonitorRecType = inMonitorRecType;
            // OS version, watcher version, record version, a new record ID and the host name
            // always come from the environment, not from parameters.
            m_OSVersion = INIMonitorData.INIInstance.OSVersion;
            m_WatcherType = inWatcherType;
            m_WatcherVersion = lorrevia.com.UCS.Common.Version.VersionFixString;
            m_RecVersion = CurrentRecVersion;
            m_RecID = GUID.GetGUID();
            // Left at the initial value on purpose. CommitData or SaveUCSMonitorFiles replaces it
            // when the record is written.
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_HostName = BRGEnvironments.ComputerName;

            if (inOwnerID == null)
            {
                m_OwnerID = INIAgentENV.OwnerID;
            }
            else
            {
                m_OwnerID = inOwnerID;
            }

            if (inOwnerCD == null)
            {
                m_OwnerCD = INIAgentENV.OwnerCD;
            }
            else
            {
                m_OwnerCD = inOwnerCD;
            }

            // A null node ID takes the agent's own node only when the record belongs to the
            // agent's own owner. For any other owner it becomes empty, which makes the record
            // owner-linked.
            if (inNodeID == null)
            {
                if (m_OwnerID == INIAgentENV.OwnerID)
                {
                    m_NodeID = INIAgentENV.NodeID;
                }
                else
                {
                    m_NodeID = string.Empty;
                }
            }
            else
            {
                m_NodeID = inNodeID;
            }

            // Tests for a null reference directly. A null occurred time means the event happened
            // now.
            if (object.ReferenceEquals(inOccurredTime, null))
            {
                m_OccurredTime = UTCDateTime.NowDateTime;
            }
            else
            {
                m_OccurredTime = inOccurredTime;
            }

            m_NodeInstanceID = string.Empty;
            m_NodeInstanceName = string.Empty;
            m_AdditionalInfoType = AdditionalInfoTypeCode.None;
            m_AzureRoleName = string.Empty;
            m_AzureDeploymentID = string.Empty;
            m_AzureInstanceName = string.Empty;
            m_AmazonInstanceID = string.Empty;

            // Instance fields are filled only in multi-instance mode, and only for records whose
            // owner and node both match this agent. All other records keep the empty defaults set
            // above.
            if (INIAgentENV.IsMultiInstanceNode)
            {
                // 同一コンピュータ複数インスタンス動作モードかつ自身のオーナー・ノードが一致する場合はインスタンスプロパティを参照してセットする
                if (m_OwnerID == INIAgentENV.OwnerID && m_NodeID == INIAgentENV.NodeID)
                {
                    if (INIInstanceENV.NodeInstanceID.Length == 0)
                    {
                        // When instance errors are ignored, construction returns here with the
                        // instance fields still empty. An empty NodeInstanceName below is skipped
                        // the same way.
                        if (inIgnoreNodeInstanceError)
                        {
                            return;
                        }
                        else
                        {
                            throw new UserException("NodeInstanceID is Empty!");
                        }
                    }
                    m_NodeInstanceID = INIInstanceENV.NodeInstanceID;

                    // If control reaches this check, m_NodeInstanceID is already set. An early
                    // return here leaves a record with an instance ID, an empty name and
                    // additional info type None.
                    if (INIInstanceENV.NodeInstanceName.Length == 0)
                    {
                        if (inIgnoreNodeInstanceError)
                        {
                            return;
                        }
                        else
                        {
                            throw new UserException("NodeInstanceName is Empty!");
                        }
                    }
                    m_NodeInstanceName = INIInstanceENV.NodeInstanceName;

                    // The agent node type decides which cloud identifiers the record carries.
                    // Shared Azure or Amazon nodes fill their own fields and blank the others.
                    if (INIAgentENV.AgentNodeType == AgentNodeTypeCode.AzureInstanceNodeShared)
                    {
                        m_AdditionalInfoType = AdditionalInfoTypeCode.Azure;
                        m_AzureRoleName = INIInstanceENV.AzureRoleName;
                        m_AzureDeploymentID = INIInstanceENV.AzureDeploymentID;
                        m_AzureInstanceName = INIInstanceENV.AzureInstanceName;
                        m_AmazonInstanceID = string.Empty;
                    }
                    else if (INIAgentENV.AgentNodeType == AgentNodeTypeCode.AmazonInstanceNodeShared)
                    {
                        m_AdditionalInfoType = AdditionalInfoTypeCode.Amazon;
                        m_AzureRoleName = string.Empty;
                        m_AzureDeploymentID = string.Empty;
                        m_AzureInstanceName = string.Empty;
                        m_AmazonInstanceID = INIInstanceENV.AmazonInstanceID;
                    }
                    else
                    {
                        m_AdditionalInfoType = AdditionalInfoTypeCode.None;
                        m_AzureRoleName = string.Empty;
                        m_AzureDeploymentID = string.Empty;
                        m_AzureInstanceName = string.Empty;
                        m_AmazonInstanceID = string.Empty;
                    }
                }
            }
        }


        /// <summary>
        /// 監視レコード群の作成時刻を更新してMonitorファイルに出力する
        /// </summary>
        /// <param name="inOwnerCD">オーナーコード</param>
        /// <param name="inMNTBases">監視レコード群</param>
        public static void SaveUCSMonitorFiles(string inOwnerCD, MNTBase[] inMNTBases)
        {
            // Each record gets its own current time as its creation time before it is encoded. All
            // encodings then go to a single write, so they land in one file. CommitData is not
            // called here, so its OwnerCD check does not run.
            string[] data = new string[inMNTBases.Length];
            for (int idx = 0; idx < inMNTBases.Length; idx++)
            {
                inMNTBases[idx].CreateTime = UTCDateTime.NowDateTime;
                data[idx] = inMNTBases[idx].EncodeString;
            }

            WriteMonitorFile(inOwnerCD, data);
        }

        /// <summary>
        /// 確定したこの監視レコードをMonitorファイルに出力する
        /// </summary>
        public virtual void SaveUCSMonitorFile()
        {
            // The commit comes first, so an empty OwnerCD throws before anything is encoded or
            // written, and the creation time in the output is the commit time.
            CommitData();
            string[] data = new string[1];
            data[0] = EncodeString;
            WriteMonitorFile(m_OwnerCD, data);
        }

        /// <summary>
        /// 監視レコードを確定し作成時刻をセットする
        /// </summary>
        public virtual void CommitData()
        {
            if (m_OwnerCD.Length == 0)
            {
                throw new UserException("OwnerCD is Empty!");
            }
            m_CreateTime = UTCDateTime.NowDateTime;
        }

        /// <summary>
        /// Statisticsファイルを出力する
        /// </summary>
        /// <param name="inOwnerCD">オーナーコード</param>
        /// <param name="inMNTBases">監視レコード群</param>
        public static void WriteStatisticsFile(string inOwnerCD, MNTBase[] inMNTBases)
        {
            // Each call writes a brand-new file named by a fresh GUID under the owner's statistics
            // folder, creating the folder if it is missing.
            string fileName = GUID.GetGUID() + c_FileExtension;
            string statisticsFolderPath = Path.Combine(INISystem.StatisticsFolderPath, inOwnerCD);
            if (!Directory.Exists(statisticsFolderPath))
            {
                Directory.CreateDirectory(statisticsFolderPath);
            }
            string filePath = Path.Combine(statisticsFolderPath, fileName);

            using (WaitMutex wm = new WaitMutex(GetMutexNameStatisticsFile(fileName)))
            {
                // FileMode.Create with FileShare.None writes the file from scratch and lets no
                // other handle open it while the records are written.
                using (lorrevia.com.Bridge.Common.TextWriter textWriter = new lorrevia.com.Bridge.Common.TextWriter(filePath, FileShare.None, FileMode.Create, Encoding.UTF8))
                {
                    foreach (MNTBase mntBase in inMNTBases)
                    {
                        textWriter.Write(mntBase.EncodeString);
                    }
                }
            }
        }

        /// <summary>
        /// Monitorファイルを出力する
        /// </summary>
        /// <param name="inOwnerCD">オーナーコード</param>
        /// <param name="inWriteDatas">書き込まれる全データ</param>
        public static void WriteMonitorFile(string inOwnerCD, string[] inWriteDatas)
        {
            // Passes a fixed tag, so all files written through this path differ only in their
            // second-level timestamp, and writers in the same second share one file.
            doWriteMonitorFile(inOwnerCD, inWriteDatas, "00000000000000000000000000000000");
        }

        /// <summary>
        /// Monitorファイルを出力する
        /// </summary>
        /// <param name="inOwnerCD">オーナーコード</param>
        /// <param name="inWriteDatas">書き込まれる全データ</param>
        /// <param name="inGUID">タグ付される矛盾性判定用GUID</param>
        private static void doWriteMonitorFile(string inOwnerCD, string[] inWriteDatas, string inGUID)
        {
            // The queue folder sits under the pool folder for the owner and is created on demand.
            string poolFolderPath_UCS = Path.Combine(INISystem.PoolFolderPath, inOwnerCD, UCSEnvironments.PoolQueueFolderName);
            if (!Directory.Exists(poolFolderPath_UCS))
            {
                Directory.CreateDirectory(poolFolderPath_UCS);
            }

            int retryCount = 0;
            while (true)
            {
                UTCDateTime now = UTCDateTime.NowDateTime;
                // The name is "UTC", the second-precision timestamp, an underscore, the tag and
                // the extension, the same shape IsMonitorFile accepts. All records written for one
                // owner within the same second go to the same file.
                string tempName = "UTC" + now.SaveDateTime + "_" + inGUID + c_FileExtension;

                // The mutex is named per owner and file, so writers appending to the same second's
                // file are serialised.
                using (WaitMutex wm = new WaitMutex(GetMutexNameMonitorFile(inOwnerCD, tempName)))
                {
                    // ミューテックスを通過した瞬間に一秒を跨ぐと隣接ファイル間で矛盾性が発生するので再トライする
                    if (now.SaveDateTime != UTCDateTime.NowDateTime.SaveDateTime)
                    {
                        // The loop restarts and builds a name for the new second. This does not
                        // count against the retry budget.
                        continue;
                    }

                    try
                    {
                        // FileMode.Append adds to an existing file for the same second, and
                        // FileShare.Read still lets readers open it during the write.
                        using (lorrevia.com.Bridge.Common.TextWriter textWriter = new lorrevia.com.Bridge.Common.TextWriter(Path.Combine(poolFolderPath_UCS, tempName), FileShare.Read, FileMode.Append, Encoding.UTF8))
                        {
                            foreach (string inWriteData in inWriteDatas)
                            {
                                textWriter.Write(inWriteData);
                            }
                        }

                        // Leaves the loop only after every line has been written and the writer
                        // has been disposed.
                        break;
                    }
                    catch (Exception)
                    {
                        // A failed write is retried up to SaveRetryCount times, with a sleep
                        // between attempts, so a count of 3 allows four attempts. Each retry
                        // recomputes the timestamp and may land in a later file. Once the budget
                        // is spent, the original exception is rethrown.
                        if (retryCount < INIMonitorData.INIInstance.SaveRetryCount)
                        {
                            retryCount++;
                            System.Threading.Thread.Sleep(INIMonitorData.INIInstance.SaveRetryIntervalMilliseconds);
                            continue;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 監視レコードのEncodeStringを取得する
        /// </summary>
        public string EncodeString
        {
            get
            {
                // Reading this property writes into m_BSTRX, so every read refreshes the shared
                // buffer from the current fields. The version branches mirror the parsing
                // constructor index for index.
                m_BSTRX[0] = ((int)m_MonitorRecType).ToString();
                m_BSTRX[1] = m_OSVersion;
                m_BSTRX[2] = ((int)m_WatcherType).ToString();
                m_BSTRX[3] = m_WatcherVersion;
                m_BSTRX[4] = m_RecVersion;
                m_BSTRX[5] = m_RecID;
                m_BSTRX[6] = m_CreateTime.SaveDateTimeWithMillisec;
                m_BSTRX[7] = m_HostName;
                m_BSTRX[8] = m_OwnerID;
                m_BSTRX[9] = m_OwnerCD;
                m_BSTRX[10] = m_NodeID;
                if (m_RecVersion == c_RecVersion010200)
                {
                    m_BSTRX[11] = m_NodeInstanceID;
                    m_BSTRX[12] = m_NodeInstanceName;
                    m_BSTRX[13] = ((int)m_AdditionalInfoType).ToString();
                    if (m_AdditionalInfoType == AdditionalInfoTypeCode.Azure)
                    {
                        // Packs the three Azure values as a nested list in a single item, in the
                        // order the parsing constructor unpacks them.
                        BSTRX bSTRX = new BSTRX(3);
                        bSTRX[0] = m_AzureRoleName;
                        bSTRX[1] = m_AzureDeploymentID;
                        bSTRX[2] = m_AzureInstanceName;
                        m_BSTRX[14] = bSTRX.Plain;
                    }
                    else if (m_AdditionalInfoType == AdditionalInfoTypeCode.Amazon)
                    {
                        BSTRX bSTRX = new BSTRX(1);
                        bSTRX[0] = m_AmazonInstanceID;
                        m_BSTRX[14] = bSTRX.Plain;
                    }
                    else
                    {
                        // With no cloud info, item 14 is written as an empty string, and the
                        // parser never reads it in that case.
                        m_BSTRX[14] = string.Empty;
                    }
                    m_BSTRX[15] = m_OccurredTime.SaveDateTimeWithMillisec;
                }
                else if (m_RecVersion == c_RecVersion010100)
                {
                    m_BSTRX[11] = m_NodeInstanceID;
                    m_BSTRX[12] = m_NodeInstanceName;
                    m_BSTRX[13] = m_OccurredTime.SaveDateTimeWithMillisec;
                }
                else
                {
                    m_BSTRX[11] = m_OccurredTime.SaveDateTimeWithMillisec;
                }

                // The base items are filled first, then the subclass writes its own items, and
                // then the whole buffer is encoded.
                this.SetItem();

                return m_BSTRX.Base64Extension;
            }
        }

        /// <summary>
        /// 監視対象系情報(※)を設定する
        /// 主に監視レコードをサーバ集約する際の公開イベントメッセージの置換に利用する
        /// </summary>
        /// <returns>監視対象系情報</returns>
        public abstract AlterString[] GetAlterStrings();

        /// <summary>
        /// 二重データ送信防止用メッセージコードA
        /// </summary>
        public abstract string MessageCD_A
        {
            get;
        }

        /// <summary>
        /// 二重データ送信防止用メッセージコードB
        /// </summary>
        public abstract string MessageCD_B
        {
            get;
        }

        /// <summary>
        /// 二重データ送信防止用メッセージコードC
        /// </summary>
        public abstract string MessageCD_C
        {
            get;
        }

        /// <summary>
        /// 二重データ送信防止用メッセージコードD
        /// </summary>
        public abstract string MessageCD_D
        {
            get;
        }

        /// <summary>
        /// 公開イベントメッセージの置換文字列を取得する
        /// </summary>
        /// <param name="inMessageConstant">公開イベントメッセージ定義</param>
        /// <param name="inNodeCD">コンピュータコード</param>
        /// <param name="inStatus">ステータス(new/cancel)</param>
        /// <returns>置換された公開イベントメッセージ定義</returns>
        public virtual MessageConstantObject ReplaceMessage(MessageConstantObject inMessageConstant, string inNodeCD, string inStatus)
        {

            // Common placeholders are built first. The subclass's alter strings then override any
            // key they share and add new keys, and for duplicate keys within the alter strings the
            // last one wins.
            Dictionary<string, string> ht = doGetReplaceDictionary(inMessageConstant, inNodeCD, inStatus);

            //custom
            foreach (AlterString alterString in GetAlterStrings())
            {
                if (ht.ContainsKey(alterString.Key))
                {
                    ht[alterString.Key] = alterString.Value;
                }
                else
                {
                    ht.Add(alterString.Key, alterString.Value);
                }
            }

            // Placeholders are replaced in the subject and in the body with the same dictionary.
            string subject = ConvertMethod.StringReplace(inMessageConstant.Subject, ht, true);
            string body = ConvertMethod.StringReplace(inMessageConstant.Body, ht, true);

            // Returns a new message object with the original message code; the input definition is
            // not modified.
            return new MessageConstantObject(inMessageConstant.MessageCD, subject, body);

        }

        /// <summary>
        /// 置換辞書情報を取得（内部用）
        /// </summary>
        /// <param name="inMessageConstant">公開イベントメッセージ定義</param>
        /// <param name="inNodeCD">コンピュータコード</param>
        /// <param name="inStatus">ステータス(new/cancel)</param>
        /// <returns>置換辞書情報</returns>
        private Dictionary<string, string> doGetReplaceDictionary(MessageConstantObject inMessageConstant, string inNodeCD, string inStatus)
        {

            // Keys include the surrounding percent signs, so templates refer to placeholders such
            // as %OwnerCD%.
            Dictionary<string, string> ht = new Dictionary<string, string>()
            {
                { "%OwnerCD%", OwnerCD }
            };

            string nodeCD;
            // For instance-linked records, the instance name is appended to the node code. For
            // example, node code "web01" and instance "i2" give "web01:i2", while an empty
            // instance name leaves "web01".
            if (NodeInstanceName.Length == 0)
            {
                nodeCD = inNodeCD;
            }
            else
            {
                nodeCD = inNodeCD + ":" + NodeInstanceName;
            }
            ht.Add("%NodeCD%", nodeCD);
            // GenerateTime and OccurredTime both receive the occurred time in local display form,
            // not the creation time.
            ht.Add("%GenerateTime%", OccurredTime.ToDisplayLocalDateTime());
            ht.Add("%OccurredTime%", OccurredTime.ToDisplayLocalDateTime());
            ht.Add("%HostName%", HostName);
            ht.Add("%MessageCD%", inMessageConstant.MessageCD);
            // The status string is passed through unchanged from the caller.
            ht.Add("%Status%", inStatus);

            return ht;
        }
    }
}
