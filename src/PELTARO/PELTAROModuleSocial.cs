/*
 * Holds fixed identifiers for the Social module: its name, repository path names for the manager
 * and its SDKs, numeric project ids and a version string.
 */
using System;

namespace PELTARO
{
    class PELTAROModuleSocial
    {
        public static readonly string ModuleName = "Social";
        public static readonly string GitPath = "PELTARO_SocialManager";
        public static readonly string GitPathSDK = "PELTARO_SocialManagerSDKs";

        public static readonly int ProjectId = 41;
        public static readonly int ProjectIdSDK = 42;

        public static readonly string Version = "0.17.3";
    }
}
