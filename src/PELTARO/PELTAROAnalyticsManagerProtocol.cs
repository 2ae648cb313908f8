/*
 * Builds named APIMessage objects under a caller-given protocol string and passes them to
 * APIDispatcher.instance. The posting methods use send and return its long result. Send_GetSDKId
 * uses call and returns the reply message, which Parse_GetSDKId then reads. Receive_SDKInitResult
 * is bound through APIMethod to the "SDKInitResult" message and is empty, so handling it is left
 * to overrides.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    public class PELTAROAnalyticsManagerProtocol
    {
        // called by api messages
        public const string PROTOCOL = "com.peltaro.analytics";

        #region post/call messages

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInit(string _protocol, Hashtable data = null, ProtocolCategory category = ProtocolCategory.GA)
        {
            // data is set as a property even when null, and category defaults to
            // ProtocolCategory.GA.
            var msg = APIMessage.Create(_protocol, "SDKInit");
            msg.property("data", data);
            msg.property("category", category);
            // Posts the message and returns the dispatcher's long result without waiting for a
            // reply message.
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LogEvent(string _protocol, string name, Hashtable data)
        {
            var msg = APIMessage.Create(_protocol, "LogEvent");
            msg.property("name", name);
            msg.property("data", data);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LogTransection(string _protocol, string item, string transId, string sku, double price, string currencyCode, Hashtable data)
        {
            // The message name is the literal "LogTransection"; changing its spelling changes the
            // name that is sent.
            var msg = APIMessage.Create(_protocol, "LogTransection");
            msg.property("item", item);
            msg.property("transId", transId);
            msg.property("sku", sku);
            // price goes out as a double property with no currency rounding; currencyCode travels
            // separately.
            msg.property("price", price);
            msg.property("currencyCode", currencyCode);
            msg.property("data", data);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LogException(string _protocol, string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        {
            var msg = APIMessage.Create(_protocol, "LogException");
            msg.property("desc", desc);
            msg.property("isFatal", isFatal);
            msg.property("exceptType", exceptType);
            msg.property("stackTrace", stackTrace);
            msg.property("data", data);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LogSpecialEvent(string _protocol, AnalyticsSpecialEvent eventType, Hashtable data)
        {
            var msg = APIMessage.Create(_protocol, "LogSpecialEvent");
            // eventType is set as the enum value itself, not as a string.
            msg.property("eventType", eventType);
            msg.property("data", data);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LogUserData(string _protocol, string userId, string gender, int age, string version)
        {
            var msg = APIMessage.Create(_protocol, "LogUserData");
            // The property order here differs from the parameter order of
            // PELTAROAnalytics.LogUserData, which takes age first. Only the property names carry
            // meaning.
            msg.property("userId", userId);
            msg.property("gender", gender);
            msg.property("age", age);
            msg.property("version", version);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RegisterAccount(string _protocol, string userId)
        {
            var msg = APIMessage.Create(_protocol, "RegisterAccount");
            msg.property("userId", userId);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_StartSession(string _protocol, string userId)
        {
            var msg = APIMessage.Create(_protocol, "StartSession");
            msg.property("userId", userId);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_EndSession(string _protocol, string userId)
        {
            var msg = APIMessage.Create(_protocol, "EndSession");
            msg.property("userId", userId);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RegistSuperProperty(string _protocol, Hashtable data)
        {
            var msg = APIMessage.Create(_protocol, "RegistSuperProperty");
            msg.property("data", data);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_UnregisterSuperProperty(string _protocol, string[] keys)
        {
            var msg = APIMessage.Create(_protocol, "UnregisterSuperProperty");
            // The whole keys array goes out as one property, not one message per key.
            msg.property("keys", keys);
            return APIDispatcher.instance.send(msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKId(string _protocol, ProtocolCategory category)
        {
            var msg = APIMessage.Create(_protocol, "GetSDKId");
            msg.property("category", category);
            // Uses call instead of send, so the reply APIMessage is returned for Parse_GetSDKId.
            return APIDispatcher.instance.call(msg);
        }

        /// <summary>
        /// A null reply returns false and leaves id unchanged. Otherwise id is read from the "id"
        /// property, with its current value passed as the second argument, and the method returns
        /// true.
        /// </summary>
        public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
        {
            if (__retmsg == null)
            {
                return false;
            }
            id = __retmsg.getProperty("id", id);
            return true;
        }

        #endregion // post/call messsage

        #region receive messages

        /// <summary>
        /// Virtual and empty; a subclass overrides it to act on per-SDK init results.
        /// </summary>
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
        {

        }

        #endregion // receive message
    }
}
