/*
 * Connects the game to the PELTARO AdManager singleton. Init subscribes handlers to its video and
 * interstitial events and then starts it. The Play methods each store one caller callback and ask
 * the manager to show an ad, and the finish handlers pass the result to that callback and drop it.
 * Load and showing events become GameFacade notifications when a facade exists, and every query
 * and Play call checks m_inited first.
 */
using UnityEngine;
using System;
using PELTARO;

/// <summary>
/// Wraps the PELTARO AdManager. SharedInstance stays null until an instance's Awake runs. The ad
/// queries and Play calls return false or "" until Init has run.
/// </summary>
public class AdMgr : MonoBehaviour
{
    /// <summary>
    /// Starts as a no-op, so a finish event that arrives before any PlayVideo still has something
    /// to call. After the first finish it stays null until PlayVideo sets it again.
    /// </summary>
    protected System.Action<bool, string> m_playVideoCallback = delegate(bool a, string b) { };
    protected System.Action<bool> m_playInterstitialCallback = delegate(bool a) { };

    protected static AdMgr m_instance;

    protected bool m_inited = false;

    void Awake()
    {
        m_instance = this;
    }
    public static AdMgr SharedInstance { get { return m_instance; } }

    public void Init() {
        if (!m_inited)
        {
            AdManager.Log("[AdMgr]: Init");
            // Removing each handler before adding it keeps this instance from being attached twice
            // to the same event.
            AdManager.instance.EventVideoLoaded -= onVideoLoaded;
            AdManager.instance.EventVideoFinish -= onVideoFinish;
            AdManager.instance.EventVideoShowing -= onVideoShowing;
            AdManager.instance.AnalysisSuccessRate -= AnalysisSuccessRate;
            AdManager.instance.EventInterstitialFinish -= onInterstitialFinish;
            AdManager.instance.EventInterstitialLoaded -= onInterstitialLoaded;
            AdManager.instance.EventInterstitialShowing -= onInterstitialShow;

            AdManager.instance.EventVideoLoaded += onVideoLoaded;
            AdManager.instance.EventVideoFinish += onVideoFinish;
            AdManager.instance.EventVideoShowing += onVideoShowing;
            AdManager.instance.AnalysisSuccessRate += AnalysisSuccessRate;
            AdManager.instance.EventInterstitialFinish += onInterstitialFinish;
            AdManager.instance.EventInterstitialLoaded += onInterstitialLoaded;
            AdManager.instance.EventInterstitialShowing += onInterstitialShow;
			AdManager.instance.Init();
			m_inited = true;
		}
    }

    private void AnalysisSuccessRate(string rate) {
    }
    void onVideoLoaded(AdLoadResult result)
    {
        if (GameFacade.Instance != null)
        {
            // Readiness is asked of the manager again rather than read from the load result. With
            // no GameFacade the event is dropped.
            bool isShowVideo = AdManager.instance.IsVideoReady(null);
            GameFacade.Instance.SendNotification("18-11", isShowVideo);
        }
    }

    void onVideoShowing(string adtype)
    {
        if (GameFacade.Instance != null)
        {
            // EventsInfo maps this action to category "AD", and the ad type becomes the label with
            // value 1.
            GameFacade.Instance.SendNotification("17-01", new EventsInfo("VideoAdConfirmedStart", adtype));
        }
    }

    void onVideoFinish(AdFinishResult res)
    {
        Debug.Log(">>finish " + res.AdNetwork);

        if (m_playVideoCallback != null)
        {
            m_playVideoCallback(res.IsSuccess, res.AdNetwork);
        }
        // Clearing after the call means each stored callback fires at most once. A second finish
        // without a new PlayVideo calls nothing.
        m_playVideoCallback = null;
    }

    void onInterstitialLoaded(AdLoadResult result)
    {

    }
    void onInterstitialShow(string adtype)
    {
    }

    void onInterstitialFinish(AdFinishResult res)
    {
        if (m_playInterstitialCallback != null)
        {
            m_playInterstitialCallback(res.IsSuccess);
        }
        m_playInterstitialCallback = null;
    }

    public bool HasVideoAd { get {
        if (!m_inited) {
            PELTARO.AdManager.Log("not init");
            return false;
        }
            return AdManager.instance.IsVideoReady(null);
    } }
    public bool IsShowingVideoAd { get {
        if (!m_inited) {
            PELTARO.AdManager.Log("not init");
            return false;
        }
            return AdManager.instance.IsShowingVideoAd();
        } }

    public bool HasInterstitialAd { get {
        if (!m_inited) {
            return false;
        }
            return AdManager.instance.IsInterstitialReady(null);
        } }

    public string PlayInterstitial(System.Action<bool> finishcallback)
    {
        // HasInterstitialAd already returns false before Init, so the m_inited test only
        // short-circuits. On refusal the callback is not stored and is never called.
        if (!m_inited || !HasInterstitialAd)
            return "";
        m_playInterstitialCallback = finishcallback;
        return AdManager.instance.ShowInterstitial(null);
    }
    public string PlayVideo(System.Action<bool, string> finishCallback)
    {
        // An empty string means nothing was shown; otherwise the supplier of the shown video is
        // returned. Calling again while an earlier video is pending replaces that earlier
        // callback.
        if (!m_inited || !HasVideoAd)
            return "";
        m_playVideoCallback = finishCallback;
        return AdManager.instance.ShowVideoWithExtraInfo(null).Supplier;
    }
    public void ClearVideoCache()
    {
    }
    public void OnOrientationChange(int orientation)
    {
    }
}
