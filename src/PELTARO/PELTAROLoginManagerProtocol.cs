/*
 * Defines the login manager's message protocol over the APIDispatcher singleton. SDK init, login
 * request, logout and session-clear commands go through send and return a long. Queries for the
 * SDK id and the login user data go through call and return an APIMessage. The matching Parse_
 * method then unpacks that message into a ref argument. The reply handlers for SDK init and login
 * results are empty virtuals for a subclass to override.
 */
using PELTARO.API;
using Newtonsoft.Json;
using System.Collections;


namespace PELTARO
{
    public class PELTAROLoginManagerProtocol<T> : SingletonClass<T> where T : new()
    {
		public const string PROTOCOL = "com.peltaro.login";  //負責傳遞Logined UserInfo
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_SDKInit(string _protocol               
			, System.Collections.Hashtable data     /** < 初始化資料>*/

		)
		{
			APIMessage __sendmsg = APIMessage.Create(_protocol, "SDKInit");
			// The Hashtable goes under the "data" key, with its type given explicitly as the
			// generic argument.
			__sendmsg.property<System.Collections.Hashtable>("data", data);
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_LoginRequest(string _protocol		
			, System.Collections.Hashtable extra     /** < 請求登入額外參數>*/
)
		{
			APIMessage __sendmsg = APIMessage.Create(_protocol, "LoginRequest");
			// Extra login parameters travel as one Hashtable under the "extra" key.
			__sendmsg.property<System.Collections.Hashtable>("extra", extra);
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_Logout(string _protocol					
)
		{
			APIMessage __sendmsg = APIMessage.Create(_protocol, "Logout");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}




		[APIMethod("SDKInitResult")]
		public virtual void Receive_SDKInitResult(string sdkId, bool success, System.Collections.Hashtable extra		)
		{
		}

		/// <summary>
		/// The login outcome arrives as APIResult of PELTAROLoginUserData, the same type
		/// Parse_GetLoginUserData reads.
		/// </summary>
		[APIMethod("LoginRequestResult")]
		public virtual void Receive_LoginRequestResult(APIResult<PELTAROLoginUserData> data)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static long Send_ClearSession(string _protocol)
		{
			APIMessage __sendmsg = APIMessage.Create(_protocol, "ClearSession");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__sendmsg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static APIMessage Send_GetSDKId(string _protocol
				                    , ProtocolCategory category
				)
		{
			APIMessage __sendmsg = APIMessage.Create(_protocol, "GetSDKId");
			__sendmsg.property("category", category);
			// This uses call rather than send, so the caller gets back the reply message for
			// Parse_GetSDKId instead of a long.
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__sendmsg);
		}
		/// <summary>
		/// When the message is null this returns false and leaves id unchanged. Otherwise it
		/// overwrites id from the "id" property and returns true.
		/// </summary>
		public static bool Parse_GetSDKId(APIMessage __retmsg
			, ref string id
		)
		{
            if (__retmsg == null)
            {
                return false;
            }
			// The caller's current id is passed in alongside the key.
			id = __retmsg.getProperty<string>("id",id);

			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static APIMessage Send_GetLoginUserData(string _protocol
							)
		{
			
			APIMessage __sendmsg = APIMessage.Create(_protocol, "GetLoginUserData");
			return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__sendmsg);
		}
		public static bool Parse_GetLoginUserData(APIMessage __retmsg
			, ref APIResult<PELTAROLoginUserData> data
		)
		{
            if (__retmsg == null)
            {
                return false;
            }
			// As with the SDK id, the existing data value is passed in with the "data" key.
			data = __retmsg.getProperty<APIResult<PELTAROLoginUserData>>("data",data);
			return true;
		}
	}
}
