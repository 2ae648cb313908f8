/*
 * Turns Google ad requests into PELTARO API messages: every Send_ method names a method, stores
 * one argument under a fixed key, and dispatches the message to whichever protocol string the
 * caller passes. Load, show, init and placement setup are one-way sends returning a long. SDK id
 * and readiness queries are synchronous calls whose reply APIMessage is decoded by the paired
 * Parse_ method. A subclass T of this singleton base overrides the empty Receive_ handlers to
 * react to results.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// Google Ads
	/// </summary>
	public class PELTAROAdMobProtocol<T> : SingletonClass<T> where T :new()
	{
		/// <summary>
		/// Passing this as _protocol targets the AdMob receiver, while passing PROTOCOL_AD targets
		/// the ad manager with an identical message.
		/// </summary>
		public const string PROTOCOL = "com.peltaro.admob";
		/// <summary>
		/// Must stay equal to PELTAROAdManagerProtocol.PROTOCOL so messages sent through this class
		/// can reach the ad manager.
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
			// The Hashtable reference is attached as is; this method adds no keys of its own
			// beyond wrapping it under "data".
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
			// The whole placement array travels as a single property, not as one message per
			// placement.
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
			// Call this only with the value returned by Send_GetSDKId; false means that reply was
			// null and id was left untouched.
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
		
		[APIMethod("OnVideoAdLoad")]
		public virtual void Receive_OnVideoAdLoad( bool success, string placement)
		{}
		
		/// <summary>
		/// Has no success flag, unlike the finish and load handlers.
		/// </summary>
		[APIMethod("OnVideoAdShow")]
		public virtual void Receive_OnVideoAdShow( string placement)
		{}
		
	}
}
