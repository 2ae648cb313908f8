/*
 * Sets up a local social SDK for both editors, Android and iOS. Init registers one static receiver
 * with the dispatcher. For protocol queries, the receiver returns a reply tagged with the
 * dispatcher's current context message id. Init and share outcomes are pushed back through the
 * dispatcher's onReceive on the shared social protocol instead. Share outcomes are delayed one
 * frame by a coroutine, so the message id has to be captured before that coroutine starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELTARO.API;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    [Serializable]
    public class DummySocialSDKInfo : SocialSDKInfo
    {
        public string dummystring;

        public DummySocialSDKInfo() : base(SocialSDKEnum.DummySocialSDKInfo, false)
        {
            // The platform values are combined with bitwise OR, so this is one flag set naming all
            // four platforms.
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.Android | RuntimePlatform.IPhonePlayer;
            AvailableType = ModuleType.Social;
        }

        /// <summary>Registers the Dummy social SDK's side under the Social category, once.</summary>
        public override void Init()
        {
            // The field is static, so the receiver is created and registered only once, however
            // many instances call Init. Without this check, each call would register another
            // receiver for the same protocol.
            if (s_impl == null)
            {
                s_impl = new DummySocialImpl();
                APIDispatcher.instance.RegistRemoteReceiver(s_impl, DummySocialImpl.PROTOCOL_SDK, new List<string> { ProtocolCategory.Social.ToString() });
            }
        }

        private static DummySocialImpl s_impl;

        /// <summary>
        /// Stand-in for the social networks (hosts not rebuilt here), as the Dummy login, ads and store are: every
        /// network takes every share type, and a share with content completes a frame later (when the network's app
        /// would hand back), answered on the social protocol under the share's message id.
        /// </summary>
        [APIProtocol(PROTOCOL_SDK)]
        public class DummySocialImpl : IAPIReceiver
        {
            public const string PROTOCOL_SDK = "com.peltaro.dummysocial";
            /// <summary>
            /// Pushed results use the shared social protocol, not PROTOCOL_SDK, so their method
            /// names match the SDKInitResult and ShareContentResult handlers declared on
            /// PELTAROSocialManagerProtocol.
            /// </summary>
            const string PROTOCOL = PELTAROSocialManagerProtocol<DummySocialImpl>.PROTOCOL;

            /// <summary>
            /// Builds a reply under this SDK's own protocol and tags it with the id of the message
            /// currently being handled.
            /// </summary>
            static APIMessage Ret(string method)
            {
                return APIMessage.Create(PROTOCOL_SDK, method).setMsgId(APIDispatcher.ContextMsgId);
            }

            [APIMethod("GetSDKId")]
            public APIMessage Receive_GetSDKId(ProtocolCategory category)
            {
                return Ret("GetSDKId").property("id", SocialSDKEnum.DummySocialSDKInfo.ToString());
            }

            [APIMethod("SDKInit")]
            public void Receive_SDKInit(Hashtable data, ProtocolCategory category)
            {
                // Reports success whatever the data holds, and sends the result through onReceive
                // rather than returning it.
                APIMessage msg = APIMessage.Create(PROTOCOL, "SDKInitResult").property("sdkId", SocialSDKEnum.DummySocialSDKInfo.ToString()).property("success", true);
                APIDispatcher.instance.onReceive(msg.setMsgId(APIDispatcher.ContextMsgId));
            }

            [APIMethod("GetSupportedSocialTypes")]
            public APIMessage Receive_GetSupportedSocialTypes()
            {
                // Every network except Unknown. For example, if the enum held Unknown plus two
                // networks, the result would hold those two.
                PELTAROSocialType[] all = ((PELTAROSocialType[])Enum.GetValues(typeof(PELTAROSocialType))).Where(t => t != PELTAROSocialType.Unknown).ToArray();
                return Ret("GetSupportedSocialTypes").property("result", APIResult<PELTAROSocialType[]>.Success(all));
            }

            [APIMethod("GetSupportedShareTypes")]
            public APIMessage Receive_GetSupportedShareTypes(PELTAROSocialType socialType)
            {
                // Every share type value is returned for any socialType, with nothing filtered
                // out, unlike the social-type list above.
                return Ret("GetSupportedShareTypes").property("result", APIResult<PELTAROShareType[]>.Success((PELTAROShareType[])Enum.GetValues(typeof(PELTAROShareType))));
            }

            [APIMethod("ShareContent")]
            public void Receive_ShareContent(PELTAROSocialType socialType, PELTAROShareType shareType, PELTAROShareContent content)
            {
                // Read now, while this message is being handled. The coroutine's later step runs a
                // frame after this call returns.
                long msgId = APIDispatcher.ContextMsgId;
                // A null content gives ParamInvalid. Any non-null content succeeds, whatever the
                // social or share type.
                APIResult result = content == null ? APIResult.Error(APICommonError.ParamInvalid) : APIResult.Success();
                APIDispatcher.instance.StartCoroutine(Answer(msgId, result));
            }

            static IEnumerator Answer(long msgId, APIResult result)
            {
                // Waits one frame, so the ShareContentResult arrives only after
                // Receive_ShareContent has returned.
                yield return null;
                APIDispatcher.instance.onReceive(APIMessage.Create(PROTOCOL, "ShareContentResult").property("result", result).setMsgId(msgId));
            }
        }
    }
}
