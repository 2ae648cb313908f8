/*
 * Plays a booted game's shop, purchase, offer, ad and reward flows through TestGame's statics. Do
 * runs player commands such as tap, home, drag and quit; Send posts a notification as a screen
 * would; Screen dumps a UI subtree as text; Proxy fetches a registered proxy by name. Each test
 * boots into the same per-process data directory, sets ProfileVO fields directly to arrange money,
 * time and offers, then asserts on the profile and the dumped screens. DummyIAPProvider refuses
 * payment until SetPaidForTest(true) is called, and Dispose sets it back to false. Time-driven
 * features move forward by changing Profile.m_time or by running the player longer.
 */
using System;
using System.IO;
using System.Linq;
using PELTARO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Shop, offers, ads and rewards, played from a booted game.</summary>
[Collection("game")]
public class ShopJobTests : IDisposable
{
    /// <summary>
    /// One directory per test process (Environment.ProcessId), the same path for every test in this
    /// class.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "shop-tests-" + Environment.ProcessId);

    public ShopJobTests()
    {
        // xUnit builds a new instance for each test method, so the game boots before every test.
        TestGame.Boot(DataDir);
    }

    public void Dispose()
    {
        // Makes purchases fail again, so one test's paid setting does not turn the next test's
        // refusal checks into successful payments.
        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(false);
    }

    /// <summary>Sends as a screen does.</summary>
    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }

    [Fact]
    public void BuyGemsInShop_PaidGrantsOnce()
    {
        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);
        float gems = Profile.getGemNum();
        Do("tap UI Root/Camera/HudUI/btnShop");
        // The first item of shop tab 6 is priced $ 0.99. Buying it paid grants 60 gems and counts
        // them as purchased.
        Assert.Contains("txtItemPrice_6_0 \"$ 0.99\"", Screen("UI Root/Camera/ShopUI"));
        Do("tap UI Root/Camera/ShopUI/btnBuyItem_6_0");
        // Runs the player on, so the purchase result is handled before the checks.
        Player.Run(1);
        Assert.Equal(gems + 60, Profile.getGemNum());
        Assert.Equal(60, Profile.m_purchaseGemCount);
        // One transaction id is recorded. The restore below must not grant its deal again.
        Assert.Single(Profile.m_iapTransactionIds);

        // Restoring finds no undelivered deal: nothing is granted twice.
        Proxy<IAPProxy>("proxy_iap").CheckUnfinishedOrder();
        Player.Run(1);
        Assert.Equal(gems + 60, Profile.getGemNum());
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothingAndTellsSo()
    {
        float gems = Profile.getGemNum();
        Do("tap UI Root/Camera/HudUI/btnShop");
        Do("tap UI Root/Camera/ShopUI/btnBuyItem_6_1");
        Player.Run(1);
        Assert.Equal(gems, Profile.getGemNum());
        Assert.Contains("The purchase did not go through", Screen());
        // A refused purchase records no transaction id.
        Assert.Empty(Profile.m_iapTransactionIds);
        // Told once: the shop tells its own.
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Assert.DoesNotContain("The purchase did not go through", Screen());
    }

    [Fact]
    public void DeliveredDealIsNotGrantedAgain_UnknownSkuIgnored()
    {
        IAPProxy iap = Proxy<IAPProxy>("proxy_iap");
        float gems = Profile.getGemNum();
        var deal = new IAPDeal { TransactionID = "t1", PayItem = "com.peltaro.ch.gem2" };
        // The same deal, t1 for com.peltaro.ch.gem2, is delivered twice and both calls return
        // true. Together they leave the gems 330 higher.
        Assert.True(iap.DeliverDeals(CISIAP.RESULT_OK, new System.Collections.Generic.List<IAPDeal> { deal }));
        Assert.True(iap.DeliverDeals(CISIAP.RESULT_OK, new System.Collections.Generic.List<IAPDeal> { deal }));
        Assert.Equal(gems + 330, Profile.getGemNum());
        // A failed result with an empty list returns false.
        Assert.False(iap.DeliverDeals(IAPManager.RESULT_FAILED, new System.Collections.Generic.List<IAPDeal>()));

        // Notification 15-01 with an unknown SKU leaves the gem count unchanged.
        Send("15-01", null, "no.such.sku");
        Assert.Equal(gems + 330, Profile.getGemNum());
    }

    [Fact]
    public void NotEnoughMoneyOffersTheShop_OkOpensItOnItsShopTab()
    {
        Profile.m_coin = 10;
        // The notification's body, "500", becomes the amount in the message; the 10 coins set just
        // before are not what the text reports.
        GameFacade.Instance.SendNotification("01-12", new MsgBoxInfo("", ""), "500");
        Player.Run(Player.Frame);
        Assert.Contains("Not enough money: 500 more needed", Screen());
        // Confirming opens the shop on its TabShop tab.
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        string shop = Screen("UI Root/Camera/ShopUI");
        Assert.Contains("TabShop", shop);
        // The shop's prices: a float price keeps its cents.
        Assert.Contains("txtItemPrice_6_3 \"$ 19.99\"", shop);
    }

    /// <summary>The game quits (the phone pauses it, it saves) and starts again on the same save.</summary>
    static void Restart()
    {
        // quit makes the game save. The engine loop and the PureMVC facade are then reset before
        // BuildGameScene, so the rebuilt scene starts from empty state and loads that save. Two
        // more units of run let it settle.
        Do("quit");
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
    }

    [Fact]
    public void RateTheGameFromSettings_TheNewVersionFlagStaysHidden()
    {
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnSettings");
        Player.Run(1);
        // The new-version flag is shown before rating.
        Assert.Contains("flagNewSet", Screen("UI Root/Camera/SettingsUI"));
        Do("tap UI Root/Camera/SettingsUI/btnRating");
        // Rating hides the flag at once.
        Assert.DoesNotContain("flagNewSet", Screen("UI Root/Camera/SettingsUI"));
        Restart();
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnSettings");
        Player.Run(1);
        // After the restart, the saved m_lastVersion equals the running version and the flag stays
        // hidden, so the rating was saved.
        Assert.Equal(Application.version, Profile.m_lastVersion);
        Assert.DoesNotContain("flagNewSet", Screen("UI Root/Camera/SettingsUI"));
    }

    [Fact]
    public void TimeLimitedDiscountOfferedOnResume_RefusedThenBought_EndsAfterAnHour()
    {
        DiscountProxy discount = Proxy<DiscountProxy>("proxy_discount");
        // There is no discount button before the game has resumed.
        Assert.DoesNotContain("btnDiscount", Screen("UI Root/Camera/HudUI"));
        // The phone's home key, then back: the resumed game offers the discount, popped up out of the tutorial.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Do("home 0");
        Player.Run(1);
        Assert.Contains("btnDiscount", Screen("UI Root/Camera/HudUI"));
        string screen = Screen("UI Root/Camera/DiscountUI");
        // The offer is 40% off, now $ 1.99.
        Assert.Contains("txtCount \"-40%\"", screen);
        Assert.Contains("txtNewPrice \"Now $ 1.99\"", screen);

        // Unpaid: the refusal is told here too, not only in the shop.
        float gems = Profile.getGemNum();
        Do("tap UI Root/Camera/DiscountUI/btnPurchase");
        Player.Run(1);
        Assert.Contains("The purchase did not go through", Screen("UI Root/Camera/MessageBoxUI"));
        Assert.Equal(gems, Profile.getGemNum());
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");

        // With payment on, the same button grants 300 gems.
        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);
        Do("tap UI Root/Camera/DiscountUI/btnPurchase");
        Player.Run(1);
        Assert.Equal(gems + 300, Profile.getGemNum());

        // Moving the profile clock forward by the discount's whole duration, then running on, ends
        // the offer.
        Profile.m_time += DiscountProxy.DISCOUNT_DURATION;
        Player.Run(1.5f);
        Assert.False(discount.HasDiscountItem());
    }

    [Fact]
    public void AnnouncementShownConfirmedAndItsRewardClaimedOnce()
    {
        BillboardProxy board = Proxy<BillboardProxy>("proxy_billboard");
        // Announcement number 2, in the current language, with one reward of 5 gems.
        RemoteConfig rc = new RemoteConfig { m_announceNum = 2 };
        rc.m_announceText[Localization.language] = "The new wing opens today";
        rc.m_announceReward.Add(new RewardVO(RewardVO.TYPE_GEM, 5, null));
        // Taking in a config with this announcement number marks it as new.
        board.UpdateAnnounce(rc);
        Assert.True(board.HasNewAnnouncement());

        float gems = Profile.getGemNum();
        // Notification 11-60 opens the board showing the text and a Claim button.
        Send("11-60", null, null);
        string screen = Screen("UI Root/Camera/BillboardUI");
        Assert.Contains("txtText \"The new wing opens today\"", screen);
        Assert.Contains("txtButton \"Claim\"", screen);
        // Confirming claims the reward once: gems rise by 5, the announcement is no longer new,
        // and nothing is left to fetch.
        Do("tap UI Root/Camera/BillboardUI/btnOk");
        Assert.Equal(gems + 5, Profile.getGemNum());
        Assert.False(board.HasNewAnnouncement());
        Assert.False(board.CanFetchReward());

        // One meant for another version is not valid: the board says there is none.
        rc.m_announceNum = 3;
        // Number 3, but limited to a version other than the running one.
        rc.m_announceVersion.Add("0.0.0-other");
        board.UpdateAnnounce(rc);
        Assert.False(board.VerifyAnnouncement());
        Assert.False(board.HasNewAnnouncement());
    }

    [Fact]
    public void HandbillSharedThroughTheDummySocialSdkStartsAnAdCampaign()
    {
        PromotionProxy promotion = Proxy<PromotionProxy>("proxy_promotion");
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        // The tutorial is ended and Sickroom1 made available, so tapping the room offers its ad
        // button.
        Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_status = GameConst.SICKROOM_STATUS_AVAILABLE;
        Do("tap HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1");
        Do("tap UI Root/Camera/OperateSickroomUI/btnSendAd");
        Player.Run(1);
        Do("tap UI Root/Camera/ShareAdUI/btnShare");
        Player.Run(1);
        // The share bar's first item is the fb entry.
        Assert.Contains("m_itemPrefab0 [fb]", Screen("UI Root/Camera/ShareBarUI"));
        Do("tap UI Root/Camera/ShareBarUI/Container/Grid/m_itemPrefab0");
        Player.Run(3);
        Assert.Contains("Shared!", Screen("UI Root/Camera/MessageBoxUI"));
        // Sharing starts the Sick1 ad with a buff rate of at least 2.
        Assert.True(promotion.IsContainsSickAd("Sick1"));
        Assert.True(promotion.GetBuffRate("Sick1") >= 2f);
        // The first ad of an illness is doubled, once.
        Assert.False(promotion.IsFirstAd("Sick1"));
        Assert.Contains("txtName \"People reached by the Catnip Fever ad\"", Screen("UI Root/Camera/ShowAdUI"));
        // The people reached, the first ad doubled (100 to 400 by day, 50 to 200 by night).
        int reached = int.Parse(Player.Find("UI Root/Camera/ShowAdUI").GetComponent<TabPanel>().GetWidget<UILabel>("txtNum").text);
        Assert.InRange(reached, 100, 800);
    }

    /// <summary>The operator's remote switches (the stand-in server serves no remote config unless given one).</summary>
    static void RemoteSwitch(string key)
    {
        // Replaces the private m_remoteSwitcher with a dictionary that holds only this key, set to
        // true, dropping any switch set before.
        typeof(RemoteConfigProxy).GetField("m_remoteSwitcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Proxy<RemoteConfigProxy>("proxy_remote_config"), new System.Collections.Generic.Dictionary<string, bool> { { key, true } });
    }

    [Fact]
    public void ChristmasEventGivesASockADayOnResume_Saved()
    {
        // The starting count, compared after each resume.
        int socks = Profile.m_christmasSock;
        // Out of the event: none.
        Do("home 0");
        Assert.Equal(socks, Profile.m_christmasSock);
        // Once switched on, the next resume gives one sock and shows it in a message box.
        RemoteSwitch("ChristmasStocking");
        Do("home 0");
        Assert.Equal(socks + 1, Profile.m_christmasSock);
        Assert.Contains("Christmas sock x1", Screen("UI Root/Camera/MessageBoxUI"));
        // Kept: the save holds it, and today's is given.
        Assert.Contains(Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata.m_tmpSavedData, d => d.StartsWith(ChristmasSockProxy.SOCK_DAY));
        // The profile clock has not moved, so this resume adds no sock.
        Do("home 0");
        Assert.Equal(socks + 1, Profile.m_christmasSock);
    }

    [Fact]
    public void DummyVideoAdPlaysToTheEndAndRewards()
    {
        AdProxy ads = Proxy<AdProxy>("proxy_ad");
        // A video ad is available before the test starts one.
        Assert.True(ads.CanWatchVideoAd(0, false, "test"));
        bool rewarded = false, failed = false;
        // The ad plays over time: after one unit there is no reward, and after four in total the
        // reward callback has run and the failure one has not.
        ads.ShowVideoAd(() => rewarded = true, () => failed = true);
        Player.Run(1);
        Assert.False(rewarded);
        Player.Run(3);
        Assert.True(rewarded);
        Assert.False(failed);

        // A second ad while one plays is refused at once.
        ads.ShowVideoAd(() => { }, () => failed = true);
        // The first call starts an ad. The second, made while it plays, calls its failure callback
        // with no frame run.
        ads.ShowVideoAd(() => { }, () => failed = true);
        Assert.True(failed);
        // Only checks that a full-screen ad call returns without throwing.
        ads.ShowFullScreenAd();
    }

    [Fact]
    public void TapTheMapBillboard_ItsVideoGivesGemsOncePerCooldown_OthersPromote()
    {
        RandomBillboard board = Player.Find("HospitalScene/Billboard").GetComponent<RandomBillboard>();
        // The board shows one at random; here the video one.
        board.m_type = BillboardType.MovieAD;
        float gems = Profile.getGemNum();
        // Two watches in a row. Each one taps, accepts with btn2Ok, runs the video, dismisses the
        // result box and sets the board back to the video type for the next tap.
        for (int watch = 0; watch < 2; watch++)
        {
            Do("tap HospitalScene/Billboard");
            Assert.Contains("Watch a video for free gems?", Screen("UI Root/Camera/MessageBoxUI"));
            Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
            Player.Run(4);
            Do("tap UI Root/Camera/MessageBoxUI/btnOk");
            board.m_type = BillboardType.MovieAD;
        }
        // The second video, within the cooldown, gives nothing.
        Assert.Equal(gems + 5, Profile.getGemNum());
        // A Coconut board promotes the other game instead of offering gems.
        board.m_type = BillboardType.Coconut;
        Do("tap HospitalScene/Billboard");
        Assert.Contains("txtInfo \"Coconut Island is out now!\"", Screen("UI Root/Camera/MessageBoxUI"));
    }

    [Fact]
    public void PrizeDrawDoubledByAVideo_OnlyThatDrawPaysDouble()
    {
        // The channel must allow video ads for the draw to offer its double button.
        Assert.True(GameChannelMgr.SharedInstance.AllowVideoAD);
        for (int draw = 0; draw < 2; draw++)
        {
            // As a collected patient gift opens it, until the draw gives coins (the group's weighted items).
            UILabel reward = null;
            // Up to 30 draws, until one gives coins. A reward that is not coins is collected with
            // btnGetReward before the next draw.
            for (int i = 0; i < 30 && (reward == null || !reward.text.EndsWith("coins")); i++)
            {
                if (reward != null) Do("tap UI Root/Camera/LotteryUI/btnGetReward");
                // Notification 11-112 with DropGroup1 opens a draw from that group.
                Send("11-112", null, "DropGroup1");
                Player.Run(4);
                reward = Player.Find("UI Root/Camera/LotteryUI").GetComponent<TabPanel>().GetWidget<UILabel>("rewardTxt");
            }
            // The leading digits of the reward text: "250 coins" gives 250.
            int drawn = int.Parse(new string(reward.text.TakeWhile(char.IsDigit).ToArray()));
            if (draw == 0)
            {
                // The first is doubled by a video; the second, a plain draw of the same item, pays what it shows.
                Assert.Contains("btnDouble", Screen("UI Root/Camera/LotteryUI"));
                Assert.DoesNotContain("NoAdNode", Screen("UI Root/Camera/LotteryUI"));
                Do("tap UI Root/Camera/LotteryUI/btnDouble");
                Player.Run(4);
                // drawn is doubled in place, so the label must start with twice the amount (250
                // becomes 500) and the collection below expects 500.
                Assert.StartsWith((drawn *= 2).ToString(), reward.text);
            }
            float coins = Profile.m_coin;
            Do("tap UI Root/Camera/LotteryUI/btnGetReward");
            Player.Run(1);
            // Collecting adds exactly the amount computed for this draw.
            Assert.Equal(coins + drawn, Profile.m_coin);
        }
    }

    [Fact]
    public void WukongAppearsOnTheMap_ATapAndTwoCutsGiveARedPacket()
    {
        const string WuKong = "HospitalScene/TileMap/WuKong(Clone)";
        Player.Run(1.5f);
        // Without the switch, he does not appear.
        Assert.Null(Player.Find(WuKong));
        // The event is on (the operator's switch): he comes at once on a new profile.
        RemoteSwitch("WuKong");
        Player.Run(1.5f);
        float coins = Profile.m_coin, gems = Profile.getGemNum();
        Do("tap " + WuKong);
        // A tap removes him and sets his next appearance later than the profile clock.
        Assert.Null(Player.Find(WuKong));
        Assert.True(Profile.m_wukongAppearTime > Profile.m_time);
        // A swipe that did not pass over the peach cuts nothing.
        Do("drag UI Root/Camera/CutPeachUI/PeachAnimation");
        Player.Run(2.5f);
        Assert.Equal(coins, Profile.m_coin);
        // Two cuts on the uncut peach.
        for (int cut = 0; cut < 2; cut++)
        {
            Do("drag UI Root/Camera/CutPeachUI/peach_notCut");
            Player.Run(2.5f);
        }
        // The red packet gives either 500 coins or 5 gems.
        Assert.True(Profile.m_coin == coins + 500 || Profile.getGemNum() == gems + 5);
        // The dump no longer lists CutPeachUI with children under it.
        Assert.DoesNotContain("CutPeachUI\n  ", Screen());
    }

    [Fact]
    public void OfferAfterBuildingASickroomWhenCoinsRunShort()
    {
        // Replaces the private text settings with just PopIapWindowID and PopIapWindowOrder.
        typeof(RemoteConfigProxy).GetField("m_remoteText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Proxy<RemoteConfigProxy>("proxy_remote_config"), new System.Collections.Generic.Dictionary<string, string> { { "PopIapWindowID", "2" }, { "PopIapWindowOrder", "NewPlayerPackage" } });
        Profile.m_coin = 0;
        // A room the config does not name offers nothing.
        Send("11-104", null, "Sickroom3");
        Assert.DoesNotContain("txtNewPrice", Screen("UI Root/Camera/MoneyWindowUI"));

        Send("11-104", null, "Sickroom2");
        // IS_SHOW confirms the window is open, not just present in the dump.
        Assert.True(((BaseMediator)GameFacade.Instance.RetrieveMediator("MoneyWindowUI")).IS_SHOW);
        string screen = Screen("UI Root/Camera/MoneyWindowUI");
        Assert.Contains("txtInfo \"Short of coins? The Sleep Pack is on offer!\"", screen);
        Assert.Contains("txtNewPrice \"$ 4.99\"", screen);

        // Unpaid: the window has closed, and the refusal is told all the same.
        Do("tap UI Root/Camera/MoneyWindowUI/btnPurchase");
        Player.Run(1);
        Assert.Contains("The purchase did not go through", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        // Sent again to reopen the window, which the refused purchase closed.
        Send("11-104", null, "Sickroom2");

        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);
        Do("tap UI Root/Camera/MoneyWindowUI/btnPurchase");
        Player.Run(1);
        // GiftpackVO2 reaches status 2, as GiftpackVO1 does after the paid purchase in
        // GiftPackBoughtThenClaimed.
        Assert.Equal(2, Proxy<GiftPackProxy>("proxy_gift_pack").GetGiftPackStatus("GiftpackVO2"));
    }

    [Fact]
    public void DailyBonusOncePerDay_NextDayMovesOn()
    {
        DailyBonusProxy bonus = Proxy<DailyBonusProxy>("proxy_daily_bouns");
        float coins = Profile.m_coin;
        Do("tap UI Root/Camera/HudUI/btnGift");
        Do("tap UI Root/Camera/ShopUI/btnGetGift");
        Player.Run(Player.Frame);
        // The first day's bonus is 500 coins.
        Assert.Equal(coins + 500, Profile.m_coin);
        Assert.True(bonus.TodayFetched());
        Assert.Equal(1, bonus.GetCurDay());

        // A second fetch on the same day adds nothing.
        bonus.FetchBonus();
        Player.Run(Player.Frame);
        Assert.Equal(coins + 500, Profile.m_coin);

        // A day later the second reward is due.
        Profile.m_time += 86400;
        Assert.False(bonus.TodayFetched());
        Assert.Equal(2, bonus.GetCurDay());
        float gems = Profile.getGemNum();
        bonus.FetchBonus();
        Player.Run(Player.Frame);
        // The second day's reward is 5 gems.
        Assert.Equal(gems + 5, Profile.getGemNum());
    }

    [Fact]
    public void GiftPackBoughtThenClaimed()
    {
        GiftPackProxy packs = Proxy<GiftPackProxy>("proxy_gift_pack");
        // Status 1 before any purchase.
        Assert.Equal(1, packs.GetGiftPackStatus("GiftpackVO1"));
        Assert.Equal(0, packs.GetGiftPackStatus("GiftpackVO7")); // not in this table

        // Unpaid: still on sale.
        Send("18-10", null, "GiftpackVO1");
        Player.Run(1);
        Assert.Equal(1, packs.GetGiftPackStatus("GiftpackVO1"));

        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);
        Send("18-10", null, "GiftpackVO1");
        Player.Run(1);
        Assert.Equal(2, packs.GetGiftPackStatus("GiftpackVO1"));
        Assert.True(packs.HasUnclaimedGiftPack());

        float gems = Profile.getGemNum(), coins = Profile.m_coin;
        Send("18-10", null, "GiftpackVO1");
        // The claim happens with no frame run: status 3, 60 gems and 3000 coins.
        Assert.Equal(3, packs.GetGiftPackStatus("GiftpackVO1"));
        Assert.Equal(gems + 60, Profile.getGemNum());
        Assert.Equal(coins + 3000, Profile.m_coin);
    }

    [Fact]
    public void GiftPackScreen_BuyAndClaimByTaps()
    {
        Do("tap UI Root/Camera/HudUI/btnGiftPack");
        // Unpaid: the refusal is told on the gift packs.
        Do("tap UI Root/Camera/GiftPackUI/ItemGiftPack0/m_btnFetch");
        Player.Run(1);
        Assert.Contains("The purchase did not go through", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);
        // ItemGiftPack0 is the Starter Pack, the GiftpackVO1 whose status is checked below.
        Assert.Contains("m_txtDesc \"Starter Pack\"", Screen("UI Root/Camera/GiftPackUI/ItemGiftPack0"));
        Do("tap UI Root/Camera/GiftPackUI/ItemGiftPack0/m_btnFetch");
        Player.Run(1);
        Assert.Equal(2, Proxy<GiftPackProxy>("proxy_gift_pack").GetGiftPackStatus("GiftpackVO1"));
        float coins = Profile.m_coin;
        // The same button now claims the bought pack, adding 3000 coins.
        Do("tap UI Root/Camera/GiftPackUI/ItemGiftPack0/m_btnFetch");
        Player.Run(1);
        Assert.Equal(coins + 3000, Profile.m_coin);
        Assert.Equal(3, Proxy<GiftPackProxy>("proxy_gift_pack").GetGiftPackStatus("GiftpackVO1"));
    }

    [Fact]
    public void UnlockDealReward_DealsThreeOffers_KeptUntilForced()
    {
        DealProxy deal = Proxy<DealProxy>("proxy_deal");
        deal.StartNewDeal(true); // still locked: no offers
        Assert.Null(Profile.m_dealIds);
        // Notification 07-02 carrying one unlock-deal reward deals three BeggerItem offers.
        Send("07-02", new RewardVO[] { new RewardVO { m_rewardType = RewardVO.TYPE_UNLOCK_DEAL, m_count = 1 } }, "Test");
        Assert.Equal(3, Profile.m_dealIds.Length);
        Assert.All(Profile.m_dealIds, id => Assert.StartsWith("BeggerItem", id));
        string[] offers = Profile.m_dealIds;
        deal.StartNewDeal(false);
        // An unforced StartNewDeal keeps the very same array.
        Assert.Same(offers, Profile.m_dealIds);
    }

    /// <summary>
    /// Old Peter's item on the map, tapped to open his deal screen.
    /// </summary>
    const string OldPeter = "HospitalScene/TileMap/MapRegion-0/_items/commonItem_OldPeter";

    /// <summary>Old Peter's deal unlocked (as the second illness's scan rewards it) with his three offers known.</summary>
    static void UnlockOldPeter()
    {
        // Sends the unlock reward directly, dismisses its message box, and sets three known offers
        // so the prices below are fixed.
        Send("07-02", new RewardVO[] { new RewardVO(RewardVO.TYPE_UNLOCK_DEAL, 1, null) }, null);
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Profile.m_dealIds = new[] { "BeggerItem1", "BeggerItem2", "BeggerItem12" };
    }

    [Fact]
    public void TapOldPeterAndTradeCoinsForGems()
    {
        // Locked: a tap on him opens nothing.
        Do("tap " + OldPeter);
        Assert.DoesNotContain("txtPay0", Screen());
        Assert.DoesNotContain("txtTicket", Screen());

        // The second illness's scan (20 research points) brings him: three offers (known ones here).
        Do("tap UI Root/Camera/HudUI/btnLifeTree");
        Do("tap UI Root/Camera/ScanerUI/btnScan");
        Player.Run(3);
        // The first scan does not bring him.
        Assert.DoesNotContain("Old Peter now comes by", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Profile.m_researchPoint = 20;
        Do("tap UI Root/Camera/HudUI/btnLifeTree");
        Do("tap UI Root/Camera/ScanerUI/btnScan");
        Player.Run(3);
        Assert.Contains("Old Peter now comes by", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Equal(3, Profile.m_dealIds.Length);
        // The dealt offers are replaced with known ones, so the prices below are fixed.
        Profile.m_dealIds = new[] { "BeggerItem1", "BeggerItem2", "BeggerItem12" };
        // With 1500 coins, offer 0 costs 1000 and gives 5 gems, leaving 500.
        Profile.m_coin = 1500;
        float gems = Profile.getGemNum();
        Do("tap " + OldPeter);
        string screen = Screen("UI Root/Camera/BeggarDealUI");
        Assert.Contains("txtPay0 \"1K coins\"", screen);
        Assert.Contains("txtGet0 \"5 gems\"", screen);
        Do("tap UI Root/Camera/BeggarDealUI/btnDeal0");
        Assert.Equal(500, Profile.m_coin);
        Assert.Equal(gems + 5, Profile.getGemNum());
        // A taken offer is set to null and its button removed; the other offers stay.
        Assert.Null(Profile.m_dealIds[0]);
        screen = Screen("UI Root/Camera/BeggarDealUI");
        Assert.DoesNotContain("btnDeal0", screen);
        Assert.Contains("btnDeal1", screen);
    }

    [Fact]
    public void BeggarDealShortOfMoneyChangesNothing_CoinsTellSo_GemsOfferTheShop()
    {
        UnlockOldPeter();
        // 999 coins is one short of offer 0's 1000, and with no gems offer 1 is 5 short.
        Profile.m_coin = 999;
        Profile.m_gem = 0;
        Do("tap " + OldPeter);
        Do("tap UI Root/Camera/BeggarDealUI/btnDeal0");
        Assert.Contains("Not enough coins", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Do("tap UI Root/Camera/BeggarDealUI/btnDeal1");
        Assert.Contains("Not enough money: 5 more needed", Screen("UI Root/Camera/MessageBoxUI"));
        // Neither refusal spends money or changes the offers.
        Assert.Equal(999, Profile.m_coin);
        Assert.Equal(new[] { "BeggerItem1", "BeggerItem2", "BeggerItem12" }, Profile.m_dealIds);
    }

    [Fact]
    public void OldPeterLeavesWithHisLastOffer_CalledBackForATicketElseGems()
    {
        UnlockOldPeter();
        // Only the last offer is left. Once it is taken and its box dismissed, the deal screen
        // closes.
        Profile.m_dealIds = new[] { null, null, "BeggerItem12" };
        Profile.m_gem = 1;
        Do("tap " + OldPeter);
        Do("tap UI Root/Camera/BeggarDealUI/btnDeal2");
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Assert.DoesNotContain("BeggarDealUI", Screen());

        // Gone: the tap finds him away; a ticket calls him back with three new offers.
        Profile.m_beggarTicket = 1;
        Do("tap " + OldPeter);
        Assert.Contains("txtTicket \"1\"", Screen("UI Root/Camera/FindBeggarUI"));
        Do("tap UI Root/Camera/FindBeggarUI/btnCall");
        Assert.Equal(0, Profile.m_beggarTicket);
        // Calling him spends the ticket and fills all three slots.
        Assert.Equal(3, System.Array.FindAll(Profile.m_dealIds, id => id != null).Length);
        Assert.DoesNotContain("FindBeggarUI", Screen());
        Assert.Contains("BeggarDealUI", Screen());

        // No ticket: gems pay, and too few offer the shop.
        Profile.m_dealIds = new string[3];
        Do("tap UI Root/Camera/BeggarDealUI/btnClose");
        Do("tap " + OldPeter);
        // One gem short of CALL_PRICE is refused, and no offers are dealt.
        Profile.m_gem = DealProxy.CALL_PRICE - 1;
        Do("tap UI Root/Camera/FindBeggarUI/btnCall");
        Assert.Contains("Not enough money: 10 more needed", Screen("UI Root/Camera/MessageBoxUI"));
        Assert.Null(Profile.m_dealIds[0]);
        Do("tap UI Root/Camera/MessageBoxUI/btn2Cancel");
        // Exactly CALL_PRICE gems pays for the call, leaves 0 gems and deals new offers.
        Profile.m_gem = DealProxy.CALL_PRICE;
        Do("tap UI Root/Camera/FindBeggarUI/btnCall");
        Assert.Equal(0, Profile.getGemNum());
        Assert.NotNull(Profile.m_dealIds[0]);
    }

    /// <summary>This channel allows no offer wall (AllowRewardedWall) and none exists here: the shop hides its free-gem button.</summary>
    [Fact]
    public void NoOfferWallHere_FreeGemButtonHidden()
    {
        Do("tap UI Root/Camera/HudUI/btnShop");
        Assert.DoesNotContain("btnFreeGem", Screen("UI Root/Camera/ShopUI"));
        Assert.False(OfferWallMgr.Instance.IS_WALL_AVAILABLE);
    }
}
