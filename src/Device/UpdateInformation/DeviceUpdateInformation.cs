/*
 * Builds the firmware update addresses from a base prefix given at construction. Each of the four
 * internal properties joins that prefix to a file name from application settings, giving the
 * changelog, firmware zip, version file and MD5 file addresses. The prefix is joined as it is,
 * with no separator added. A prefix of "x/" and a file name of "v.txt" give "x/v.txt", so the
 * prefix must end with any needed separator.
 */
namespace Norvetor.Common.Device.UpdateInformation
{
    /// <summary>
    /// 現在アップロードされているデバイスの情報クラス
    /// ファームウェアアップデートに必要な情報を取り扱うクラス
    /// </summary>
    public class DeviceUpdateInformation
    {
        /// <summary>
        /// アップデートURLの基準Url
        /// </summary>
        protected string Base { private get; set; }

        /// <summary>
        /// DeviceUpdateInformationクラスのコンストラクタ
        /// </summary>
        /// <param name="updatePrefix">情報ファイル等置き場のアドレス</param>
        public DeviceUpdateInformation(string updatePrefix)
        {
            Base = updatePrefix;
        }

        /// <summary>
        /// ファームウェア更新Historyテキストファイルアドレス
        /// </summary>
        internal string FirmwareChangelogStandard
        {
            get
            {
                // The settings are read on each get, so a changed setting shows up on the next
                // access without building a new object.
                return Base + Properties.Settings.Default.FirmChangelogFileName;
            }
        }

        /// <summary>
        /// 最新版のファームウェアのbinファイルアドレス
        /// </summary>
        internal string FirmwareDownloadStandard
        {
            get
            {
                return Base + Properties.Settings.Default.BinZipFileName;
            }
        }

        /// <summary>
        /// 最新版のファームウェアのバージョン情報が記載されているtextファイルのアドレス
        /// </summary>
        internal string FirmwareVersionStandard
        {
            get
            {
                return Base + Properties.Settings.Default.VersionFileName;
            }
        }

        /// <summary>
        /// 最新版のファームウェアのMD5チェックサム情報が記載されているtextファイルのアドレス
        /// </summary>
        internal string FirmwareVersionStandardMD5
        {
            get
            {
                return Base + Properties.Settings.Default.VersionMD5FileName;
            }
        }
    }
}
