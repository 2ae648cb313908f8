/*
 * Connects the Mintegral bridge PELTAROMintegralAd to AdManager under the Mobvista name. Init
 * registers the bridge with APIDispatcher as com.peltaro.mintegral and builds an AdRequestProxy
 * that calls RequestVideoAd. It reads MobvistaAdSDKInfo for the video unit id and passes the info,
 * provider name and proxy to the bridge. IsVideoReady asks the bridge by message and emits a new
 * load request when no ad is ready. Regaining app focus resets the proxy's retry state and
 * requests again. ShowVideo logs an analytics start and sends the show message.
 */
using UnityEngine;

namespace PELTARO
{
    public class MobvistaProvider : AdProvider,IAdProviderVideo
    {
        static MobvistaProvider mInst;

        bool mInited = false;

        string m_videoUnit;
        AdRequestProxy m_videoReqProxy;

        public override string ProviderName
        {
            get { return "Mobvista"; }
        }

        public static MobvistaProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new MobvistaProvider();
                }
                return mInst;
            }
        }

        public override string SDKInfoName
        {
            get
            {
                return "MobvistaAdSDKInfo";
            }
        }

        MobvistaAdSDKInfo sdkinfo;

        public override void Init()
        {
            if (mInited)
            {
                return;
            }

            var cismobvistaad = SingletonClass<PELTARO.SDK.PELTAROMintegralAd>.instance;
            SingletonMonoBehaviourClass<PELTARO.API.APIDispatcher>.instance.registReceiver(cismobvistaad, "com.peltaro.mintegral", null);
            // The proxy is built before InitSDK because the bridge receives it as an argument.
            this.m_videoReqProxy = new AdRequestProxy("Video-Mintegral", RequestVideoAd, 5, 15, 30f, 150f);
            sdkinfo = SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.MobvistaAdSDKInfo) as MobvistaAdSDKInfo;
            // Cached so that each load request reuses this unit id without reading sdkinfo again.
            m_videoUnit = sdkinfo.AdUnitIdVideo;
            cismobvistaad.InitSDK(sdkinfo, this.ProviderName,this.m_videoReqProxy );

            mInited = true;
        }





        public bool IsVideoReady(string placement)
        {
            // The call returns a response object or null; a null response counts as not ready.
            var result = PELTAROMintegralAdProtocol<PELTARO.SDK.PELTAROMintegralAd>.Send_IsVideoAdReady("com.peltaro.mintegral",placement);
            bool flag = false;
            if (result != null)
            {
                flag = result.getProperty<bool>("ready");
            }
            if (!flag)
            {
                this.m_videoReqProxy.emitRequest();
            }
            return flag;
        }

        private void RequestVideoAd()
        {
            PELTAROMintegralAdProtocol<PELTARO.SDK.PELTAROMintegralAd>.Send_LoadVideoAd("com.peltaro.mintegral", m_videoUnit);
        }

        public override void onApplicationFocused(bool isFocus)
        {
            // The null check covers focus changes that arrive before Init has built the proxy;
            // losing focus does nothing.
            if (isFocus)
            {
                if (this.m_videoReqProxy != null)
                {
                    this.m_videoReqProxy.resetRetryStatus();
                    this.m_videoReqProxy.emitRequest();
                }
            }
        }


        public AdSDKEnum ShowVideo(string placement)
        {
            // The start event is logged before the show message is sent, so it is recorded whether
            // or not the show then succeeds.
            AdAnalysis.EventVideoStart(ProviderName, ProviderName, sdkinfo.AdUnitIdVideo, sdkinfo.AppId);

            PELTAROMintegralAdProtocol<PELTARO.SDK.PELTAROMintegralAd>.Send_ShowVideoAd("com.peltaro.mintegral",placement);
            return AdSDKEnum.MobvistaAdSDKInfo;
        }
    }
}
