/// <summary>
/// Per-channel settings, read from Settings/ChannelConfigVO (a JSON list); GameChannelMgr picks the
/// entry whose m_id is the current channel.
/// </summary>
public class ChannelConfigVO
{
	/// <summary>
	/// This is the key compared with the current channel, so ids should be unique within the list.
	/// </summary>
	public string m_id;
	public string ChannelName;
	public string ChannelMark;
	public string ChannelColor;
	public string UMengChannelID;
	public string RemoteConfigPath;
	public string IapItemFileName;
	public string[] IapItemIDs;
	public int ShopItemCount;
	public LoginType LoginType;
	public PaymentType PaymentType;
	/// <summary>
	/// These are arrays of enum values, so one channel can list more than one ad type of each kind.
	/// </summary>
	public FullScreenAdType[] FullScreenAds;
	public VedioAdType[] VidelAds;
	public string AnncSwitch;
	/// <summary>
	/// None of the fields has an initialiser, so a new instance starts with every switch false and
	/// every string and array null.
	/// </summary>
	public bool GreenSwitch;
	public bool AllowCodeRedeem;
	public bool AllowContinueIAPCheatTest;
	public bool AllowGameCenter;
	public bool AllowGiftpack;
	public bool AllowGooglePlayGameServises;
	public bool AllowHealthGameLogo;
	public bool AllowIAP;
	public bool AllowKTPlay;
	public bool AllowMoreGameBtn;
	public bool AllowOutsideLink;
	public bool AllowPopUp;
	public bool AllowRating;
	public bool AllowRewardedWall;
	public bool AllowShare;
	public bool AllowSodaWorldAD;
	public bool AllowWatchSickroom;
	public bool UseGlobalGiftpack;
	public bool WeChatGiftPack;
}
