/*
 * Holds a log prefix and a debug flag and offers Init, OnAdStart and OnAdFinish, whose empty
 * bodies give each call no effect.
 */
using UnityEngine;
namespace PELTARO {

    public static class AdManagerDebugTool {

        static string LogPrefix = "PELTARO.AdManager :";

        static bool s_Debug = false;

        public static void Init()
        {
        }

        public static void OnAdFinish(string adtype)
        {
        }

        public static void OnAdStart(string adtype)
        {
        }
    }
}
