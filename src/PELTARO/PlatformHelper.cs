/*
 * Groups iOS helpers that are all marked Obsolete with the error flag set, so any use fails to
 * compile and the message names a replacement. Only IsiPhoneX has logic, checking the Unity device
 * model string. The other members either return false or do nothing.
 */
using UnityEngine;

namespace PELTARO
{
    public static class PlatformHelper
    {
        public static class iOS
        {
#pragma warning disable CS0618
            /// <summary>
            /// Passing true makes every call site a compile error rather than a warning.
            /// </summary>
            [System.Obsolete("no longer support this method, copy this implement if needed", true)]
            public static bool IsiPhoneX()
            {
                // Contains matches either identifier anywhere in the model string; every other
                // model yields false.
                if(SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6"))
                {
                    return true;
                }
                return false;
            }
            
            [System.Obsolete("use PELTARONative.IOS_GetWindowSafeArea instead", true)]
            public static bool WindowHasSafeArea()
            {
                // Returns false on every device.
                return false;
            }

            [System.Obsolete("use PELTARONative.IOS_SetStatusBarHidden instead", true)]
            public static void SetStatusBarHidden(bool hide)
            {
                
            }
            /// <summary>
            /// The enum is obsolete too, so callers cannot name the parameter type of
            /// SetStatusBarStyle either.
            /// </summary>
            [System.Obsolete("use PELTARO_IOS_UIStatusBarStyle", true)]
            public enum iOSStatusBarStyle
            {
                Default,
                LightContent
            }
            [System.Obsolete("use PELTARONative.IOS_GetWindowSafeArea instead", true)]
            public static void SetStatusBarStyle(iOSStatusBarStyle style = iOSStatusBarStyle.Default)
            {
                
            }
#pragma warning restore CS0618
        }
    }
}
