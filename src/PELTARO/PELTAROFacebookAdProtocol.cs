/*
 * Wraps the platform message API for a video-ad SDK. Each Send_ method packs one named operation
 * and its argument into an APIMessage for the caller-chosen protocol and hands it to the
 * APIDispatcher singleton. send returns a long, while call returns a reply message that the
 * matching Parse_ method unpacks into a ref variable. The virtual Receive_ methods are empty hooks
 * for incoming ad events that a subclass overrides.
 */
using UnityEngine;
using System.Collections;
using PELTARO;
using PELTARO.API;
using System.Runtime.CompilerServices;

namespace PELTARO {
public class PELTAROFacebookAdProtocol<T> : SingletonClass<T> where T: new() {
    /// <summary>
    /// Send_ methods take the protocol as a parameter, so a caller can target either this
    /// identifier or PROTOCOL_AD.
    /// </summary>
    public const string PROTOCOL = "com.peltaro.facebookad";
    public const string PROTOCOL_AD = "com.peltaro.admanager";
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Send_SDKInit(string _protocol,System.Collections.Hashtable data) {
        // The second argument is the operation name.
        var __msg = APIMessage.Create(_protocol, "SDKInit");
        __msg.property("data", data);
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__msg);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Send_LoadVideoAd(string _protocol,string placement) {
        var __msg = APIMessage.Create(_protocol, "LoadVideoAd");
        __msg.property("placement", placement);
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__msg);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Send_ShowVideoAd(string _protocol,string placement) {
        var __msg = APIMessage.Create(_protocol, "ShowVideoAd");
        __msg.property("placement", placement);
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__msg);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Send_InitPlacements(string _protocol,string[] videoPlacements) {
        var __msg = APIMessage.Create(_protocol, "InitPlacements");
        __msg.property("videoPlacements", videoPlacements);
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__msg);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_GetSDKId(string _protocol,ProtocolCategory category) {
        var __msg = APIMessage.Create(_protocol, "GetSDKId");
        __msg.property("category", category);
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__msg);
    }
    /// <summary>
    /// Returns false only for a null reply; otherwise it hands the current id and the key to
    /// getProperty and stores the result, so true does not prove the reply held an id.
    /// </summary>
    public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id) {
        if (__retmsg == null) return false;
        id = __retmsg.getProperty("id", id);
        return true;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_IsVideoAdReady(string _protocol,string placement) {
        var __msg = APIMessage.Create(_protocol, "IsVideoAdReady");
        __msg.property("placement", placement);
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__msg);
    }
    /// <summary>
    /// Same pattern as Parse_GetSDKId: false means no reply, and the caller's current ready value
    /// is passed to getProperty.
    /// </summary>
    public static bool Parse_IsVideoAdReady(APIMessage __retmsg, ref bool ready) {
        if (__retmsg == null) return false;
        ready = __retmsg.getProperty("ready", ready);
        return true;
    }
    [APIMethod("SDKInitResult")]
    public virtual void Receive_SDKInitResult(string sdkId,bool success,System.Collections.Hashtable extra) {
    }
    [APIMethod("OnVideoAdFinish")]
    public virtual void Receive_OnVideoAdFinish(bool success,string placement) {
    }
    [APIMethod("OnVideoAdLoad")]
    public virtual void Receive_OnVideoAdLoad(bool success,string placement) {
    }
    [APIMethod("OnVideoAdShow")]
    public virtual void Receive_OnVideoAdShow(string placement) {
    }
}
}
