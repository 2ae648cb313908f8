using System.Collections.Generic;



/// <summary>
/// Base contract for the older ad interfaces below. Each provider reports its SDK and the platforms
/// it supports.
/// </summary>
[System.Obsolete("Use PELTARO.AdProvider instead")]
public interface AdProviderBase
{

    void Init();
    PELTARO.AdSDKEnum SDKenum
    {
        get;
    }

    List<UnityEngine.RuntimePlatform> AvaliablePlatfroms
    {
        get;
    }
}

namespace PELTARO
{
    /// <summary>
    /// Interstitial provider contract. Load before show. IsInterstitialReady tells you whether a
    /// show can go ahead.
    /// </summary>
    [System.Obsolete("use PELTARO.IAdProviderInterstitial instead.")]
    public interface AdProviderInterstitial : AdProviderBase
    {

        /// <summary>
        /// Loads the interstitial.
        /// </summary>
        /// <param name="placement">Placement.</param>
        void LoadInterstitial(string placement = null);

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        /// <param name="placement">Placement.</param>
        void ShowInterstitial(string placement = null);

        /// <summary>
        /// Gets a value indicating whether this instance is interstitial ready.
        /// </summary>
        /// <value><c>true</c> if this instance is interstitial ready; otherwise, <c>false</c>.</value>
        bool IsInterstitialReady
        {
            get;
        }

        /// <summary>
        /// The on interstitial finished.
        /// </summary>
        event System.Action<bool, M_InterstitialProvider, string> OnInterstitialFinished;

        /// <summary>
        /// The on interstitial load complete.
        /// </summary>
        event System.Action<bool, M_InterstitialProvider, string> OnInterstitialLoadComplete;

        /// <summary>
        /// Gets the interstitial provider.
        /// </summary>
        /// <value>The interstitial provider.</value>
        M_InterstitialProvider InterstitialProvider
        {
            get;
        }

    }

    /// <summary>
    /// 激励视频广告
    /// </summary>
    [System.Obsolete("use PELTARO.IAdProviderVideo instead.")]
    public interface AdProviderVideo : AdProviderBase
    {

        /// <summary>
        /// Loads the video.
        /// </summary>
        /// <param name="placement">Placement.</param>
        void LoadVideo(string placement = null);

        /// <summary>
        /// Shows the video.
        /// </summary>
        /// <param name="placement">Placement.</param>
        void ShowVideo(string placement = null);

        /// <summary>
        /// Gets a value indicating whether this instance is video ready.
        /// </summary>
        /// <value><c>true</c> if this instance is video ready; otherwise, <c>false</c>.</value>
        bool IsVideoReady
        {
            get;
        }

        /// <summary>
        /// 视频是否准备好了.
        /// </summary>
        /// <returns><c>true</c>, if video ready was ised, <c>false</c> otherwise.</returns>
        /// <param name="placement">Placement.</param>
        bool isVideoReady(string placement= null);

        /// <summary>
        /// The on video finished.
        /// </summary>
        event System.Action<bool, M_VideoProvider, string> OnVideoFinished;

        /// <summary>
        /// Gets the video provider.
        /// </summary>
        /// <value>The video provider.</value>
        M_VideoProvider VideoProvider
        {
            get;
        }

        /// <summary>
        /// The on video load complete.
        /// </summary>
        event System.Action<bool, M_VideoProvider, string> OnVideoLoadComplete;
    }

    /// <summary>
    /// 积分墙
    /// </summary>
    [System.Obsolete("use PELTARO.IAdProviderWall instead.")]
    public interface AdProviderWall : AdProviderBase
    {

        /// <summary>
        /// Loads the wall.
        /// </summary>
        void LoadWall();

        /// <summary>
        /// Shows the wall.
        /// </summary>
        void ShowWall();

        /// <summary>
        /// Gets the wall reward.
        /// </summary>
        void GetWallReward();

        /// <summary>
        /// Spends the currency.
        /// </summary>
        /// <param name="amount">Amount.</param>
        void SpendCurrency(int amount);

        /// <summary>
        /// Gets a value indicating whether this instance is wall ready.
        /// </summary>
        /// <value><c>true</c> if this instance is wall ready; otherwise, <c>false</c>.</value>
        bool IsWallReady
        {
            get;
        }

        /// <summary>
        /// The on wall finished.
        /// </summary>
        event System.Action<bool, string, int> OnWallFinished;

        /// <summary>
        /// The on wall load complete.
        /// </summary>
        event System.Action<bool, M_WallProvider, string> OnWallLoadComplete;

        /// <summary>
        /// 奖励发放回调事件
        /// </summary>
        event System.Action<bool> OnWallRewardDelivered;

        /// <summary>
        /// Gets the wall provider.
        /// </summary>
        /// <value>The wall provider.</value>
        M_WallProvider WallProvider
        {
            get;
        }
    }
}
