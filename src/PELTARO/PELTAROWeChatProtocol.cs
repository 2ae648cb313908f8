/*
 * Builds the WeChat messages the game exchanges with the platform bridge through APIDispatcher.
 * They cover SDK setup, auth requests, image and message sharing, and payment, plus queries for
 * the SDK id, whether the app is installed, and a jump to the app. Send_ methods wrap their
 * arguments in an APIMessage keyed by property name, and the three that use call return a reply
 * that the paired Parse_ method copies into a ref variable. Empty virtual Receive_ methods, named
 * by APIMethod attributes, are the hooks a derived singleton overrides for results coming back.
 */
using PELTARO;
using PELTARO.API;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
/// <summary>
/// 微信消息协议
/// 负责声明协议细节，包括Send，Receive类。
/// 此协议未指定平台。所有指定平台的协议，均应继承于此类。
/// 此类并不继承于Protocol类，因为其会随着APIMessage通信。
/// </summary>
/// <typeparam name="T">作为单例类导出协议，每个协议的子类Send系列方法在单例类中被调用，Receive方法在另外的单例类中递归调用。</typeparam>
public class PELTAROWeChatProtocol<T> : SingletonClass<T> where T : new()
{
    // 协议名
    public const string PROTOCOL = "com.peltaro.wechat";

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SDKInit(string _protocol,System.Collections.Hashtable data)
    {
        APIMessage msg = APIMessage.Create(_protocol, "SDKInit", null);

        msg.property<System.Collections.Hashtable>("data", data);

        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SendAuthRequest(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "SendAuthRequest", null);


        APIDispatcher.instance.send(msg);
    }

    //代码模式：分享图片
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SendImageToWeChat(string _protocol,string transaction,string imagePath, bool isSession)
    {
        // Receive_OnShareReuslt also takes a transaction string, so a handler can compare it with
        // the one sent here.
        APIMessage msg = APIMessage.Create(_protocol, "SendImageToWeChat", null);

        msg.property("transaction", transaction);
        msg.property("imagePath", imagePath);
        msg.property("isSession", isSession);


        APIDispatcher.instance.send(msg);
    }

    //代码模式：分享多媒体消息
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SendMessageToWeChat(string _protocol,string transaction, string messageToWeChat, bool isSession)
    {
        // messageToWeChat is sent as one string property and is not parsed here.
        APIMessage msg = APIMessage.Create(_protocol, "SendMessageToWeChat", null);

        msg.property("transaction", transaction);
        msg.property("messageToWeChat", messageToWeChat);
        msg.property("isSession", isSession);


        APIDispatcher.instance.send(msg);
    }

    //购买物品
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_BuyItem(string _protocol, string partnerId, string prepayId, string nonceStr, string timeStamp, string sign)
    {
        // All payment fields are strings, timeStamp included, and are forwarded as given; none is
        // computed or checked here.
        APIMessage msg = APIMessage.Create(_protocol, "BuyItem", null);

        msg.property("partnerId", partnerId);
        msg.property("prepayId", prepayId);
        msg.property("nonceStr", nonceStr);
        msg.property("timeStamp", timeStamp);
        msg.property("sign", sign);


        APIDispatcher.instance.send(msg);
    }

    /// <summary>
    /// 获取当前sdk的记号
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_GetSDKId(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "GetSDKId", null);
        // call returns the reply message for Parse_GetSDKId, and a null reply makes that parser
        // return false.
        return APIDispatcher.instance.call(msg);
    }

    /// <summary>
    /// Send_GetSDKId的返回值解析
    /// </summary>
    /// <param name="__retmsg">Send_GetSDKId返回的值</param>
    /// <param name="id">原值改变</param>
    public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
    {
        if (null == __retmsg)
        {
            return false;
        }

        id = __retmsg.getProperty<string>("id", id);
        return true;
    }

    /// <summary>
    /// 判断是否安装微信
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_IsWXAppInstalled(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "IsWXAppInstalled", null);
        // Uses the same call-then-parse pair as Send_GetSDKId, with the reply read by
        // Parse_IsWXAppInstalled.
        return APIDispatcher.instance.call(msg);
    }

    /// <summary>
    /// Send_IsWXAppInstalled的返回值解析
    /// </summary>
    /// <param name="__retmsg">Send_IsWXAppInstalled返回的值</param>
    /// <param name="isInstalled">原值改变</param>
    public static bool Parse_IsWXAppInstalled(APIMessage __retmsg, ref bool isInstalled)
    {
        if (null == __retmsg)
        {
            return false;
        }

        // The caller's current value is the default handed to getProperty, and false is returned
        // only when the reply itself is null.
        isInstalled = __retmsg.getProperty<bool>("isInstalled", isInstalled);
        return true;
    }

    /// <summary>
    /// 跳转到微信
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_JumpToWeChat(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "JumpToWeChat", null);
        return APIDispatcher.instance.call(msg);
    }

    /// <summary>
    /// Send_JumpToWeChat的返回值解析
    /// </summary>
    /// <param name="__retmsg">Send_JumpToWeChat返回的值</param>
    /// <param name="success">原值改变</param>
    public static bool Parse_JumpToWeChat(APIMessage __retmsg, ref bool success)
    {
        if (null == __retmsg)
        {
            return false;
        }

        // success here is the ref argument, filled from the reply's success property, while the
        // method's return value only says whether a reply existed.
        success = __retmsg.getProperty<bool>("success", success);
        return true;
    }

    // SDK的初始化状态，是否成功
    [APIMethod("SDKInitResult")]
    public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra) { }

    /// <summary>
    /// Takes both flags and an error string, and is a separate hook from OnAuthSuccess, which gets
    /// a single info string.
    /// </summary>
    [APIMethod("OnAuthFail")]
    public virtual void Receive_OnAuthFail(bool isSuccess, bool isCancelled, string erroStr) { }

    [APIMethod("OnAuthSuccess")]
    public virtual void Receive_OnAuthSuccess(String info) { }

    //分享结果
    [APIMethod("OnShareReuslt")]
    public virtual void Receive_OnShareReuslt(string transaction, bool isSuccess, bool isCancelled) { }

    /// <summary>
    /// Payment results arrive as three separate hooks (cancel, failure and success), each with one
    /// info string.
    /// </summary>
    [APIMethod("BuyItemCancel")]
    public virtual void Receive_BuyItemCancel(String info) { }

    [APIMethod("BuyItemFailed")]
    public virtual void Receive_BuyItemFailed(String info) { }

    [APIMethod("BuyItemSuccess")]
    public virtual void Receive_BuyItemSuccess(String info) { }
}
}
