/*
 * Generic helpers for the social protocol. Each Send_ method builds a named message on the
 * protocol the caller passes in. It then either hands the message to the dispatcher's send,
 * returning a long, or to call, returning a reply message that the matching Parse_ method reads. A
 * Parse_ method returns false on a null reply; otherwise it overwrites its ref argument. The
 * virtual Receive_ methods are empty result handlers for subclasses to override.
 */
using PELTARO.API;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace PELTARO
{
    public class PELTAROSocialManagerProtocol<T> : SingletonClass<T> where T : new()
    {
        /// <summary>
        /// The protocol that SDK-side outcomes are pushed back on; the Dummy receiver sends its
        /// SDKInitResult and ShareContentResult messages here.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.social";
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInit(string _protocol, Hashtable data)
        {
            APIMessage __apimsg = APIMessage.Create(_protocol, "SDKInit", null);
            __apimsg.property("data", data);
            // Gives back send's long value. With the Dummy SDK, the outcome arrives separately as
            // an SDKInitResult message.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__apimsg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ShareContent(string _protocol, PELTAROSocialType socialType, PELTAROShareType shareType, PELTAROShareContent content)
        {
            APIMessage __apimsg = APIMessage.Create(_protocol, "ShareContent", null);
            __apimsg.property("socialType", socialType);
            __apimsg.property("shareType", shareType);
            __apimsg.property("content", content);
            // The share has no direct reply. With the Dummy SDK, the outcome comes one frame later
            // as ShareContentResult, failing with ParamInvalid when content is null.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(__apimsg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKId(string _protocol, ProtocolCategory category)
        {
            APIMessage __apimsg = APIMessage.Create(_protocol, "GetSDKId", null);
            __apimsg.property("category", category);
            // call returns the reply message directly, ready to pass to Parse_GetSDKId.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__apimsg);
        }

        public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
        {
            if (__retmsg == null)
            {
                // A null reply leaves id untouched and reports failure.
                return false;
            }
            // The current id is passed as the second argument to getProperty.
            id = __retmsg.getProperty("id", id);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSupportedShareTypes(string _protocol, PELTAROSocialType socialType)
        {
            APIMessage __apimsg = APIMessage.Create(_protocol, "GetSupportedShareTypes", null);
            __apimsg.property("socialType", socialType);
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__apimsg);
        }

        public static bool Parse_GetSupportedShareTypes(APIMessage __retmsg, ref APIResult<PELTAROShareType[]> result)
        {
            if (__retmsg == null)
            {
                return false;
            }
            result = __retmsg.getProperty("result", result);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSupportedSocialTypes(string _protocol)
        {
            APIMessage __apimsg = APIMessage.Create(_protocol, "GetSupportedSocialTypes", null);
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(__apimsg);
        }

        public static bool Parse_GetSupportedSocialTypes(APIMessage __retmsg, ref APIResult<PELTAROSocialType[]> result)
        {
            if (__retmsg == null)
            {
                return false;
            }
            result = __retmsg.getProperty("result", result);
            return true;
        }

        /// <summary>
        /// Empty by default; a subclass overrides it to react to init outcomes. The Dummy SDK sets
        /// sdkId and success but no extra.
        /// </summary>
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
        {
        }

        [APIMethod("ShareContentResult")]
        public virtual void Receive_ShareContentResult(APIResult result)
        {
        }
    }
}
