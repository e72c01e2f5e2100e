using System;

namespace Norvetor.Common.Device.UpdateInformation
{
    /// <summary>
    /// ボーレートを指定するためのカスタム属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BaudRateAttribute : Attribute
    {
        /// <summary>
        /// ボーレート情報 取得はpublic、設定はprivate
        /// </summary>
        public string BaudRate { get; private set; }

        /// <summary>
        /// BaudRateAttributeクラスのコンストラクタ
        /// </summary>
        /// <param name="rate">デバイス側に送信する際に付与する形で用いるボーレート情報</param>
        public BaudRateAttribute(string rate)
        {
            // Kept as a string because it is appended to what is sent to the device rather than
            // used as a number.
            BaudRate = rate;
        }
    }
}
