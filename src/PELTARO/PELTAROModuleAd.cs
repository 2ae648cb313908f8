/*
 * Static identification constants for the ad module: its name, Git paths, project ids and version
 * string.
 */
using System;

namespace PELTARO
{
    public class PELTAROModuleAd
    {
        public static readonly string ModuleName = "Ad";
        public static readonly string GitPath = "PELTARO_AdManager";
        public static readonly string GitPathSDK = "PELTARO_AdManagerSDKs";
        public static readonly int ProjectId = 34;
        public static readonly int ProjectIdSDK = 30;
        public static readonly string Version = "0.17.3";
    }

}
