/*
 * Wraps requests to a native ad SDK as PELTARO API messages. Each Send_ method creates an
 * APIMessage for the protocol string it is given and a fixed method name, attaches one named
 * property, and hands it to APIDispatcher.instance. Requests sent through send return a long.
 * GetSDKId and IsVideoAdReady go through call and return the reply message, which the matching
 * Parse_ method reads. The Receive_ handlers are empty virtual methods on this singleton base,
 * meant to be overridden by the derived T.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// 广点通
	/// </summary>
	public class CISGDTProtocol<T> : SingletonClass<T> where T :new()
	{
		/// <summary>
		/// The Send_ methods never read this constant themselves; pass it or PROTOCOL_AD as
		/// _protocol to choose which receiver the message is addressed to.
		/// </summary>
		public const string PROTOCOL = "com.peltaro.gdt";
		/// <summary>
		/// Kept equal to PELTAROAdManagerProtocol.PROTOCOL so messages can go to the ad manager.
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
			// Example: Send_SDKInit(PROTOCOL, table) dispatches a message addressed to
			// "com.peltaro.gdt" with method "SDKInit" and the table stored under the key "data".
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
			return APIDispatcher.instance.call(msg);
		}
		
		/// <returns>false=실패, true=성공</returns>
		public static bool Parse_GetSDKId( APIMessage __retmsg, ref string id)
		{
			if( __retmsg == null) return false;
			// The caller's current id is passed as the second argument to getProperty. The method
			// returns true whenever a reply exists, even if that reply has no "id" entry.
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
		
		/// <summary>
		/// Like every Receive_ handler here, this does nothing unless T overrides it; the attribute
		/// string is the method name the handler is tagged with.
		/// </summary>
		[APIMethod("OnVideoAdFinish")]
		public virtual void Receive_OnVideoAdFinish( bool success, string placement)
		{}
		
		[APIMethod("OnVideoAdLoad")]
		public virtual void Receive_OnVideoAdLoad( bool success, string placement)
		{}
		
		[APIMethod("OnVideoAdShow")]
		public virtual void Receive_OnVideoAdShow( string placement)
		{}
		
	}
}
