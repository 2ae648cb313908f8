/*
 * Exposes TradPlus ad operations as PELTARO API messages addressed to a caller-supplied protocol
 * string. Every Send_ method follows the same three steps: create the message with a fixed method
 * name, attach one named property, and dispatch it through APIDispatcher.instance. For GetSDKId
 * and IsVideoAdReady, call returns the reply that the paired Parse_ method must read. The other
 * requests use send and only get a long back. The tagged Receive_ methods are empty virtual hooks
 * for the singleton's T.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// TradPlus
	/// </summary>
	public class PELTAROTradPlusProtocol<T> : SingletonClass<T> where T :new()
	{
		/// <summary>
		/// Supplying this as _protocol sends to the TradPlus receiver, while PROTOCOL_AD routes the
		/// same request to the ad manager.
		/// </summary>
		public const string PROTOCOL = "com.peltaro.tradplus";
		/// <summary>
		/// Must match PELTAROAdManagerProtocol.PROTOCOL.
		/// </summary>
		public const string PROTOCOL_AD = "com.peltaro.admanager";
		/// <summary>
		/// 게임에서 사용할 SDK를 초기화합니다.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static long Send_SDKInit( string _protocol, Hashtable data)
		{
			PELTARO.API.APIMessage msg = PELTARO.API.APIMessage.Create( _protocol, "SDKInit" );
			msg.property( "data", data);
			return APIDispatcher.instance.send(msg);
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static long Send_LoadVideoAd( string _protocol, string placement)
		{
			PELTARO.API.APIMessage msg = PELTARO.API.APIMessage.Create( _protocol, "LoadVideoAd" );
			msg.property( "placement", placement);
			return APIDispatcher.instance.send(msg);
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static long Send_ShowVideoAd( string _protocol, string placement)
		{
			PELTARO.API.APIMessage msg = PELTARO.API.APIMessage.Create( _protocol, "ShowVideoAd" );
			msg.property( "placement", placement);
			// ShowVideoAd and LoadVideoAd differ only in the method name; both store the placement
			// under the same "placement" key.
			return APIDispatcher.instance.send(msg);
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static long Send_InitPlacements( string _protocol, string[] videoPlacements)
		{
			PELTARO.API.APIMessage msg = PELTARO.API.APIMessage.Create( _protocol, "InitPlacements" );
			msg.property( "videoPlacements", videoPlacements);
			return APIDispatcher.instance.send(msg);
		}
		
		/// <summary>
		/// sdk id와 이름을 가져옵니다.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static APIMessage Send_GetSDKId( string _protocol, ProtocolCategory category)
		{
			PELTARO.API.APIMessage msg = PELTARO.API.APIMessage.Create( _protocol, "GetSDKId" );
			msg.property( "category", category);
			// Send the request first and pass the returned APIMessage straight to Parse_GetSDKId,
			// since that parser is what turns the reply into an id.
			return APIDispatcher.instance.call(msg);
		}
		
		/// <returns>false=실패, true=성공</returns>
		public static bool Parse_GetSDKId( APIMessage __retmsg, ref string id)
		{
			// A null reply returns false before id is touched, so the caller keeps whatever it
			// held.
			if( __retmsg == null) return false;
			id = __retmsg.getProperty( "id", id);
			return true;
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static APIMessage Send_IsVideoAdReady( string _protocol, string placement)
		{
			PELTARO.API.APIMessage msg = PELTARO.API.APIMessage.Create( _protocol, "IsVideoAdReady" );
			msg.property( "placement", placement);
			return APIDispatcher.instance.call(msg);
		}
		
		/// <returns>false=실패, true=성공</returns>
		public static bool Parse_IsVideoAdReady( APIMessage __retmsg, ref bool ready)
		{
			if( __retmsg == null) return false;
			ready = __retmsg.getProperty( "ready", ready);
			return true;
		}
		
		
		/// <summary>
		/// SDKInit 결과
		/// </summary>
		[APIMethod("SDKInitResult")]
		public virtual void Receive_SDKInitResult( string sdkId, bool success, Hashtable extra)
		{}
		
		[APIMethod("OnVideoAdFinish")]
		public virtual void Receive_OnVideoAdFinish( bool success, string placement)
		{}
		
		/// <summary>
		/// Receives the load result for a placement; nothing happens unless T overrides it.
		/// </summary>
		[APIMethod("OnVideoAdLoad")]
		public virtual void Receive_OnVideoAdLoad( bool success, string placement)
		{}
		
		[APIMethod("OnVideoAdShow")]
		public virtual void Receive_OnVideoAdShow( string placement)
		{}
		
	}
}
