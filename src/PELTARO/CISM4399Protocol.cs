/*
 * Builds the messages one platform SDK bridge exchanges with the game through APIDispatcher. Each
 * Send_ method creates an APIMessage addressed by the caller's protocol string and a fixed method
 * name, attaches its arguments as named properties, and dispatches it. The ones using send return
 * nothing, while the ones using call hand back a reply that the matching Parse_ method reads into
 * a ref variable. The virtual Receive_ methods, tagged with APIMethod names, are empty hooks that
 * a derived singleton overrides to handle messages coming the other way.
 */
using PELTARO;
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;

namespace PELTARO
{
/// <summary>
/// 4399消息协议
/// 负责声明协议细节，包括Send，Receive类。
/// 此协议未指定平台。所有指定平台的协议，均应继承于此类。
/// 此类并不继承于Protocol类，因为其会随着APIMessage通信。
/// </summary>
/// <typeparam name="T">作为单例类导出协议，每个协议的子类Send系列方法在单例类中被调用，Receive方法在另外的单例类中递归调用。</typeparam>
public class CISM4399Protocol<T> : SingletonClass<T> where T : new()
{
    // 协议名
    public const string PROTOCOL = "com.peltaro.m4399";

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SDKInit(string _protocol, System.Collections.Hashtable data)
    {
        // The method name string and property keys are what the message carries, so the receiving
        // side has to use the same spelling, and the same holds for every Send_ method here.
        APIMessage msg = APIMessage.Create(_protocol, "SDKInit", null);

        // The whole Hashtable goes in under a single key rather than one property per entry.
        msg.property<System.Collections.Hashtable>("data", data);

        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_BuyItem(string _protocol, string _name,int _price,string _cisorderid)
    {
        APIMessage msg = APIMessage.Create(_protocol, "BuyItem", null);

        msg.property("_name", _name);
        msg.property("_price", _price);
        msg.property("_cisorderid", _cisorderid);

        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_QuitGame(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "QuitGame", null);

        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_Login(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "Login", null);
        
        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_Logout(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "Logout", null);

        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SwitchUserAccount(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "SwitchUserAccount", null);

        APIDispatcher.instance.send(msg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Send_SetServer(string _protocol, string serverID)
    {
        APIMessage msg = APIMessage.Create(_protocol, "SetServer", null);
        msg.property("serverID", serverID);

        APIDispatcher.instance.send(msg);
    }

    /// <summary>
    /// 获取当前sdk的记号
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_GetSDKId(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "GetSDKId", null);
        // Unlike send, call returns the reply message, which is meant to be passed to
        // Parse_GetSDKId.
        return APIDispatcher.instance.call(msg);
    }

    /// <summary>
    /// Send_GetSDKId的返回值解析
    /// </summary>
    /// <param name="__retmsg">Send_GetSDKId返回的值</param>
    /// <param name="id">原值改变</param>
    public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
    {
        // A missing reply returns false and leaves id unchanged.
        if (null == __retmsg)
        {
            return false;
        }

        // The current id is passed as getProperty's default, and the result overwrites the
        // caller's variable.
        id = __retmsg.getProperty<string>("id", id);
        return true;
    }

    /// <summary>
    /// 获取当前帐号
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static APIMessage Send_GetCurrentAccount(string _protocol)
    {
        APIMessage msg = APIMessage.Create(_protocol, "GetCurrentAccount", null);
        return APIDispatcher.instance.call(msg);
    }

    /// <summary>
    /// Send_GetCurrentAccount的返回值解析
    /// </summary>
    /// <param name="__retmsg">Send_GetCurrentAccount返回的值</param>
    /// <param name="json">原值改变</param>
    public static bool Parse_GetCurrentAccount(APIMessage __retmsg, ref string json)
    {
        if (null == __retmsg)
        {
            return false;
        }

        // Follows the same pattern as Parse_GetSDKId: the account arrives as one JSON string under
        // the json key and is not parsed here.
        json = __retmsg.getProperty<string>("json", json);
        return true;
    }

    // 获取SDK的记号完成后，回调
    [APIMethod("GetSDKIdRet")]
    public virtual void Receive_GetSDKIdRet(string id) { }

    // SDK的初始化状态，是否成功
    [APIMethod("SDKInitResult")]
    public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra) { }

    /// <summary>
    /// Each Receive_ body is empty, so overriding it in a subclass is the only way to act on that
    /// message name.
    /// </summary>
    [APIMethod("CreateOrderResult")]
    public virtual void Receive_CreateOrderResult(string orderid, bool result) { }

    [APIMethod("QuitGameResult")]
    public virtual void Receive_QuitGameResult(bool shouldQuit) { }

    [APIMethod("OnLoginFinish")]
    public virtual void Receive_OnLoginFinish(string json) { }
    
    [APIMethod("OnSwitchUserAccount")]
    public virtual void Receive_OnSwitchUserAccount(string json) { }

    [APIMethod("OnAccountLogout")]
    public virtual void Receive_OnAccountLogout(string json) { }
}
}
