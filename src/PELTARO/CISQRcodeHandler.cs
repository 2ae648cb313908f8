/*
 * Passes QR-code launch strings from the native side to C# subscribers and builds launch strings
 * for sharing. Init reads the runtime config flag "QRcodeEnable" (default 1) and, only when it
 * equals 1, marks the handler ready, loads the Java class and calls its static InitQRLaunch.
 * UrlHandler is the native callback: it logs every string but forwards it to onReceiveQRcodeString
 * only after an enabled Init. MakeQRLaunchString builds a string by putting the launchURL of the
 * QR launch SDK info from SupplementaryManager in front of the input.
 */
using System;

using UnityEngine;

#pragma warning disable 219, 414

namespace PELTARO
{
    [PELTAROCommonConfig(CONFIG_QRCODEENABLE, 1, CONFIG_CATEGORY, CommonConfigType.RuntimeConfig)]
    [CISiOSSDK("QRcodeHandlerAppController")]
    public class CISQRcodeHandler : SingletonMonoBehaviourClass<CISQRcodeHandler>, ICISNativeSDK
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does nothing and
        /// does not throw.
        /// </summary>
        public event Action<string> onReceiveQRcodeString = (a) => { };
        private bool m_inited = false;
        private AndroidJavaClass
            m_classQRLaunchActivity;

        public void Init()
        {
            if (PELTAROCommonConfigDatabaseRuntime.GetInt(CONFIG_CATEGORY, CONFIG_QRCODEENABLE,1)==1)
            {
                m_inited = true;
                m_classQRLaunchActivity = new AndroidJavaClass("com.peltaro.supplementry.QRLaunchActivity");
                if (m_classQRLaunchActivity == null)
                {
                    SupplementaryManager.Log("[CISQRcode] init qrcode handler error:com.peltaro.supplementry.QRLaunchActivity is null");
                    return;
                }
                m_classQRLaunchActivity.CallStatic("InitQRLaunch");
                SupplementaryManager.Log("[CISQRcode] init qrcode handler");
            }
        }

        public string GetQRcodeUrl()
        {
            // The as cast gives null if the registered info is not a QRLaunchSupplementarySDKInfo,
            // and then reading launchURL throws.
            return (SingletonMonoBehaviourClass<SupplementaryManager>.instance.GetSDKInfo(SupplementarySDKEnum.QRLaunchSupplementarySDKInfo) as QRLaunchSupplementarySDKInfo).launchURL;
        }

        public string MakeQRLaunchString(string inputstring)
        {
            return GetQRcodeUrl() + inputstring;
        }


        [PELTARONativeCallback]
        [Beebyte.Obfuscator.SkipRename]
        private void UrlHandler(string inputString)
        {
            SupplementaryManager.Log("[CISQRcode]" + inputString);
            // Strings that arrive before Init, or while the config flag is off, are logged and
            // then dropped.
            if (!m_inited)
            {
                return;
            }
            if (onReceiveQRcodeString != null)
                onReceiveQRcodeString(inputString);
        }


        private const string CONFIG_CATEGORY = "PELTARO Extension";
        private const string CONFIG_QRCODEENABLE = "QRcodeEnable";
    }
}
