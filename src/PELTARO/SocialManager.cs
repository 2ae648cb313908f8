/*
 * Manages the social SDK infos through BaseManager and carries out sharing requests. Each share
 * call passes DispatchCall a method-name prefix such as "PostImage_" with its arguments, and the
 * private handlers below are named with that prefix followed by an SDK info class name. Each SDK
 * info subclass sets its platform and type values and may override IsSocialTypeEnabled. Only
 * CoconutForumSocialSDKInfo reports a type as enabled, and only its own type while active. Members
 * marked Obsolete with true cannot be called, because any call to them fails to compile.
 */
using UnityEngine;
using System.Collections;
using PELTARO;
using System;
using Beebyte.Obfuscator;

namespace PELTARO
{
    [Serializable]
    public class SocialManager : BaseManager<SocialManager, SocialSDKInfo, SocialSDKEnum>, IProtocolManager, PELTARO.API.IAPIReceiver
    {
        public const string KEY_MSDK_MEDIA_TAG_NAME = "mediaTagName";
        public const string KEY_MSDK_MESSAGE_EXT = "messageExt";
        public const string KEY_MSDK_MEDIA_ACTION = "mediaAction";

        public string Protocol_Method_GetSDKId
        {
            get
            {
                return "GetSDKId";
            }
        }
        public string Protocol_Method_SDKInit
        {
            get
            {
                return "SDKInit";
            }
        }

        public ProtocolCategory Protocol_Category { get { return ProtocolCategory.Social; } }
        /// <summary>
        /// The callback is ignored and only InitManager runs.
        /// </summary>
        [Obsolete("Call PELTAROSocial.Init() instead", true)]
        public void Init(Action<SocialSDKInfo, ResultEnum, System.Collections.Hashtable> callback)
        {
            InitManager();
        }

        #region Share
        [Obsolete("Call PELTAROSocial.ShareContent() instead", true)]
        public void ShareImage(SocialType type, ShareImageContent content, ShareResultDelegate callback)
        {
            // The "PostImage_" prefix matches the handler PostImage_CoconutForumSocialSDKInfo
            // below.
            DispatchCall("PostImage_", type, content, callback);
        }

        [Obsolete("Call PELTAROSocial.ShareContent() instead", true)]
        public void ShareStructure(SocialType type, ShareStructureContent content, ShareResultDelegate callback)
        {
            DispatchCall("PostStructure_", type, content, callback);
        }

        [Obsolete("Call PELTAROSocial.ShareContent() instead", true)]
        public void ShareLink(SocialType type, ShareLinkContent content, ShareResultDelegate callback)
        {
            DispatchCall("PostLink_", type, content, callback);
        }

        /// <summary>
        /// This is the only share-region method not marked obsolete, and it passes only the social
        /// type.
        /// </summary>
        public void OpenSocialMedia(SocialType type)
        {
            DispatchCall("OpenSocialMedia_", type);
        }
        #endregion

        [Obsolete("Call PELTAROSocial.IsSocialTypeSupported() instead", true)]
        public bool IsSocailTypeAvailable(SocialType type)
        {
            // Starts as false, so an empty set of current SDK infos gives false.
            bool enable = false;
            foreach (var sdkinfo in GetCurrentSDKInfos())
            {
                // ORs the answer from every current info. For example, a Facebook info (base,
                // always false) and an active CoconutForum info asked about CoconutForum give
                // true.
                enable |= sdkinfo.IsSocialTypeEnabled(type);
            }
            return enable;
        }

        public static void Log(object info)
        {
            BaseManagerLogger<SocialManager>.Log(info, 3);
        }

        /// <summary>
        /// The body is empty, so it does nothing and never calls its callback. The same holds for
        /// the handlers below.
        /// </summary>
        private void PostMessage_CoconutForumSocialSDKInfo(string message, Action<string> callback)
        {
        }

        private void Init_CoconutForumSocialSDKInfo(System.Collections.Hashtable args, Action<SocialSDKInfo, ResultEnum, System.Collections.Hashtable> callback)
        {
        }

        private void PostImage_CoconutForumSocialSDKInfo(SocialType type, string imagePath, string contentTxt, string site, Action<SocialResponseState, SocialType, System.Collections.Hashtable> callback)
        {
        }

        private void OpenSocialMedia_CoconutForumSocialSDKInfo(SocialType type)
        {
        }
    }

    [Serializable]
    [Skip]
    public class SocialSDKInfo : BaseSDKInfo<SocialSDKEnum>
    {

        /// <summary>
        /// An info is inactive unless the caller passes active as true.
        /// </summary>
        public SocialSDKInfo(SocialSDKEnum sdkenum, bool active = false) : base(
            sdkenum,
            active)
        {
        }
        /// <summary>
        /// Any subclass that does not override this never counts as enabled in
        /// IsSocailTypeAvailable.
        /// </summary>
        public virtual bool IsSocialTypeEnabled(SocialType socialtype)
        {
            return false;
        }

        /// <summary>Starts the SDK's side, for an active info; the base has none to start.</summary>
        public virtual void Init()
        {
        }

    }

    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.facebooksdk.PELTAROFacebookSDK", true)]
    [CISiOSSDKAttribute("PELTAROFacebookSDK")]
    [SDKBuildConfigAttribute("facebook_sdk")]
    public class FacebookSocialSDKInfo : SocialSDKInfo
    {
        public string AppID;
        /// <summary>
        /// There is no override, so this info reports every social type as disabled.
        /// </summary>
        public FacebookSocialSDKInfo() : base(
            SocialSDKEnum.FacebookSocialSDKInfo,
            false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }

    }

    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.wechat.PELTAROWeChatSDK", true)]
    [CISiOSSDKAttribute("PELTAROWeChatSDK")]
    [SDKBuildConfigAttribute("wechat_sdk")]
    public class WeChatSocialSDKInfo : SocialSDKInfo
    {
        /// <summary>
        /// Marked as SDK data for both Android and iOS, while UniversalLink below is marked for iOS
        /// only.
        /// </summary>
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string AppID;

        [CISiOSSDKData]
        public string UniversalLink;
        public WeChatSocialSDKInfo() : base(SocialSDKEnum.WeChatSocialSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }


    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.mob.PELTAROMobSDK", true)]
    [SDKBuildConfigAttribute("sharesocial_sdk")]
    [CISiOSSDKAttribute("PELTAROMobShare")]
    [PELTAROObsoleteSDKAttribute]
    public class ShareSocialSDKInfo : SocialSDKInfo
    {

        public string appkey;

        public string appsecret;

        public ShareSocialSDKInfo() : base(SocialSDKEnum.ShareSocialSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }

        /// <summary>
        /// Returns false for every type, whether or not the info is active.
        /// </summary>
        public override bool IsSocialTypeEnabled(SocialType socialtype)
        {
            return false;
        }
    }

    [Serializable]
    public class CoconutForumSocialSDKInfo : SocialSDKInfo
    {
        public string ForumURL;

        public CoconutForumSocialSDKInfo() : base(SocialSDKEnum.CoconutForumSocialSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }

        public override bool IsSocialTypeEnabled(SocialType socialtype)
        {
            // Both conditions are needed, so an inactive forum info, or a question about any other
            // type, returns false.
            if (socialtype == SocialType.CoconutForum && IsActive)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Adds no members to BaseShareContent and serves as its own content type for ShareImage.
    /// </summary>
    public class ShareImageContent : BaseShareContent
    {
        
    }
}
