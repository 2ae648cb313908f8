/*
 * A debug screen of immediate-mode GUI buttons that check native iOS support, toggle the status
 * bar's visibility and style through PELTARONative, and log the window safe area.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PELTARO.Sample
{
    public class Sample_iOSStatusBar : MonoBehaviour
    {
        /// <summary>
        /// Starts false, so the first toggle press passes true to the native call.
        /// </summary>
        private bool m_hide = false;
        private int m_style = 0;
        void Start()
        {

        }

        /// <summary>
        /// Button returns true only for the click event, so each action runs once per press.
        /// </summary>
        void OnGUI()
        {
            GUILayout.Space(100);
            if (GUILayout.Button("NativeIOS is supported", GUILayout.Width(200), GUILayout.Height(75)))
            {
                Debug.Log("NativeIos Supported:" + PELTARONative.NativeSupportedIOS.ToString());
            }
            if (GUILayout.Button("Statusbar Enable", GUILayout.Width(200), GUILayout.Height(75)))
            {
                m_hide = !m_hide;
                PELTARONative.IOS_SetStatusBarHidden(m_hide);
            }
            if (GUILayout.Button("Statusbar Style", GUILayout.Width(200), GUILayout.Height(75)))
            {
                // The counter cycles 0, 1, 0, …; 0 selects Default and 1 selects LightContent.
                m_style++;
                m_style = m_style % 2;
                PELTARONative.IOS_SetStatusBarStyle(m_style == 0 ? PELTARO_IOS_UIStatusBarStyle.Default : PELTARO_IOS_UIStatusBarStyle.LightContent);
            }
            if (GUILayout.Button("Get Window SafeArea", GUILayout.Width(200), GUILayout.Height(75)))
            {
                var rect = PELTARONative.IOS_GetWindowSafeArea();
                // The safe-area result is JSON-encoded so its fields show in one log line.
                Debug.Log("WindowSafeArea: " + JsonHelper.jsonEncode(rect));
            }
        }
    }
}
