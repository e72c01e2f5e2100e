/*
 * Attribute for fields that holds the folder address where firmware information and binaries are
 * kept. The address is fixed by the constructor and can only be read afterward.
 */
using System;

namespace Norvetor.Common.Device.UpdateInformation
{
    /// <summary>
    /// 情報ファイルの置き場アドレスを設定するカスタム属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class UpdatePrefixAttribute : Attribute
    {
        /// <summary>
        /// ファームウェア情報とバイナリがあるフォルダーのアドレス。
        /// </summary>
        public string Prefix { get; private set; }

        /// <summary>
        /// UpdatePrefixAttributeクラスのコンストラクタ
        /// </summary>
        /// <param name="prefix">情報ファイル等置き場のアドレス</param>
        public UpdatePrefixAttribute(string prefix)
        {
            Prefix = prefix;
        }
    }
}
