/*
 * Gives the game a typed interface to a second video-ad SDK, with the same operations, replies and
 * event hooks as the other ad protocol class and only a different PROTOCOL value. A Send_ method
 * creates an APIMessage with the operation name and one argument and dispatches it through the
 * APIDispatcher singleton. GetSDKId and IsVideoAdReady use call so that their reply can be read
 * back by the paired Parse_ method.
 */
using UnityEngine;
using System.Collections;
using PELTARO;
using PELTARO.API;
using System.Runtime.CompilerServices;

namespace PELTARO {
public class PELTAROMintegralAdProtocol<T> : SingletonClass<T> where T: new() {
    /// <summary>
    /// This is the default protocol identifier; PROTOCOL_AD is an alternative target for the same
    /// operations.
    /// </summary>
    public const string PROTOCOL = "com.peltaro.mintegral";
    public const string PROTOCOL_AD = "com.peltaro.admanager";
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Send_SDKInit(string _protocol,System.Collections.Hashtable data) {
        var __msg = APIMessage.Create(_protocol, "SDKInit");
        __msg.property("data", data);
        // Returns the long produced by send and reads no reply.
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
        // This reply message is the input to Parse_GetSDKId.
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__msg);
    }
    /// <summary>
    /// A null reply returns false and leaves id unchanged. Otherwise the current id goes to
    /// getProperty with the key, and the returned value replaces it.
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
        // Returns the reply message for Parse_IsVideoAdReady to read.
        return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__msg);
    }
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
