/*
 * Connects an SMS verification provider to the API dispatcher. The SDK info class holds an app id
 * and key from configuration and, on Init, creates one shared receiver and registers it for the
 * SMS category. The receiver answers dispatcher calls for its SDK id, its supported verify types
 * and a fixed country code list, and stores the id and key sent in the init message. It turns each
 * verification request into a JSON POST and maps the reply to a success or a numbered error
 * result. Init must run before requests arrive, and the init message must carry the id and key, or
 * the request headers hold null values.
 */
using System.Collections;
using System.Collections.Generic;
using PELTARO.API;
using UnityEngine.Networking;
using UnityEngine;
using System;
using System.Text;
using Newtonsoft.Json;
using System.IO;


namespace PELTARO
{
    [Serializable]
    public class LeanSMSSDKInfo : SMSSDKInfo
    {
        [JsonIgnore]
        private static readonly string Request_Url = "https://api.leancloud.cn/1.1/requestSmsCode";

        [SDKInfoField]
        public string APP_ID;
        [SDKInfoField()]
        public string APP_KEY;

        /// <summary>
        /// Static, so one receiver is shared by every instance of this class; it stays null until
        /// the first Init call.
        /// </summary>
        private static LeanSMSImpl s_leanSMSImpl;

        public LeanSMSSDKInfo() : base(SMSSDKEnum.LeanSMSSDKInfo, false)
        {
            AvailablePlatform = SDKAvailablePlatform.UWP|SDKAvailablePlatform.Android;
            AvailableType = PELTAROAvailableSDKType.Size;
        }

        public override string ProviderName => "leancloud";

        public override string DefaultTemplate => "phone_verify";

        public override void Init()
        {
            // Keeps a second receiver from being registered when Init is called again on this or
            // another instance.
            if (s_leanSMSImpl == null)
            {
                s_leanSMSImpl = new LeanSMSImpl();
                APIDispatcher.instance.RegistRemoteReceiver(s_leanSMSImpl, LeanSMSImpl.PROTOCOL_SDK,
                    new List<string>() { ProtocolCategory.SMS.ToString() });
            }
        }

        private class ClientDownHandler : DownloadHandlerScript
        {
            public delegate void Finished();
            public event Finished onFinished;

            private string content = null;

            protected override void CompleteContent()
            {
                base.CompleteContent();
                if (onFinished != null) onFinished();
            }

            protected override bool ReceiveData(byte[] data, int dataLength)
            {
                content = Encoding.UTF8.GetString(data);
                return true;
            }

            protected override string GetText()
            {
                return content;
            }
        }

        [APIProtocol(PROTOCOL_SDK)]
        public class LeanSMSImpl : CISSMSSDKImpl, IAPIReceiver
        {
            public const string PROTOCOL_SDK = "com.peltaro.leansms";
            /// <summary>
            /// Sent unchanged on every country code refresh; nothing here fetches or changes the
            /// list.
            /// </summary>
            private readonly List<CISSMSCountryCode> countryCodes = new List<CISSMSCountryCode>()
            {
                new CISSMSCountryCode(){zone="1"},
                new CISSMSCountryCode(){zone="86"},
                new CISSMSCountryCode(){zone="886"},
                new CISSMSCountryCode(){zone="81"},
                new CISSMSCountryCode(){zone="852"},
                new CISSMSCountryCode(){zone="853"}
            };

            /// <summary>
            /// Filled by Receive_SDKInit and read by SendSMS for the request headers; both stay
            /// null until an init message carries them.
            /// </summary>
            private string APP_KEY;
            private string APP_ID;

            public override APIMessage Receive_GetSDKId(ProtocolCategory category)
            {
                long msgId = APIDispatcher.ContextMsgId;
                APIMessage result = Ret_GetSDKId(msgId,PROTOCOL_SDK,"LeanSMSSDKInfo");
                result.setMsgId(msgId);
                return result;
            }

            public override void Receive_SDKInit(Hashtable data, ProtocolCategory category)
            {
                // A null init payload leaves earlier values in place, and success is still
                // reported below.
                if (data != null)
                {
                    // The as-casts turn a missing or non-string value into null instead of
                    // throwing.
                    APP_ID = data.GetValue("APP_ID") as string;
                    APP_KEY = data.GetValue("APP_KEY") as string;
                }
                Send_SDKInitResult(APIDispatcher.ContextMsgId, PROTOCOL,"LeanSMSSDKInfo",true);
            }

            public override APIMessage Receive_GetSupportedVerifyType()
            {
                return Ret_GetSupportedVerifyType(APIDispatcher.ContextMsgId, PROTOCOL_SDK, 
                    new List<CISSMSVerifyType>(){CISSMSVerifyType.SMS});
            }

            public override void Receive_RefreshSMSCountryCode()
            {
                Send_RefreshSMSCountryCodeResult(APIDispatcher.ContextMsgId,PROTOCOL,countryCodes);
            }

            public override void Receive_RequestVerification(CISSMSVerifyType type, string zone, string phone, string template, 
                Hashtable extra)
            {
                // Read now, before the asynchronous send, so the reply built later in the callback
                // is tagged with this request's id.
                long msgId = APIDispatcher.ContextMsgId;
                SendSMS(zone, phone,template, extra, delegate (APIResult result) {
                    if (result.success)
                    {
                        CISSMSVerificationResult r = new CISSMSVerificationResult();
                        r.zone = zone;
                        r.phone = phone;
                        r.provider = "leancloud";
                        r.usedType = type;
                        Send_RequestVerificationResult(msgId, PROTOCOL, APIResult<CISSMSVerificationResult>.Success(r));
                    }
                    else
                    {
                        Send_RequestVerificationResult(msgId, PROTOCOL, APIResult<CISSMSVerificationResult>.Error(result.error));

                    }
                });
            }

            public void SendSMS(string zone, string phone, string template, Hashtable extra, Action<APIResult> callback)
            {
                SMSManager.Log("Lean SMS sendSMS:" + template);
                // A null or empty template falls back to the same value that DefaultTemplate
                // returns.
                if(string.IsNullOrEmpty(template)) template = "phone_verify";
                var headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");
                headers.Add("X-LC-Id", APP_ID);
                headers.Add("X-LC-Key", APP_KEY);

                var reqData = new Hashtable();
                // Zone and phone are joined with no separator or plus sign, so zone "86" and phone
                // "12345" are sent as "8612345".
                reqData.Add("mobilePhoneNumber", zone + phone);
                reqData.Add("template", template);
                // extra may be null; it must not repeat mobilePhoneNumber or template,
                // because Hashtable.Add throws on a duplicate key; that failure throws here,
                // before the try block.
                if (extra != null) foreach (var k in extra.Keys)
                {
                    reqData.Add(k, extra[k]);
                }

                var json = JsonConvert.SerializeObject(reqData);
                var bodyData = Encoding.UTF8.GetBytes(json);

                try
                {
                    var webreqeust = PELTAROWebRequest.Create("POST", Request_Url, bodyData, headers, 30);
                    webreqeust.send(delegate (PELTAROWebResponse resp)
                    {
                        if (resp != null)
                        {
                            var respString = resp.Text;
                            if (!string.IsNullOrEmpty(respString))
                            {
                            Hashtable obj;
                            // A body that is not valid JSON is reported like an unrecognized
                            // reply: 8300 with detail -4.
                            try { obj = JsonConvert.DeserializeObject<Hashtable>(respString); }
                            catch (JsonException) { callback(APIResult.Error(8300, null, -4)); return; }
                                // Success needs both status 200 and an empty JSON object; a 200
                                // reply with any field falls through to the code checks.
                                if (resp.responseCode == 200 && obj != null && obj.Count == 0)
                                {
                                    callback(APIResult.Success());
                                }
                                else if (obj.ContainsKey("code") && obj["code"].ToString() == "127")
                                {
                                    // Reply code 127 maps to 8303/-2 and 601 to 8302/-3; the code
                                    // is compared as text, so numeric and string values in the
                                    // JSON both match.
                                    callback(APIResult.Error(8303, null, -2));
                                }
                                else if (obj.ContainsKey("code") && obj["code"].ToString() == "601")
                                {
                                    callback(APIResult.Error(8302, null, -3));
                                }
                                else
                                {
                                    // Any other reply, including a non-200 status with no
                                    // recognized code, gives the generic 8300 with detail -4.
                                    callback(APIResult.Error(8300, null, -4));
                                }
                            }
                            else
                            {
                                // The last argument tells the failure points apart: -5 for an
                                // empty body, -6 for no response object, -8 for a thrown
                                // exception.
                                callback(APIResult.Error(8300, null, -5));
                            }
                        }
                        else
                        {
                            callback(APIResult.Error(8300, null, -6));
                        }
                    });
                }
                catch (Exception ex)
                {
                    // An exception while creating or starting the request is reported through the
                    // callback with its message, not rethrown to the caller.
                    callback(APIResult.Error(8300, ex.Message, -8));
                }
            }
        }
    }
}
