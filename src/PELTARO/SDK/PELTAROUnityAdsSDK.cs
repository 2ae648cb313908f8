/*
 * Singleton that talks to the native ads plugin on its own protocol string. Init registers this
 * instance as receiver and sends the app id once. IsAdReady makes a request and reads the reply,
 * and ShowAd sends a one-way show request. Native show, finish and click events arrive through the
 * APIMethod-tagged methods; show and finish are passed to OnShow and OnFinish. Before Init,
 * readiness reports false and ShowAd does nothing.
 */
using PELTARO.API;
using UnityEngine;
using System;

namespace PELTARO.SDK
{

    [APIProtocol(PROTOCOL)]
    public class PELTAROUnityAdsSDK : SingletonClass<PELTAROUnityAdsSDK>, IAPIReceiver
    {
        public const string PROTOCOL = "com.peltaro.unityads";
        bool _isInit = false;
        public Action<bool, string> OnFinish;
        public Action<string> OnShow;

        public void Init(string appId)
        {
            if (_isInit)
                return;
            // The receiver is registered before any message is sent, so events for PROTOCOL have a
            // handler from the first request on.
            APIDispatcher.instance.registReceiver(instance, PROTOCOL);
            APIMessage msg = APIMessage.Create(PROTOCOL, "AdInit");
            msg.property("appId", appId);
            APIDispatcher.instance.send(msg);
            _isInit = true;
        }

        public bool IsAdReady(string placementId)
        {
            if (!_isInit)
                return false;
            APIMessage msgAPI = APIMessage.Create(PELTAROUnityAdsSDK.PROTOCOL, "IsAdReady");
            // A null placement id is sent as an empty string.
            msgAPI.property("placementId", placementId ?? "");
            // Uses call rather than send so that the reply can be read. A null reply counts as not
            // ready.
            APIMessage result = APIDispatcher.instance.call(msgAPI);

            if (result == null)
                return false;
            var isReady = result.getProperty<bool>("isReady");
            AdManager.Log("UnityAds IsAdReady: " + isReady + "  " + placementId);
            return isReady;
        }

        public void ShowAd(string placementId)
        {
            if (!_isInit)
                return;
            
            APIMessage msgAPI = APIMessage.Create(PROTOCOL, "ShowAd");
            msgAPI.property("placementId", placementId ?? "");
            APIDispatcher.instance.send(msgAPI);
        }

        [APIMethod("OnVideoAdShow")]
        public void OnVideoAdShow(string info)
        {
            AdManager.Log("UnityAds OnVideoAdShow, info:" + info);
            if (OnShow != null)
                OnShow(info);
        }

        [APIMethod("OnVideoAdFinish")]
        public void OnVideoAdFinish(bool success, string info)
        {
            AdManager.Log("UnityAds OnVideoAdFinish: " + success + ", info:" + info);
            if (OnFinish != null)
                OnFinish(success, info);
        }

        /// <summary>
        /// Clicks are only logged; no delegate is exposed for them.
        /// </summary>
        [APIMethod("OnVideoAdClick")]
        public void OnVideoAdClick(string info)
        {
            AdManager.Log("UnityAds OnVideoAdClick, info:" + info);
        }
    }
}
