/*
 * Holds fixed identifiers for the SMS module: its name, repository paths, project ids and version
 * string.
 */
namespace PELTARO
{

	internal class PELTAROModuleSMS
	{

		public static readonly string ModuleName = "SMS";
		public static readonly string GitPath = "PELTARO_SMSManager";

        public static readonly string GitPathSDK = "PELTARO_SMSManagerSDKs";
		public static readonly int ProjectId = 73;
        
		public static readonly int ProjectIdSDK = 74;
		public static readonly string Version = "0.17.2";

	}
}
