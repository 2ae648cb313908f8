/*
 * Sends ad SDK commands as PELTARO API messages and declares overridable handlers for the results.
 * Each static Send_ method creates an APIMessage for the caller-chosen _protocol and a fixed
 * method name, sets one property, and gives it to APIDispatcher.instance. Queries use call and
 * return a reply that the matching Parse_ method unpacks into a ref argument. Other requests use
 * send and return a long. Handlers are empty virtual instance methods on the generic singleton
 * base, each tagged with an APIMethod name.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// 今日头条
	/// </summary>
	public class PELTAROToutiaoAdProtocol<T> : SingletonClass<T> where T :new()
	{
		/// <summary>
		/// Used as _protocol, this addresses requests to the Toutiao receiver rather than to the ad
		/// manager named by PROTOCOL_AD.
		/// </summary>
		public const string PROTOCOL = "com.peltaro.toutiaoad";
		/// <summary>
		/// Same value as PELTAROAdManagerProtocol.PROTOCOL; keep in sync.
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
			// The placement string is stored under "placement" exactly as given; no check is made
			// for null or empty values here.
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
			// The enum value itself is stored under "category"; the reply comes back synchronously
			// from call for Parse_GetSDKId to read.
			return APIDispatcher.instance.call(msg);
		}
		
		/// <returns>false=실패, true=성공</returns>
		public static bool Parse_GetSDKId( APIMessage __retmsg, ref string id)
		{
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
			// The existing ready value is passed to getProperty as its second argument, and true
			// is returned for any non-null reply.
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
		/// Empty here, so finish results are ignored until T overrides this handler.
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
