/*
 * Routes phone verification requests from game code to one or more SMS SDK back ends through an
 * API dispatcher. The static CISSMS facade forwards to a singleton CISSMSImpl, which on Init
 * registers itself as the receiver for the SMS protocol category, starts the SDKs and records each
 * active SDK's priority. As each SDK reports a successful init, its supported verification types
 * are queried and cached. Later requests pick the SDKs that support the wanted type, order them by
 * priority and try them in turn until one succeeds. Each request gets a fresh message id and is
 * awaited through a TaskCompletionSource that the matching Receive_ handler completes by looking
 * that id up in a callback resolver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using PELTARO.API;

namespace PELTARO
{
    /// <summary>
    /// Public entry point; every call except the delegates and GetSMSCountryCodes forwards to the
    /// CISSMSImpl singleton or its static Init.
    /// </summary>
    public static class CISSMS
    {
        /// <summary>
        /// Holds all SMS state in static fields, so every instance shares one set of SDK
        /// priorities, verify types and country codes. As an IAPIReceiver it gets the Receive_
        /// calls for the protocol it registers in Init.
        /// </summary>
        internal class CISSMSImpl : CISSMSManagerProtocol<CISSMSImpl>, IAPIReceiver
        {
            /// <summary>
            /// Set once by the first Init call and invoked from Receive_SDKInitResult for every SDK
            /// that reports, whether it succeeded or failed.
            /// </summary>
            private static CISSMSSDKInitCallback m_initeCallback;
            /// <summary>
            /// Guards Init against running twice. RequestVerification and RequestPreVerification
            /// also check it and refuse with NotInited until Init has finished.
            /// </summary>
            private static bool s_inited = false;
            /// <summary>
            /// Filled per SDK only after that SDK reports a successful init and its type query
            /// parses. An SDK that is missing here is never chosen by GetAllSupportSDK.
            /// </summary>
            private static Dictionary<SMSSDKEnum, List<CISSMSVerifyType>> s_supportedVerifyTypes = new();
            /// <summary>
            /// Priority per SDK for SMS requests; a higher value is tried earlier. Seeded by Init
            /// and overwritten by SetSDKPriorityTypeSMS.
            /// </summary>
            private static Dictionary<SMSSDKEnum, int> s_priorityTypeSMS = new();
            /// <summary>
            /// Priority per SDK for PhoneNumber and pre-verification requests, ordered the same way
            /// as the SMS map but kept separately so each type can rank SDKs differently.
            /// </summary>
            private static Dictionary<SMSSDKEnum, int> s_priorityTypePhoneNumber = new();
            /// <summary>
            /// Built-in country codes used before any refresh. RefreshSMSCountryCodeAsync adds to
            /// and sorts this same list in place.
            /// </summary>
            private static List<string> s_countryCode = new List<string> { "1", "86", "886", "81", "852", "853" };
            /// <summary>
            /// Returns the live list rather than a copy, so callers see codes added by a later
            /// refresh.
            /// </summary>
            public static List<string> SupportedCountryCodes => s_countryCode;
            private static bool s_countryCodeRefreshed = false;

            /// <summary>
            /// Init order matters: the receiver is registered before the SDKs are started, so init
            /// results that come back go to this class. The priority maps are seeded from the SDK
            /// info afterwards.
            /// </summary>
            public static void Init(CISSMSSDKInitCallback initCallback = null)
            {
                // A second Init call returns at once, and its callback is dropped in favour of the
                // first one.
                if (s_inited) return;
                m_initeCallback = initCallback;
                SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(SingletonClass<CISSMSImpl>.instance, PROTOCOL, new List<string>() { ProtocolCategory.SMS.ToString() });
                SingletonMonoBehaviourClass<SMSManager>.instance.ProtocolSDKInit(SingletonMonoBehaviourClass<SMSManager>.instance, PROTOCOL);
                foreach (var pair in SingletonMonoBehaviourClass<SMSManager>.instance.SDKProtocolMap)
                {
                    SMSSDKEnum sdkEnum = pair.Key;
                    var info = SingletonMonoBehaviourClass<SMSManager>.instance.GetSDKInfo(sdkEnum);
                    // Inactive SDKs or SDKs without info get no priority entry. GetAllSupportSDK
                    // then needs them to stay out of s_supportedVerifyTypes as well, or its
                    // dictionary lookup throws.
                    if (info != null && info.IsActive)
                    {
                        int priority = info.Priority;
                        // The same priority seeds both maps; the SetSDKPriorityType methods can
                        // later make them differ.
                        SetSDKPriority(sdkEnum, priority, s_priorityTypePhoneNumber);
                        SetSDKPriority(sdkEnum, priority, s_priorityTypeSMS);
                    }
                }
                s_inited = true;
            }
            /// <summary>
            /// Upsert helper: it adds the SDK or replaces its value, so setting a duplicate key
            /// never throws. A null map is ignored.
            /// </summary>
            private static void SetSDKPriority(SMSSDKEnum sdkenum, int value, Dictionary<SMSSDKEnum, int> dict)
            {
                if (dict == null) return;
                if (dict.ContainsKey(sdkenum))
                {
                    dict[sdkenum] = value;
                }
                else
                {
                    dict.Add(sdkenum, value);
                }
            }
            /// <summary>
            /// Merges the given priorities into the SMS map. SDKs not listed keep their current
            /// values, and a null or empty map changes nothing.
            /// </summary>
            public static void SetSDKPriorityTypeSMS(Dictionary<SMSSDKEnum, int> value)
            {
                if (value == null || value.Count == 0) return;
                foreach (var pair in value)
                {
                    SetSDKPriority(pair.Key, pair.Value, s_priorityTypeSMS);
                }
            }

            /// <summary>
            /// Same merge as SetSDKPriorityTypeSMS but for the PhoneNumber map that
            /// pre-verification and number verification use.
            /// </summary>
            public static void SetSDKPriorityTypePhoneNumber(Dictionary<SMSSDKEnum, int> value)
            {
                if (value == null || value.Count == 0) return;
                foreach (var pair in value)
                {
                    SetSDKPriority(pair.Key, pair.Value, s_priorityTypePhoneNumber);
                }
            }
            /// <summary>
            /// An sdkId that SMSManager does not know is ignored without calling the init callback.
            /// For a known SDK the callback runs after the verify types are resolved, so it can
            /// already rely on them.
            /// </summary>
            public override void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
            {
                var sdkenum = SMSManager.QueryManagerContainsSDK(sdkId);
                if (!sdkenum.HasValue) return;
                if (success)
                {
                    // Only a successful init queries the verify types, so an SDK that failed to
                    // start is never offered for requests.
                    ResolveVerifyType(sdkenum.Value);
                }
                m_initeCallback?.Invoke(sdkenum.Value, success, extra);
            }
            /// <summary>
            /// Runs synchronously: Send_GetSupportedVerifyType returns the reply buffer directly
            /// instead of going through a message-id callback.
            /// </summary>
            private void ResolveVerifyType(SMSSDKEnum sdkEnum)
            {
                // Keeps the first cached result, so a repeated init report for the same SDK sends
                // no second query.
                if (s_supportedVerifyTypes.ContainsKey(sdkEnum)) return;
                string protocol = SingletonMonoBehaviourClass<SMSManager>.instance.SDKProtocolMap[sdkEnum];
                var rpbuf = Send_GetSupportedVerifyType(protocol);
                List<CISSMSVerifyType> verifyTypes = null;
                // When parsing fails nothing is cached, so a later successful init report for this
                // SDK queries again.
                if (Parse_GetSupportedVerifyType(rpbuf, ref verifyTypes))
                {
                    // A successful parse with no list caches an empty list, which keeps the SDK
                    // out of every request.
                    verifyTypes = verifyTypes ?? new List<CISSMSVerifyType>();
                    // Combined is dropped because RequestVerification handles it by chaining
                    // PhoneNumber and SMS, so GetAllSupportSDK never ranks SDKs under Combined.
                    verifyTypes.Remove(CISSMSVerifyType.Combined);
                    s_supportedVerifyTypes.Add(sdkEnum, verifyTypes);
                }
                SMSManager.Log(string.Format("sdk: {0} type:{1}", sdkEnum, JsonHelper.jsonEncode(verifyTypes)));
            }
            /// <summary>
            /// Completes the pending country-code request. The dispatcher's context message id is
            /// the one SendRefreshSMSCountryCode registered, which ties this reply to its awaiting
            /// task.
            /// </summary>
            public override void Receive_RefreshSMSCountryCodeResult(List<CISSMSCountryCode> codes)
            {
                var msgid = APIDispatcher.ContextMsgId;
                var callback = m_GetSMSCountryCodeReslover.ResolveCallback(msgid);
                callback?.Invoke(codes);
            }
            /// <summary>
            /// Callback wrapper around RefreshSMSCountryCodeAsync. On any exception it still calls
            /// back with the current list, which keeps the built-in codes plus whatever was added
            /// before the failure.
            /// </summary>
            public async void RefreshSMSCountryCode(CISSMSCountryCodeUpdateCallback callback = null)
            {
                try
                {
                    var countryCode = await RefreshSMSCountryCodeAsync();
                    callback?.Invoke(countryCode);
                }
                catch (Exception e)
                {
                    SMSManager.Log("Refresh SMSCountryCode failed:" + e.Message);
                    callback?.Invoke(s_countryCode);
                }
            }
            /// <summary>
            /// Asks each SDK in turn, awaiting each reply before sending the next. New non-empty
            /// zones are appended to s_countryCode itself, because ret is the same list object.
            /// </summary>
            public async Task<List<string>> RefreshSMSCountryCodeAsync()
            {
                var ret = s_countryCode;
                var supportedTypes = SingletonMonoBehaviourClass<SMSManager>.instance.SDKProtocolMap;
                foreach (var pair in supportedTypes)
                {
                    var codes = await SendRefreshSMSCountryCode(pair.Value);
                    if (codes != null && codes.Count > 0)
                    {
                        foreach (var code in codes)
                        {
                            if (code != null)
                            {
                                var zone = code.zone;
                                // Skips blank zones and ones already present, so repeated
                                // refreshes never add duplicates.
                                if (!string.IsNullOrEmpty(zone) && !ret.Contains(zone))
                                {
                                    ret.Add(zone);
                                }
                            }
                        }
                    }
                }
                // Sorts as strings, not as numbers. For example, the defaults plus "44" become 1,
                // 44, 81, 852, 853, 86, 886.
                ret.Sort();
                return ret;
            }
            /// <summary>
            /// There is no timeout: the returned task finishes only when
            /// Receive_RefreshSMSCountryCodeResult resolves this message id.
            /// </summary>
            private async Task<List<CISSMSCountryCode>> SendRefreshSMSCountryCode(string protocol)
            {
                var msgid = APIDispatcher.genMsgId();
                var taskSource = new TaskCompletionSource<List<CISSMSCountryCode>>();
                // The callback is registered before the send, so a reply handled during
                // Send_RefreshSMSCountryCode still finds it.
                m_GetSMSCountryCodeReslover.RegisterCallback(msgid, (List<CISSMSCountryCode> result) =>
                {
                    taskSource.TrySetResult(result);
                });
                // The id is handed to the dispatcher before the send, so the reply carries the
                // same id that the callback was stored under.
                APIDispatcher.SetNextMsgId(msgid);
                Send_RefreshSMSCountryCode(protocol);
                return await taskSource.Task;
            }
            /// <summary>
            /// Completes the task that the private RequestVerification(protocol, ...) is awaiting,
            /// matched by the dispatcher's context message id.
            /// </summary>
            public override void Receive_RequestVerificationResult(APIResult<CISSMSVerificationResult> result)
            {
                var msgid = APIDispatcher.ContextMsgId;
                var callback = m_RequestVerificatioReslover.ResolveCallback(msgid);
                callback?.Invoke(result);
            }
            /// <summary>
            /// Completes the task that the private RequestPreVerification(protocol) is awaiting,
            /// matched in the same way as verification replies.
            /// </summary>
            public override void Receive_PNVPreVerificationResult(APIResult<CISSMS_PreVerificationResult> result)
            {
                var msgid = APIDispatcher.ContextMsgId;
                var callback = m_PreRequestVerificatioReslover.ResolveCallback(msgid);
                callback?.Invoke(result);
            }
            /// <summary>
            /// Returns the SDKs that list the type, highest priority first. PhoneNumber uses the
            /// phone map and every other type uses the SMS map. For example, A=5 and B=10 gives [B,
            /// A]. Ties have no fixed order because List.Sort is not stable.
            /// </summary>
            static List<SMSSDKEnum> GetAllSupportSDK(CISSMSVerifyType type)
            {
                var sdks = new List<SMSSDKEnum>();
                foreach (var pair in s_supportedVerifyTypes)
                {
                    if (pair.Value.Contains(type))
                    {
                        sdks.Add(pair.Key);
                    }
                }
                var map = type == CISSMSVerifyType.PhoneNumber ? s_priorityTypePhoneNumber : s_priorityTypeSMS;
                sdks.Sort(delegate (SMSSDKEnum x, SMSSDKEnum y)
                {
                    // Comparing y to x instead of x to y is what turns the ascending sort into a
                    // descending one.
                    return map[y].CompareTo(map[x]);
                });
                return sdks;
            }
            /// <summary>
            /// Builds the login payload from a verification result. SMS packs zone, code and phone
            /// into a JSON string under token and sets id to the phone. PhoneNumber passes the SDK
            /// token straight through. Any other type logs an error and returns an empty table.
            /// </summary>
            public Hashtable GetLoginExtraData(CISSMSVerificationResult result)
            {
                var extra = new Hashtable();
                switch (result.usedType)
                {
                    case CISSMSVerifyType.SMS:
                        // The token from the SMS result is stored under the key code, not token,
                        // inside this JSON object.
                        var token = new Hashtable() { { "zone", result.zone }, { "code", result.token }, { "phone", result.phone } };
                        extra.Add("token", Newtonsoft.Json.JsonConvert.SerializeObject(token));
                        extra.Add("provider", result.provider);
                        extra.Add("id", result.phone);
                        break;
                    case CISSMSVerifyType.PhoneNumber:
                        extra.Add("token", result.token);
                        extra.Add("provider", result.provider);
                        break;
                    default:
                        Debug.LogError("Method GetLoginData: TypeverifyType is not supported");
                        break;
                }
                return extra;
            }

            // Pre-Verify
            public async void RequestPreVerification(CISSMS_PreVerifyResultCallback callback, SMSSDKEnum? selectedSDK)
            {
                // Refuses before touching any SDK state when Init has not finished, with error
                // detail -1.
                if (!s_inited)
                {
                    callback?.Invoke(APIResult<CISSMS_PreVerificationResult>.Error(APICommonError.NotInited, "sms maanger not inited", -1));
                    return;
                }
                try
                {
                    // Exceptions from the async path come back through the callback as DevError
                    // carrying the exception message, instead of escaping the async void method.
                    var result = await RequestPreVerification(selectedSDK);
                    callback?.Invoke(result);
                }
                catch (Exception e)
                {
                    callback?.Invoke(APIResult<CISSMS_PreVerificationResult>.Error(APICommonError.DevError, e.Message, -1));
                }
            }
            // Pre-VerifyAsync
            public async Task<APIResult<CISSMS_PreVerificationResult>> RequestPreVerification(SMSSDKEnum? selectedSDK)
            {
                // Pre-verification uses the PhoneNumber-capable SDKs in PhoneNumber priority
                // order.
                var sdks = GetAllSupportSDK(CISSMSVerifyType.PhoneNumber);
                if (sdks == null || sdks.Count == 0)
                {
                    return APIResult<CISSMS_PreVerificationResult>.Error(APICommonError.NoSDKSupported);
                }
                APIResult<CISSMS_PreVerificationResult> ret = null;
                if (selectedSDK != null)
                {
                    // A selected SDK narrows the list to that one SDK. An SDK that lacks
                    // PhoneNumber support fails at once instead of falling back to the others.
                    if (sdks.Contains(selectedSDK.Value))
                    {
                        sdks = new List<SMSSDKEnum>() { selectedSDK.Value };
                    }
                    else
                    {
                        return APIResult<CISSMS_PreVerificationResult>.Error(APICommonError.NoSDKSupported);
                    }
                }
                // Tries SDKs in order and stops at the first success. If all of them fail, the
                // last SDK's failure is returned. For example, with [B, A], a failure from B
                // followed by success from A returns A's result.
                foreach (var sdk in sdks)
                {
                    string protocol = SingletonMonoBehaviourClass<SMSManager>.instance.GetSDKProtocol(sdk);
                    var info = SingletonMonoBehaviourClass<SMSManager>.instance.GetSDKInfo(sdk);
                    var result = await RequestPreVerification(protocol);
                    if (result.success)
                    {
                        return result;
                    }
                    ret = result;
                }
                return ret ?? APIResult<CISSMS_PreVerificationResult>.Error(APICommonError.NoSDKSupported);
            }
            // Verify
            public async void RequestVerification(CISSMSVerifyType type, SMSSDKEnum? selectedSDK, string zone, string phone, string template, Hashtable extra = null, CISSMSVerifyResultCallback callback = null)
            {
                // Same NotInited guard and DevError wrapping as the pre-verification wrapper, for
                // full verification.
                if (!s_inited)
                {
                    callback?.Invoke(APIResult<CISSMSVerificationResult>.Error(APICommonError.NotInited, "sms maanger not inited", -1));
                    return;
                }
                try
                {
                    var result = await RequestVerification(type, selectedSDK, zone, phone, template, extra);
                    callback?.Invoke(result);
                }
                catch (Exception e)
                {
                    callback?.Invoke(APIResult<CISSMSVerificationResult>.Error(APICommonError.DevError, e.Message, -1));
                }
            }
            // Verify async
            public async Task<APIResult<CISSMSVerificationResult>> RequestVerification(CISSMSVerifyType type, SMSSDKEnum? selectedSDK, string zone, string phone, string template, Hashtable extra = null)
            {
                switch (type)
                {
                    // Combined tries number verification first. It stops there on success with OK
                    // or ER_SMS_CANCEL, and otherwise falls back to SMS.
                    case CISSMSVerifyType.Combined:
                        {
                            var result = await RequestVerificationPhoneNumber(extra);
                            if (result.success)
                            {
                                switch (result.data.errcode)
                                {
                                    case CISSMSRetCode.ER_SMS_CANCEL:
                                    case CISSMSRetCode.OK:
                                        return result;
                                }
                            }
                            var sms_result = await RequestVerificationSMS(selectedSDK, zone, phone, template, extra);
                            if (sms_result.success)
                            {
                                return sms_result;
                            }
                            // If SMS fails only because no SMS-capable SDK exists, the earlier
                            // PhoneNumber result is returned instead, since it says more about
                            // what went wrong.
                            if (sms_result.error.code == APICommonError.NoSDKSupported.Value())
                            {
                                return result;
                            }
                            return sms_result;
                        }
                    case CISSMSVerifyType.PhoneNumber:
                        {
                            return await RequestVerificationPhoneNumber(extra);
                        }
                    case CISSMSVerifyType.SMS:
                        {
                            return await RequestVerificationSMS(selectedSDK, zone, phone, template, extra);
                        }
                    // Reaching here means the type is not Combined, PhoneNumber or SMS, and it is
                    // reported as NoSDKSupported.
                    default:
                        return APIResult<CISSMSVerificationResult>.Error(APICommonError.NoSDKSupported);
                }
            }


            /// <summary>
            /// Pending country-code callbacks keyed by message id. They are registered by
            /// SendRefreshSMSCountryCode and resolved by Receive_RefreshSMSCountryCodeResult.
            /// </summary>
            private APICallbackResolver<Action<List<CISSMSCountryCode>>> m_GetSMSCountryCodeReslover = new APICallbackResolver<Action<List<CISSMSCountryCode>>>();
            /// <summary>
            /// Pending verification callbacks keyed by message id, shared by the SMS and
            /// PhoneNumber paths.
            /// </summary>
            private APICallbackResolver<Action<APIResult<CISSMSVerificationResult>>> m_RequestVerificatioReslover = new APICallbackResolver<Action<APIResult<CISSMSVerificationResult>>>();
            /// <summary>
            /// Pending pre-verification callbacks keyed by message id.
            /// </summary>
            private APICallbackResolver<Action<APIResult<CISSMS_PreVerificationResult>>> m_PreRequestVerificatioReslover = new APICallbackResolver<Action<APIResult<CISSMS_PreVerificationResult>>>();
            /// <summary>
            /// Zone and phone are checked before any SDK is chosen, with details -1 and -2, so a
            /// missing input never reaches a provider.
            /// </summary>
            private async Task<APIResult<CISSMSVerificationResult>> RequestVerificationSMS(SMSSDKEnum? selectedSDK, string zone, string phone, string template, Hashtable extra)
            {
                if (string.IsNullOrEmpty(zone))
                {
                    return APIResult<CISSMSVerificationResult>.Error(APICommonError.ParamInvalid, "zone is null", -1);
                }
                if (string.IsNullOrEmpty(phone))
                {
                    return APIResult<CISSMSVerificationResult>.Error(APICommonError.ParamInvalid, "phone number is null", -2);
                }
                var sdks = GetAllSupportSDK(CISSMSVerifyType.SMS);
                if (sdks == null || sdks.Count == 0)
                {
                    return APIResult<CISSMSVerificationResult>.Error(APICommonError.NoSDKSupported);
                }
                APIResult<CISSMSVerificationResult> ret = null;
                // Same selection rule as pre-verification: the chosen SDK must support SMS, or the
                // call fails with NoSDKSupported.
                if (selectedSDK != null)
                {
                    if (sdks.Contains(selectedSDK.Value))
                    {
                        sdks = new List<SMSSDKEnum>() { selectedSDK.Value };
                    }
                    else
                    {
                        return APIResult<CISSMSVerificationResult>.Error(APICommonError.NoSDKSupported);
                    }
                }
                foreach (var sdk in sdks)
                {
                    string protocol = SingletonMonoBehaviourClass<SMSManager>.instance.GetSDKProtocol(sdk);
                    var info = SingletonMonoBehaviourClass<SMSManager>.instance.GetSDKInfo(sdk);
                    // A null template falls back to the SDK's own template, and an empty result
                    // then falls back to its DefaultTemplate.
                    if (template == null)
                    {
                        template = info.template;
                    }
                    if (string.IsNullOrEmpty(template))
                    {
                        template = info.DefaultTemplate;
                    }
                    var result = await RequestVerification(protocol, CISSMSVerifyType.SMS, zone, phone, template, extra);
                    // Only OK or ER_SMS_CANCEL ends the loop. Any other errcode, even on a
                    // successful transport result, moves on to the next SDK.
                    if (result.success)
                    {
                        var data = result.data;
                        if (data != null)
                        {
                            if (data.errcode == CISSMSRetCode.OK)
                            {
                                return result;
                            }
                            if (data.errcode == CISSMSRetCode.ER_SMS_CANCEL)
                            {
                                return result;
                            }
                        }
                    }
                    // Keeps the latest attempt, so the caller gets the last SDK's answer when none
                    // of them succeeds.
                    ret = result;
                }
                return ret ?? APIResult<CISSMSVerificationResult>.Error(APICommonError.NoSDKSupported);
            }
            /// <summary>
            /// Number verification needs no zone, phone or template; it sends nulls for them and
            /// accepts any PhoneNumber-capable SDK in priority order.
            /// </summary>
            private async Task<APIResult<CISSMSVerificationResult>> RequestVerificationPhoneNumber(Hashtable extra = null)
            {
                var sdks = GetAllSupportSDK(CISSMSVerifyType.PhoneNumber);
                if (sdks == null || sdks.Count == 0)
                {
                    return APIResult<CISSMSVerificationResult>.Error(APICommonError.NoSDKSupported);
                }
                APIResult<CISSMSVerificationResult> ret = null;
                foreach (var sdk in sdks)
                {
                    string protocol = SingletonMonoBehaviourClass<SMSManager>.instance.GetSDKProtocol(sdk);
                    // Stop rules match the SMS loop: OK or ER_SMS_CANCEL returns at once, and
                    // anything else tries the next SDK.
                    var result = await RequestVerification(protocol, CISSMSVerifyType.PhoneNumber, null, null, null, extra);
                    if (result.success)
                    {
                        var data = result.data;
                        if (data != null)
                        {
                            if (data.errcode == CISSMSRetCode.OK)
                            {
                                return result;
                            }
                            if (data.errcode == CISSMSRetCode.ER_SMS_CANCEL)
                            {
                                return result;
                            }
                        }
                    }
                    ret = result;
                }
                return ret ?? APIResult<CISSMSVerificationResult>.Error(APICommonError.NoSDKSupported);
            }
            // Pre-Verify
            private async Task<APIResult<CISSMS_PreVerificationResult>> RequestPreVerification(string protocol)
            {
                // Sends one pre-verification over the given protocol and awaits the reply. Like
                // the other send helpers it has no timeout.
                var msgid = APIDispatcher.genMsgId();
                var taskCompleteSource = new TaskCompletionSource<APIResult<CISSMS_PreVerificationResult>>();
                // TrySetResult leaves the task's first result in place if the same callback ever
                // fires again.
                m_PreRequestVerificatioReslover.RegisterCallback(msgid, (APIResult<CISSMS_PreVerificationResult> result) =>
                {
                    taskCompleteSource.TrySetResult(result);
                });
                APIDispatcher.SetNextMsgId(msgid);
                Send_RequestPNVPreverification(protocol);
                return await taskCompleteSource.Task;
            }
            // Verify
            private async Task<APIResult<CISSMSVerificationResult>> RequestVerification(string protocol, CISSMSVerifyType type, string zone, string phone, string template, Hashtable extra)
            {
                // Shared by the SMS and PhoneNumber paths: it registers, tags, sends and then
                // awaits, in the same order as the other send helpers.
                var msgid = APIDispatcher.genMsgId();
                var taskCompleteSource = new TaskCompletionSource<APIResult<CISSMSVerificationResult>>();
                m_RequestVerificatioReslover.RegisterCallback(msgid, delegate (APIResult<CISSMSVerificationResult> result)
                {
                    taskCompleteSource.TrySetResult(result);
                });
                APIDispatcher.SetNextMsgId(msgid);
                Send_RequestVerification(protocol, type, zone, phone, template, extra);
                return await taskCompleteSource.Task;
            }
        }

        /// <summary>
        /// Callback for SDK initialization.
        /// </summary>
        /// <param name="sdk">The SDK that finished initializing.</param>
        /// <param name="success">Whether the startup was successful.</param>
        /// <param name="extra">additional parameters.</param>
        public delegate void CISSMSSDKInitCallback(SMSSDKEnum sdk, bool success, Hashtable extra);
        /// <summary>
        /// Must run before any verification request; see CISSMSImpl.Init for the order it follows.
        /// </summary>
        public static void Init(CISSMSSDKInitCallback callback = null)
        {
            CISSMSImpl.Init(callback);
        }
        public static void SetSDKPriorityTypeSMS(Dictionary<SMSSDKEnum, int> value)
        {
            if (value != null)
            {
                var count = value.Count;
            }
        }
        public static void SetSDKPriorityTypePhoneNumber(Dictionary<SMSSDKEnum, int> value)
        {
            if (value != null)
            {
                var count = value.Count;
            }
        }
        /// <summary>
        /// Get pre-SMS authentication national area codeAPI.
        /// </summary>
        public static List<string> GetSMSCountryCodes()
        {
            // Built-in codes until a refresh adds more; the list is shared, so callers should not
            // change it.
            return CISSMSImpl.SupportedCountryCodes;
        }
        public delegate void CISSMSCountryCodeUpdateCallback(List<string> countryCode);
        /// <summary>
        /// Reports the merged, sorted country-code list, or the current list if the refresh throws.
        /// </summary>
        public static void RefreshSMSCountryCode(CISSMSCountryCodeUpdateCallback callback)
        {
            SingletonClass<CISSMSImpl>.instance.RefreshSMSCountryCode(callback);
        }
        /// <summary>
        /// Callback for the pre-verification result.
        /// </summary>
        /// <param name="result">Pre-verification result.</param>
        public delegate void CISSMS_PreVerifyResultCallback(APIResult<CISSMS_PreVerificationResult> result);
        // <!-- Pre-Verify
        /// <summary>
        /// Pre-verification.
        /// </summary>
        /// <param name="callback">Pre-verification callback</param>
        /// <param name="extra">Additional parameters, currently not used.</param>
        public static void RequestPreVerification(CISSMS_PreVerifyResultCallback callback, Hashtable extra = null)
        {
            // No SDK is selected, so every PhoneNumber-capable SDK is tried by priority.
            SingletonClass<CISSMSImpl>.instance.RequestPreVerification(callback, null);
        }
        /// <summary>
        /// Pre-verification.
        /// </summary>
        /// <param name="callback">Pre-verification callback</param>
        /// <param name="extra">Additional parameters, currently not used.</param>
        public static void RequestPreVerification(CISSMS_PreVerifyResultCallback callback, SMSSDKEnum selectedSDK, Hashtable extra = null)
        {
            // Restricts pre-verification to one SDK; if that SDK lacks PhoneNumber support the
            // result is NoSDKSupported.
            SingletonClass<CISSMSImpl>.instance.RequestPreVerification(callback, selectedSDK);
        }

        public delegate void CISSMSVerifyResultCallback(APIResult<CISSMSVerificationResult> result);
        // <!-- Verify
        /// <summary>
        /// Verify
        /// </summary>
        public static void RequestVerification(CISSMSVerifyType type, string zone, string phone, Hashtable extra, CISSMSVerifyResultCallback callback = null)
        {
            // No SDK is selected and the template is null, so each SDK's own or default template
            // applies.
            SingletonClass<CISSMSImpl>.instance.RequestVerification(type, null, zone, phone, null, extra, callback);
        }
        /// <summary>
        /// Verify
        /// </summary>
        public static void RequestVerification(CISSMSVerifyType type, SMSSDKEnum selectedSDK, string zone, string phone, string template, Hashtable extra, CISSMSVerifyResultCallback callback = null)
        {
            // Restricts the request to the selected SDK. For Combined the restriction applies only
            // to the SMS step.
            SingletonClass<CISSMSImpl>.instance.RequestVerification(type, selectedSDK, zone, phone, template, extra, callback);
        }
        /// <summary>
        /// Turns a verification result into the login table; see GetLoginExtraData for the keys
        /// used by each type.
        /// </summary>
        public static Hashtable GetLoginData(CISSMSVerificationResult result)
        {
            return SingletonClass<CISSMSImpl>.instance.GetLoginExtraData(result);
        }
    }
}
