/*
 * Writes log lines on behalf of a manager type given as the generic argument, so that
 * PELTAROFrameworkLogHub can switch editor console output on or off for each manager type. Every
 * overload replaces null info with "Null". It prints a bold colored line to the Unity console only
 * when that switch is on, and always forwards an uncolored "[prefix]message" copy to the native
 * log.
 */
using UnityEngine;

namespace PELTARO
{
    public class BaseManagerLogger<TManager>
    {
        public static void Log(object info, int level = 3)
        {
            info = info == null ? "Null" : info;
            if (PELTARO.Log.PELTAROFrameworkLogHub.IsEditorLogEnable<TManager>())
            {
                // The level follows "@" in the fully transparent color #00000000, so it stays in
                // the text but cannot be seen in the console. For example, Log("ready") with
                // TManager PELTARO.FooManager shows "[PELTARO.FooManager] ready".
                LogImpl(string.Format("<color=#2D6D45><b>[{0}] {1}</b></color><color=#00000000>@{2}</color>", typeof(TManager).ToString(), info.ToString(), level));
            }
            PELTARO.Log.PELTAROFrameworkLogHub.LogToNative<TManager>(string.Format("[{0}]{1}", typeof(TManager).ToString(), info.ToString()));
        }

        public static void Log(object info, string prefix, int level = 3)
        {
            info = info == null ? "Null" : info;
            if (PELTARO.Log.PELTAROFrameworkLogHub.IsEditorLogEnable<TManager>())
            {
                LogImpl(string.Format("<color=#2D6D45><b>[{0}] {1}</b></color><color=#00000000>@{2}</color>", prefix, info.ToString(), level));
            }
            PELTARO.Log.PELTAROFrameworkLogHub.LogToNative<TManager>(string.Format("[{0}]{1}", prefix, info.ToString()));
        }

        public static void Log(object info, string prefix, Color color, int level = 3)
        {
            info = info == null ? "Null" : info;
            if (PELTARO.Log.PELTAROFrameworkLogHub.IsEditorLogEnable<TManager>())
            {
                // ToHtmlStringRGBA yields eight hex digits, so Color.red becomes "#FF0000FF".
                LogImpl(string.Format("<color={2}><b>[{0}] {1}</b></color><color=#00000000>@{3}</color>", prefix, info.ToString(), "#" + ColorUtility.ToHtmlStringRGBA(color), level));
            }
            PELTARO.Log.PELTAROFrameworkLogHub.LogToNative<TManager>(string.Format("[{0}]{1}", prefix, info.ToString()));
        }

        static void LogImpl(string content)
        {
            Debug.Log(content);
        }
    }
}
