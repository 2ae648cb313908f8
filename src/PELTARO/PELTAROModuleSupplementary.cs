/*
 * Holds fixed identity values for the Supplementary module: its name, its repository paths and
 * project ids for the module and its SDKs, and its version.
 */
namespace PELTARO
{
    
    internal class PELTAROModuleSupplementary
    {
        public static readonly string ModuleName = "Supplementary";
        public static readonly string GitPath = "PELTARO_SupplementaryManager";
        public static readonly string GitPathSDK = "PELTARO_SupplementaryManagerSDKs";
        public static readonly int ProjectId = 83;
        public static readonly int ProjectIdSDK = 84;

        public static readonly string Version = "0.17.5";
    }
}
