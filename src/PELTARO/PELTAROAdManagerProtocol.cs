/*
 * Carries the same message layout as the per-SDK protocol classes, but is neither generic nor a
 * singleton, and has no second protocol constant. Static Send_ methods build an APIMessage for the
 * given _protocol and a fixed method name with a single property, then pass it to
 * APIDispatcher.instance. send returns a long, while call returns the reply message.
 * Parse_GetSDKId and Parse_IsVideoAdReady read that reply, and the virtual Receive_ handlers stay
 * empty until a subclass overrides them.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// 인앱 광고 관리
	/// </summary>
	public class PELTAROAdManagerProtocol
	{
		/// <summary>
		/// Each of the other protocol classes repeats this exact string in its PROTOCOL_AD, so
		/// changing it here alone would leave them addressing a name nothing here declares.
		/// </summary>
		public const string PROTOCOL = "com.peltaro.admanager";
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
			// Unlike the load and show requests, this goes through call, so the returned
			// APIMessage is the reply to hand to Parse_GetSDKId.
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
			// A null reply is the only false case; otherwise ready is overwritten with
			// getProperty's result, with its prior value passed as the second argument.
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
		/// This handler and OnVideoAdLoad carry a success flag plus the placement, whereas
		/// OnVideoAdShow receives only the placement.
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
