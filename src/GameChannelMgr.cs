/*
 * Works out which channel and sub channel the build is running on, finds the matching entry in the
 * channel settings file, and exposes that entry's switches and values through read-only
 * properties. A lazily created shared instance does all of this once, in its constructor. The
 * channel name is parsed into CHANNELS, the sub channel ID picks the config entry, and the in-app
 * purchase list is then loaded from a file named by that entry. Nearly every property reads the
 * chosen config on each access; the announcement and green switches also ask the remote config
 * proxy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameChannelMgr
{
    //game channel
    public enum CHANNELS
    {
        iOS,
        GooglePlay,
        Tencent,
        ChineseSMS_Payment,
        ChineseSpecialPayment,
        GameWorks,
        ChineseOfficial,
        NewChinaAndroid,
        Amazon,
    }

    static GameChannelMgr m_instance;
    /// <summary>
    /// The first access builds the instance, so the settings files are read at that moment and not
    /// again.
    /// </summary>
    public static GameChannelMgr SharedInstance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameChannelMgr();
            }
            return m_instance;
        }
    }

    private ChannelConfigVO m_config; //渠道配置
    private CHANNELS m_currentChannel;
    private string m_subChannelID = "";
    private List<IapItemVO> m_iapItems = new List<IapItemVO>();
    public GameChannelMgr()
    {
        // Enum.Parse throws if the channel string is not the name of a CHANNELS member.
        m_currentChannel = (CHANNELS)System.Enum.Parse(typeof(CHANNELS), GameChannel.Channel);
        m_subChannelID = GameChannel.SubChannel;

        List<ChannelConfigVO> s = GameUtils.DeserializeJsonFile<List<ChannelConfigVO>>("Settings/ChannelConfigVO", false);
        // The first entry whose m_id equals the sub channel ID is used, and any later entries with
        // the same ID are ignored.
        for (int i = 0; i < s.Count; i++)
        {
            ChannelConfigVO channelVO = s[i];
            if (channelVO.m_id == m_subChannelID)
            {
                m_config = channelVO;
                break;
            }
        }
        s.Clear();
        // This must run after m_config is chosen, because the IAP file name and the ID list both
        // come from it.
        InitIapItems();
        Debug.Log("current channel is: " + m_currentChannel.ToString());
        Debug.Log("current sub channel is: " + m_subChannelID);
    }
    
    private void InitIapItems()
    {
        // The file name is read from the chosen config and prefixed with the Settings folder.
        m_iapItems = GameUtils.DeserializeJsonFile<List<IapItemVO>>("Settings/" + IapItemFileName, false);
        string[] ids = IapItemIDs;
        for (int i = 0; i < m_iapItems.Count; i++)
        {
            // IDs are matched to items by position. With five items and three IDs, items 0 to 2
            // get IDs, items 3 and 4 keep the m_smsId read from the file, and any extra IDs are
            // dropped.
            if (i < ids.Length)
            {
                m_iapItems[i].m_smsId = ids[i];
            }
        }
        // The display price refresh starts only after every ID assignment is done.
        for (int i = 0; i < m_iapItems.Count; i++)
        {
            m_iapItems[i].RefreshDesplayPrice();
        }
        ids = null;
    }
    public CHANNELS CurrentChannel { get { return m_currentChannel; } }
    public string CurrentSubChannelID { get { return m_subChannelID; } }

    /// <summary>
    /// This is false both when the config has no array and when the array is empty.
    /// </summary>
    public bool AllowVideoAD { get { return CurrentVedioAd != null && CurrentVedioAd.Length > 0; } }//这个渠道有没有视频广告
    public string CurrentChannelId { get { return m_config.m_id; } }
    public VedioAdType[] CurrentVedioAd { get { return m_config.VidelAds; } }//使用视频广告的哪个类型
    public bool AllowFullScreenAD { get { return CurrentFullScreenAD != null && CurrentFullScreenAD.Length > 0; } }
    public FullScreenAdType[] CurrentFullScreenAD { get { return m_config.FullScreenAds; } }

    public bool AllowGiftpack { get { return m_config.AllowGiftpack; } }
    public int ShopItemCount { get { return m_config.ShopItemCount; } }//获取道具item的最大数量
    public bool AllowOutsideLink {get { return m_config.AllowOutsideLink; }}
	public bool AllowKTPlay { get { return m_config.AllowKTPlay; } }
    /// <summary>
    /// Both the config flag and simplified Chinese localization must be on.
    /// </summary>
    public bool AllowHealthGameLogo { get { return m_config.AllowHealthGameLogo && LocalizeMgr.SharedInstance.IsSChinese; } }
    
    /// <summary>
    /// The config's color string is parsed again on every read, starting at offset 0.
    /// </summary>
    public Color ChannelColor { get { return NGUIText.ParseColor(m_config.ChannelColor, 0); } }
    public string ChannelMark { get { return m_config.ChannelMark; } }
    public string ChannelName { get { return m_config.ChannelName; } }
    public bool UseGlobalGiftpack { get { return m_config.UseGlobalGiftpack; } }
    public bool AllowPopUp { get { return m_config.AllowPopUp; } }
    public string RemoteConfigPath { get { return m_config.RemoteConfigPath; } }
    public bool AllowContinueIAPCheatTest { get { return m_config.AllowContinueIAPCheatTest; } }
    public bool AllowSodaWorldAD { get { return m_config.AllowSodaWorldAD; } }
    public bool AllowRewardedWall { get { return m_config.AllowRewardedWall; } }
    public bool AllowRating { get { return m_config.AllowRating; } }
    public bool AllowCodeRedeem { get { return m_config.AllowCodeRedeem; } }
    public bool AllowMoreGameBtn { get { return m_config.AllowMoreGameBtn; } }
    public bool AllowGameCenter { get { return m_config.AllowGameCenter; } }
    public bool AllowGooglePlayGameServises { get { return m_config.AllowGooglePlayGameServises; } }
    public PaymentType PaymentType { get { return m_config.PaymentType; } }
    public LoginType LoginType { get { return m_config.LoginType; } }
    public string IapItemFileName { get { return m_config.IapItemFileName; } }
    public string[] IapItemIDs { get { return m_config.IapItemIDs; } }
    public bool AllowWatchSickroom { get { return m_config.AllowWatchSickroom; } }
    public bool AllowAnnc { get { 
            RemoteConfigProxy remoteconfigProxy = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
            // The answer comes from the remote switch whose name is stored in the config's
            // AnncSwitch, with false passed as the second argument.
            return remoteconfigProxy.IsEnable(m_config.AnncSwitch, false);
        } }

    public bool IsGreenSwitch { get
        {
            RemoteConfigProxy remoteconfigProxy = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
            // If the config flag is set, the result is true without asking the proxy. Otherwise a
            // missing proxy gives false.
            return m_config.GreenSwitch || (remoteconfigProxy != null && remoteconfigProxy.IsEnable("GreenSwitch", true));
        }
    }

    public List<IapItemVO> IapItems { get { return m_iapItems; } }
    public string UMengChannelID { get { return m_config.UMengChannelID; } }

    public bool WeChatGiftPack { get { return m_config.WeChatGiftPack; } }//是否允许微信充值
    public bool AllowIAP { get { return m_config.AllowIAP; } }//是否允许内购
    public bool AllowShare { get { return m_config.AllowShare; } }//允许微信分享截图
}
