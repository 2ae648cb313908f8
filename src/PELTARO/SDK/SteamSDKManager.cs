/*
 * A scene singleton that holds Steam-related state: ticket byte buffers with their valid lengths,
 * a language-name table, and two purchase callbacks. ConvertTicketToHex renders a buffer as
 * lowercase hex trimmed to its stored length. GetInitialTicketHex applies it to the initial ticket
 * pair. ConvertSteamLanguageToISO_639_1 maps language names to ISO 639-1 codes using a table built
 * on first use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PELTARO.SDK
{
    public class SteamSDKManager : SingletonMonoBehaviourClass<SteamSDKManager>
    {
        private bool _isInitIAP = false;

        public void InitIAP()
        {
        }

        bool _isInit;
        /// <summary>
        /// Each ticket buffer is paired with the uint after it, which is the count of valid bytes
        /// in that buffer. ConvertTicketToHex needs both.
        /// </summary>
        byte[] _initialPTicket;
        uint _initialPcbTicket;
        byte[] _pTicket;
        uint _pcbTicket;
        uint _hAuthTicket;
        public bool Init(string appId)
        {
            return false;
        }

        public string GetPlayerName()
        {
            return "";
        }

        public ulong GetSteamUserId()
        {
            return 0;
        }

        public uint GetAppId()
        {
            return 0;
        }

        System.Action<string> onGetAuthSessionTicket;
        /// <summary>
        /// Returns "" for a null or empty buffer or a zero length. Otherwise it writes two
        /// lowercase hex digits per byte: bytes 0A FF 00 with length 2 give "0aff".
        /// </summary>
        string ConvertTicketToHex(byte[] data, uint actualLength)
        {
            if (data == null || data.Length == 0 || actualLength == 0)
            {
                return "";
            }

            // Array.Resize replaces only the local reference, so the stored field keeps its full
            // length. A length above the buffer size pads with zero bytes, each adding "00".
            System.Array.Resize(ref data, (int)actualLength);
            var stringBuilder = new System.Text.StringBuilder();
            foreach (byte b in data)
            {
                stringBuilder.AppendFormat("{0:x2}", b);
            }

            return stringBuilder.ToString();
        }

        public string GetInitialTicketHex()
        {
            return ConvertTicketToHex(_initialPTicket, _initialPcbTicket);
        }

        void GetAuthSessionTicket(System.Action<string> getAuthSessionTicketCallback)
        {
        }

        /// <summary>
        /// Yields once per frame without end. It runs until it is stopped or its MonoBehaviour is
        /// destroyed.
        /// </summary>
        System.Collections.IEnumerator RunEventCallbacks()
        {
            while (true)
            {
                yield return null;
            }
        }


        void OnDestroy()
        {
        }

        Dictionary<string, string> _languageDic_ISO_639_1;

        /// <summary>
        /// Returns "" for null or empty input. Known names map to codes ("schinese" gives "zh-CN",
        /// and both "korean" and "koreana" give "ko"). An unknown name comes back unchanged.
        /// </summary>
        string ConvertSteamLanguageToISO_639_1(string language)
        {
            if (string.IsNullOrEmpty(language))
            {
                return "";
            }

            var returnValue = language;
            // The table is built once, on the first non-empty call, and reused afterwards.
            _languageDic_ISO_639_1 = _languageDic_ISO_639_1 == null ? new Dictionary<string, string>()
             {
                 {"arabic", "ar"},           // 阿拉伯语
                 {"bulgarian", "bg"},        // 保加利亚语
                 {"czech", "cs"},            // 捷克语
                 {"danish", "da"},           // 丹麦语
                 {"dutch", "nl"},            // 荷兰语
                 {"english", "en"},          // 英语
                 {"finnish", "fi"},          // 芬兰语
                 {"french", "fr"},           // 法语
                 {"german", "de"},           // 德语
                 {"greek", "el"},            // 希腊语
                 {"hungarian", "hu"},       // 匈牙利语
                 {"italian", "it"},          // 意大利语
                 {"japanese", "ja"},        // 日语
                 {"korean", "ko"},           // 韩语
                 {"koreana", "ko"},          // 韩语
                 {"norwegian", "no"},        // 挪威语
                 {"polish", "pl"},           // 波兰语
                 {"portuguese", "pt"},       // 葡萄牙语
                 {"brazilian", "pt-BR"},     // 巴西葡萄牙语
                 {"romanian", "ro"},         // 罗马尼亚语
                 {"russian", "ru"},          // 俄语
                 {"spanish", "es"},          // 西班牙语
                 {"swedish", "sv"},          // 瑞典语
                 {"schinese", "zh-CN"},     // 简体中文
                 {"tchinese", "zh-TW"},     // 繁体中文
                 {"thai", "th"},            // 泰语
                 {"turkish", "tr"},          // 土耳其语
                 {"ukrainian", "uk"}        // 乌克兰语
             } : _languageDic_ISO_639_1;

            // Keys are matched case-sensitively, so "English" is not found and is returned as is.
            if (_languageDic_ISO_639_1.ContainsKey(language))
            {
                returnValue = _languageDic_ISO_639_1[language];
            }

            return returnValue;
        }

        /// <summary>
        /// 通过游戏API获取语言，注意：不一定是客户端本地语言
        /// </summary>
        /// <returns></returns>
        public string GetCurrentGameLanguage()
        {
            return "";
        }

        /// <summary>
        /// 通过游戏API获取语言，注意：不一定是客户端本地语言 转化为ISO_639_1标准
        /// </summary>
        /// <returns></returns>
        public string GetCurrentGameLanguageToISO_639_1()
        {
            // Passes the game language through the ISO 639-1 mapping, so an empty language yields
            // "".
            return ConvertSteamLanguageToISO_639_1(GetCurrentGameLanguage());
        }

        public System.Action<ulong> OnSteamPurChaseOK = null;
        public System.Action<string> OnSteamPurChaseFail = null;
    }
}
