/*
 * Wraps Apple sign-in commands as messages sent through the APIDispatcher singleton, and declares
 * empty virtual handlers for the replies. Each Send_ method builds an APIMessage from the given
 * protocol name and a command name, attaches any arguments as properties, and returns the long
 * from the dispatcher's send. A subclass overrides the Receive_ methods, which APIMethod
 * attributes tag with reply names.
 */
using PELTARO.API;
using Newtonsoft.Json;

namespace PELTARO
{
    public class PELTAROAppleAuthProtocol<T> : SingletonClass<T> where T : new()
    {
		public const string PROTOCOL = "com.peltaro.apple.auth"; //負責傳遞Logined UserInfo
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_StartAppleSignin(string _protocol)
		{
			
			APIMessage __sendmsg = APIMessage.Create(_protocol, "StartAppleSignin");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_GetCredentialState(string _protocol
			, string userid
			)
		{
			
			APIMessage __sendmsg = APIMessage.Create(_protocol, "GetCredentialState");
			// The command carries the user id under the "userid" property key.
			__sendmsg.property("userid", userid);
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_Logout(string _protocol)
		{
			
			APIMessage __sendmsg = APIMessage.Create(_protocol, "Logout");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}



		/// <summary>
		/// This is empty here, so only a subclass override acts on the sign-in outcome.
		/// </summary>
		[APIMethod("OnSigninResult")]
		public virtual void Receive_OnSigninResult(bool success, string userid, string token, int code, string email)
		{
		}

		/// <summary>
		/// The valid flag is the only value this reply handler takes.
		/// </summary>
		[APIMethod("GetCredentialStateResult")]
		public virtual void Receive_GetCredentialStateResult(bool valid)
		{
		}
	}
}
