/*
 * Defines the message contract for an SMS verification module and a facade for social sharing, all
 * built on APIMessage objects routed through the APIDispatcher singleton. On the manager side,
 * each Send_ method packs its arguments as named properties into a message named after the
 * operation. It then either posts the message with send and gets back a message id, or runs it
 * with call and passes the returned message to the matching Parse_ method. The SDK side mirrors
 * this: its Receive_ handlers take those requests, Ret_ methods build synchronous replies under
 * the same operation name and id, and Send_*Result methods push result messages into onReceive
 * tagged with the request id they answer. PELTAROSocial forwards to an inner receiver that, during
 * Init, asks every registered social SDK for its social and share types and later routes share
 * results back to per-message callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELTARO.API;

namespace PELTARO
{
    /// <summary>
    /// Manager-side SMS endpoint, where T is the concrete singleton subclass. The property keys set
    /// by each Send_ method mirror the parameter names of the SDK-side Receive_ method with the
    /// same APIMethod name, for example type, zone, phone, template and extra.
    /// </summary>
    public class CISSMSManagerProtocol<T> : SingletonClass<T> where T:new()
    {
        public const string PROTOCOL = "com.peltaro.sms";


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInit(string _protocol, System.Collections.Hashtable data, ProtocolCategory category)
        {
            // The message is addressed with the _protocol argument, not the PROTOCOL constant, so
            // the caller picks which SDK endpoint receives it.
            APIMessage msg = APIMessage.Create(_protocol, "SDKInit");
            msg.property("data", data);			
msg.property("category", category);			
            // send posts the request and returns its message id; the outcome is reported by an
            // SDKInitResult message carrying that id.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_RefreshSMSCountryCode(string _protocol)
        {
            APIMessage msg = APIMessage.Create(_protocol, "RefreshSMSCountryCode");            
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_RequestVerification(string _protocol, CISSMSVerifyType type, string zone, string phone, string template, System.Collections.Hashtable extra)
        {
            // The outcome comes back as a RequestVerificationResult message holding an
            // APIResult<CISSMSVerificationResult>.
            APIMessage msg = APIMessage.Create(_protocol, "RequestVerification");
            msg.property("type", type);			
msg.property("zone", zone);			
msg.property("phone", phone);			
msg.property("template", template);			
msg.property("extra", extra);			
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_RequestPNVPreverification(string _protocol)
        {
            APIMessage msg = APIMessage.Create(_protocol, "RequestPNVPreverification");            
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKId(string _protocol, ProtocolCategory category)
        {
            APIMessage msg = APIMessage.Create(_protocol, "GetSDKId");
            msg.property("category", category);			
            // call returns the reply message itself instead of an id, so the value can be read at
            // once with Parse_GetSDKId.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(msg);
        }

        /// <summary>
        /// Returns false and leaves id untouched when there is no reply. Otherwise it overwrites id
        /// from the reply's id property, passing the current id as getProperty's second argument,
        /// and returns true whenever a reply exists.
        /// </summary>
        public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
        {
            if (__retmsg == null)
            {
                return false;
            }
            
            id = __retmsg.getProperty<string>("id", id);		

            return true;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSupportedVerifyType(string _protocol)
        {
            APIMessage msg = APIMessage.Create(_protocol, "GetSupportedVerifyType");            
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(msg);
        }

        /// <summary>
        /// Same pattern as Parse_GetSDKId: false only for a missing reply, otherwise result is
        /// taken from the reply's result property.
        /// </summary>
        public static bool Parse_GetSupportedVerifyType(APIMessage __retmsg, ref System.Collections.Generic.List<CISSMSVerifyType> result)
        {
            if (__retmsg == null)
            {
                return false;
            }
            
            result = __retmsg.getProperty<System.Collections.Generic.List<CISSMSVerifyType>>("result", result);		

            return true;
        }
        

        /// <summary>
        /// Default handlers do nothing until a subclass overrides them. Each attribute name equals
        /// the message name built by the matching Send_*Result method in CISSMSSDKImpl.
        /// </summary>
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, System.Collections.Hashtable extra)
        {}

        [APIMethod("RefreshSMSCountryCodeResult")]
        public virtual void Receive_RefreshSMSCountryCodeResult(System.Collections.Generic.List<CISSMSCountryCode> codes)
        {}

        [APIMethod("RequestVerificationResult")]
        public virtual void Receive_RequestVerificationResult(APIResult<CISSMSVerificationResult> result)
        {}

        [APIMethod("PNVPreVerificationResult")]
        public virtual void Receive_PNVPreVerificationResult(APIResult<CISSMS_PreVerificationResult> result)
        {}

        
    }

    /// <summary>
    /// Entry of the codes list delivered with RefreshSMSCountryCodeResult.
    /// </summary>
    public class CISSMSCountryCode 
    {		
        /// <summary>
        /// 区号
        /// </summary>
        public string zone;

        /// <summary>
        /// 国际电话号码规则
        /// </summary>
        public string rule;
    }

    /// <summary>
    /// Data carried inside the APIResult delivered with RequestVerificationResult.
    /// </summary>
    public class CISSMSVerificationResult 
    {		
        public CISSMSRetCode errcode;

        /// <summary>
        /// 实际使用的方式
        /// </summary>
        public CISSMSVerifyType usedType;

        /// <summary>
        /// SMSProvider
        /// </summary>
        public string provider;

        /// <summary>
        /// 国码
        /// </summary>
        public string zone;

        /// <summary>
        /// 电话号码
        /// </summary>
        public string phone;

        /// <summary>
        /// 验证成功后填充
        /// </summary>
        public string token;
    }


    /// <summary>
    /// SDK-side counterpart of CISSMSManagerProtocol. Its Receive_ methods carry the same APIMethod
    /// names as the manager's requests, and its static methods produce the replies and results.
    /// </summary>
    public class CISSMSSDKImpl
    {
        public const string PROTOCOL = "com.peltaro.sms";


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInitResult(long __msgId, string _protocol, string sdkId, bool success, System.Collections.Hashtable extra = null)
        {
            // Despite the name, this does not go through send. The message is stamped with the
            // caller-supplied id and fed straight into onReceive, and that same id is returned, so
            // pass the id of the SDKInit request being answered.
            APIMessage msg = APIMessage.Create(_protocol, "SDKInitResult");
            msg.property("sdkId", sdkId);			
msg.property("success", success);			
msg.property("extra", extra);			
            // setMsgId has to run before onReceive; otherwise the result would be delivered
            // without the request's id.
            msg.setMsgId(__msgId);
            SingletonMonoBehaviourClass<APIDispatcher>.instance.onReceive(msg);

            return __msgId;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_RefreshSMSCountryCodeResult(long __msgId, string _protocol, System.Collections.Generic.List<CISSMSCountryCode> codes)
        {
            APIMessage msg = APIMessage.Create(_protocol, "RefreshSMSCountryCodeResult");
            msg.property("codes", codes);			
            msg.setMsgId(__msgId);
            SingletonMonoBehaviourClass<APIDispatcher>.instance.onReceive(msg);

            return __msgId;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_RequestVerificationResult(long __msgId, string _protocol, APIResult<CISSMSVerificationResult> result)
        {
            APIMessage msg = APIMessage.Create(_protocol, "RequestVerificationResult");
            msg.property("result", result);			
            msg.setMsgId(__msgId);
            SingletonMonoBehaviourClass<APIDispatcher>.instance.onReceive(msg);

            return __msgId;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_PNVPreVerificationResult(long __msgId, string _protocol, APIResult<CISSMS_PreVerificationResult> result)
        {
            APIMessage msg = APIMessage.Create(_protocol, "PNVPreVerificationResult");
            msg.property("result", result);			
            msg.setMsgId(__msgId);
            SingletonMonoBehaviourClass<APIDispatcher>.instance.onReceive(msg);

            return __msgId;
        }


        /// <summary>
        /// Request handlers are empty defaults for an SDK implementation to override.
        /// </summary>
        [APIMethod("SDKInit")]
        public virtual void Receive_SDKInit(System.Collections.Hashtable data, ProtocolCategory category)
        {
            
        }
        
        [APIMethod("RefreshSMSCountryCode")]
        public virtual void Receive_RefreshSMSCountryCode()
        {
            
        }
        
        [APIMethod("RequestVerification")]
        public virtual void Receive_RequestVerification(CISSMSVerifyType type, string zone, string phone, string template, System.Collections.Hashtable extra)
        {
            
        }
        
        [APIMethod("RequestPNVPreverification")]
        public virtual void Receive_RequestPNVPreverification()
        {
            
        }
        
        [APIMethod("GetSDKId")]
        public virtual APIMessage Receive_GetSDKId(ProtocolCategory category)
        {
            // Returning null here leaves the caller of Send_GetSDKId with no reply, which
            // Parse_GetSDKId reports as false.
            return null;
        }

        /// <summary>
        /// Builds the reply to a GetSDKId call under the request's own name and id. The id property
        /// is the key Parse_GetSDKId reads.
        /// </summary>
        public static APIMessage Ret_GetSDKId(long __msgId, string _protocol, string id)
        {
            APIMessage msg = APIMessage.Create(_protocol, "GetSDKId");
            
            msg.property("id", id);		

            msg.setMsgId(__msgId);
            return msg;
        }
        
        [APIMethod("GetSupportedVerifyType")]
        public virtual APIMessage Receive_GetSupportedVerifyType()
        {
            return null;
        }

        /// <summary>
        /// Reply to GetSupportedVerifyType; the result key matches what
        /// Parse_GetSupportedVerifyType reads.
        /// </summary>
        public static APIMessage Ret_GetSupportedVerifyType(long __msgId, string _protocol, System.Collections.Generic.List<CISSMSVerifyType> result)
        {
            APIMessage msg = APIMessage.Create(_protocol, "GetSupportedVerifyType");
            
            msg.property("result", result);		

            msg.setMsgId(__msgId);
            return msg;
        }
        
        
    }

    /// <summary>
    /// Data carried inside the APIResult delivered with PNVPreVerificationResult, which answers
    /// RequestPNVPreverification.
    /// </summary>
    public class CISSMS_PreVerificationResult 
    {		
        /// <summary>
        /// 运营商
        /// </summary>
        public string service_operator;

        /// <summary>
        /// 本机号码
        /// </summary>
        public string phone;
    }



    /// <summary>
    /// Public entry points, each forwarding to PELTAROSocialImpl. Its static tables are filled only
    /// during Init, so every query below reports nothing supported until Init has run.
    /// </summary>
    public static class PELTAROSocial
    {
        public static void Init(PELTAROSocialSDKInitCallback initCallback = null)
        {
            PELTAROSocialImpl.Init(initCallback);
        }

        public static APIResult IsSocialTypeSupported(PELTAROSocialType socialType)
        {
            return PELTAROSocialImpl.IsSocialTypeSupported(socialType);
        }

        public static APIResult IsShareTypeSupported(PELTAROSocialType socialType, PELTAROShareType shareType)
        {
            return PELTAROSocialImpl.IsShareTypeSupported(socialType, shareType);
        }

        public static void ShareContent(PELTAROSocialType socialType, PELTAROShareType shareType, PELTAROShareContent content, System.Action<APIResult> callback)
        {
            PELTAROSocialImpl.ShareContent(socialType, shareType, content, callback);
        }

        public static async System.Threading.Tasks.Task<APIResult> ShareContent(PELTAROSocialType socialType, PELTAROShareType shareType, PELTAROShareContent content)
        {
            return await PELTAROSocialImpl.ShareContent(socialType, shareType, content);
        }

        public static System.Collections.Generic.List<PELTAROSocialType> GetAllSupportedSocialTypeList()
        {
            // Returns the live registration list, not a copy, so a caller that modifies it also
            // changes what Init recorded.
            return PELTAROSocialImpl.s_supportSocialTypeList;
        }

        public static System.Collections.Generic.List<PELTAROShareType> GetSocialShareType(PELTAROSocialType socialType)
        {
            // Copies the registered share types into a fresh list. A social type that is
            // unregistered, or whose SDK reported no share types, yields an empty list.
            var li = new System.Collections.Generic.List<PELTAROShareType>();
            if (PELTAROSocialImpl.s_supportedShareType.ContainsKey(socialType))
            {
                li.AddRange(PELTAROSocialImpl.s_supportedShareType[socialType]);
            }
            return li;
        }

        public delegate void PELTAROSocialSDKInitCallback(SocialSDKEnum sdk, bool success, Hashtable extra);

        /// <summary>
        /// Receiver registered under PROTOCOL for the Social category. Its static dictionaries are
        /// the registry consulted by every support check and by ShareContent.
        /// </summary>
        internal class PELTAROSocialImpl : PELTAROSocialManagerProtocol<PELTAROSocialImpl>, IAPIReceiver
        {
            private static PELTAROSocialSDKInitCallback m_initeCallback;
            public static APIResult IsSocialTypeSupported(PELTAROSocialType socialType)
            {
                if (!s_supportedSocialType.ContainsKey(socialType))
                {
                    return APIResult.Error(APICommonError.NoSDKSupported);
                }

                return APIResult.Success();
            }

            /// <summary>
            /// An unknown social type gives NoSDKSupported; a known social type that lacks the
            /// requested share type gives Error(1).
            /// </summary>
            public static APIResult IsShareTypeSupported(PELTAROSocialType socialType, PELTAROShareType shareType)
            {
                if (!s_supportedShareType.ContainsKey(socialType))
                {
                    return APIResult.Error(APICommonError.NoSDKSupported);
                }

                var list = s_supportedShareType[socialType];
                if (list != null && list.Length > 0)
                {
                    foreach (var t in list)
                    {
                        if (t == shareType)
                        {
                            return APIResult.Success();
                        }
                    }
                }

                return APIResult.Error(1);
            }

            public static void ShareContent(PELTAROSocialType socialType, PELTAROShareType shareType, PELTAROShareContent content, Action<APIResult> callback)
            {
                // Checks run in this order: missing content, social type with no share types,
                // share type not offered. Each failure invokes the callback synchronously and
                // sends nothing.
                if (content == null)
                {
                    callback?.Invoke(APIResult.Error(APICommonError.ParamInvalid));
                    return;
                }

                // This checks the share-type table, so a social type that was registered but
                // reported no share types is rejected here with NoSDKSupported.
                if (!s_supportedShareType.ContainsKey(socialType))
                {
                    callback?.Invoke(APIResult.Error(APICommonError.NoSDKSupported));
                    return;
                }

                var ret = IsShareTypeSupported(socialType, shareType);
                if (!ret.success)
                {
                    callback?.Invoke(ret);
                    return;
                }

                // Indexing s_supportedSocialType directly holds because Init only adds a
                // share-type entry after the same social type was accepted there. The SDK found
                // there selects the protocol from SDKProtocolMap.
                var sdk = s_supportedSocialType[socialType];
                long __magId = Send_ShareContent(SingletonMonoBehaviourClass<SocialManager>.instance.SDKProtocolMap[sdk], socialType, shareType, content);
                if (callback != null)
                {
                    // The callback is keyed by the message id that Send_ShareContent returned.
                    // With no callback nothing is registered, and the eventual result is only
                    // logged by Receive_ShareContentResult.
                    s_shareContentCallbackResolver.RegisterCallback(__magId, callback);
                }
            }

            public static async System.Threading.Tasks.Task<APIResult> ShareContent(PELTAROSocialType socialType, PELTAROShareType shareType, PELTAROShareContent content)
            {
                // Adapts the callback form to a Task. The lambda always supplies a callback, so a
                // callback is registered for every share that is sent, and validation failures
                // complete the task before it is awaited.
                var source = new System.Threading.Tasks.TaskCompletionSource<APIResult>();
                ShareContent(socialType, shareType, content, (APIResult result) =>
                {
                    // TrySetResult ignores a second completion instead of throwing.
                    source.TrySetResult(result);
                });

                return await source.Task;
            }

            public override void Receive_ShareContentResult(APIResult result)
            {
                // Looks the callback up by APIDispatcher.ContextMsgId. That value must equal the
                // id ShareContent registered for the result to reach its caller; a miss is logged.
                var callback = s_shareContentCallbackResolver.ResolveCallback(APIDispatcher.ContextMsgId);
                if (callback != null)
                {
                    callback(result);
                }
                else
                {
                    SocialManager.Log("share content result callback resolve failed:" + APIDispatcher.ContextMsgId);
                }
            }

            /// <summary>
            /// Maps each social type to the SDK that serves it. The first SDK to report a type
            /// keeps it.
            /// </summary>
            public static Dictionary<PELTAROSocialType, SocialSDKEnum> s_supportedSocialType = new Dictionary<PELTAROSocialType, SocialSDKEnum>();

            /// <summary>
            /// Holds only non-empty arrays, and only for social types already present in
            /// s_supportedSocialType.
            /// </summary>
            public static Dictionary<PELTAROSocialType, PELTAROShareType[]> s_supportedShareType = new Dictionary<PELTAROSocialType, PELTAROShareType[]>();

            /// <summary>
            /// Holds the same keys as s_supportedSocialType, in registration order.
            /// </summary>
            public static List<PELTAROSocialType> s_supportSocialTypeList = new List<PELTAROSocialType>();

            /// <summary>
            /// Adds to the list and the dictionary together so both stay in step. A duplicate is
            /// logged and rejected, which also makes Init skip that SDK's share types for the type.
            /// </summary>
            private static bool AddSupportedSocialType(PELTAROSocialType social, SocialSDKEnum sdkEnum)
            {
                if (s_supportedSocialType.ContainsKey(social))
                {
                    UnityEngine.Debug.LogError(string.Format("Duplicated socailType:{0} enum:{1}", social, sdkEnum));
                    return false;
                }
                s_supportSocialTypeList.Add(social);
                s_supportedSocialType.Add(social, sdkEnum);
                return true;
            }
            private static void AddSupportedShareType(PELTAROSocialType socialType, PELTAROShareType[] shareTypes)
            {
                // Null or empty arrays are dropped, so such a social type fails the ShareContent
                // checks. Dictionary.Add throws on a repeated key; Init avoids that by calling
                // this only after AddSupportedSocialType accepted the type.
                if (shareTypes == null || shareTypes.Length <= 0)
                {
                    return;
                }

                s_supportedShareType.Add(socialType, shareTypes);
            }

            private static bool isInited = false;

            public static void Init(PELTAROSocialSDKInitCallback initCallback = null)
            {
                // The flag is set before any work, so a later call returns at once and its
                // callback is ignored. Only the first caller's callback receives SDK init results.
                if (isInited)
                {
                    return;
                }
                isInited = true;

                m_initeCallback = initCallback;

                // Registration comes before the SDK startup below, so this receiver is in place
                // before any SDK is initialized.
                SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver<PELTAROSocialImpl>(instance, PROTOCOL, new List<string> { ProtocolCategory.Social.ToString() });
                // The active infos start their SDK's side first, so that it answers ProtocolSDKInit.
                SingletonMonoBehaviourClass<SocialManager>.instance.GetCurrentSDKInfos().FindAll(info => info.IsActive).ForEach(info => info.Init());
                SingletonMonoBehaviourClass<SocialManager>.instance.ProtocolSDKInit(SingletonMonoBehaviourClass<SocialManager>.instance, PROTOCOL);

                // Each SDK protocol is asked synchronously for its social types and, for each
                // newly accepted type, its share types. Example: if the first SDK enumerated
                // reports [A, B] and a later one reports [B, C], B stays with the first SDK. The
                // second SDK's B is logged as a duplicate and its share types for B are never
                // requested, while C goes to the second SDK.
                foreach (var item in SingletonMonoBehaviourClass<SocialManager>.instance.SDKProtocolMap)
                {
                    var protocol = item.Value;
                    APIResult<PELTAROSocialType[]> result = null;
                    // A null reply, a failed result or null data means this SDK contributes
                    // nothing.
                    if (Parse_GetSupportedSocialTypes(Send_GetSupportedSocialTypes(protocol), ref result))
                    {
                        if (result != null && result.success)
                        {
                            var list = result.data;
                            if (list != null)
                            {
                                foreach (var socailType in list)
                                {
                                    if (!AddSupportedSocialType(socailType, item.Key))
                                    {
                                        continue;
                                    }

                                    APIResult<PELTAROShareType[]> shareResult = null;
                                    if (Parse_GetSupportedShareTypes(Send_GetSupportedShareTypes(protocol, socailType), ref shareResult))
                                    {
                                        if (shareResult != null && shareResult.success)
                                        {
                                            AddSupportedShareType(socailType, shareResult.data);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                SocialManager.Log("SocialTypes: " + JsonHelper.jsonEncode(s_supportedSocialType));
                SocialManager.Log("ShareTypes: " + JsonHelper.jsonEncode(s_supportedShareType));
            }

            public override void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
            {
                // Maps the reporting sdkId back to an SDK enum; an id no manager knows is only
                // logged. Otherwise SocialManager processes the result before the Init callback
                // sees it.
                SocialSDKEnum? sdkenum = BaseManager<SocialManager, SocialSDKInfo, SocialSDKEnum>.QueryManagerContainsSDK(sdkId);
                SocialManager.Log("sdk init result:" + sdkenum + " " + sdkId + " " + success);
                if (sdkenum != null)
                {
                    var enum_ = sdkenum.Value;
                    SingletonMonoBehaviourClass<SocialManager>.instance.ProcessSDKInitResult(enum_, success, extra);
                    m_initeCallback?.Invoke(enum_, success, extra);
                }
            }

            /// <summary>
            /// Pending share callbacks keyed by message id, registered in ShareContent and looked
            /// up in Receive_ShareContentResult.
            /// </summary>
            private static PELTARO.API.APICallbackResolver<Action<APIResult>> s_shareContentCallbackResolver = new PELTARO.API.APICallbackResolver<Action<APIResult>>();
        }
    }


}
