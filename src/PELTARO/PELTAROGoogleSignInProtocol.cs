/*
 * Wraps the Google sign-in start and sign-out commands as APIMessages sent through the
 * APIDispatcher singleton, returning the dispatcher's long result. It also declares an empty
 * virtual sign-in reply handler.
 */
using PELTARO.API;
using Newtonsoft.Json;

namespace PELTARO
{
    public class PELTAROGoogleSignInProtocol<T> : SingletonClass<T> where T : new()
    {
        public const string PROTOCOL = "com.peltaro.google";
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_StartGoogleSingin(string _protocol)
		{
			
			// The command name string is used exactly as written, "StartGoogleSingin".
			APIMessage __sendmsg = APIMessage.Create(_protocol, "StartGoogleSingin");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_GoogleSignOut(string _protocol)
		{
			
			APIMessage __sendmsg = APIMessage.Create(_protocol, "GoogleSignOut");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}



		/// <summary>
		/// PELTAROGoogleSignIn overrides this handler with the same parameter order: success, id,
		/// token, mail.
		/// </summary>
		[APIMethod("OnSigninResult")]
		public virtual void Receive_OnSigninResult(bool success, string id, string token, string mail)
		{
		}
	}
}
