/*
 * Drives a screen where a doctor's popular, intellect and strength stats are raised by using book,
 * fruit and seasonal items. A notification carries the DoctorVO in, then Init builds and sorts the
 * item list, fills the scroll view through onSetFruitIcon and snapshots the stats with endRefresh.
 * Clicking a usable cell selects it, and setUse fills the detail panel and rebinds the use button.
 * Using the item calls the profile proxy, then the refreshUI coroutine animates each stat from the
 * snapshot to the doctor's new values and calls endRefresh to take a fresh snapshot. The selected
 * id in n_itemid and the click gate canClick are shared by the cell handlers, the use handler, the
 * coroutine and the back notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class StudyBookMediator : BaseMediator
{
    /// <summary>
    /// Doctor being trained, taken from the body of the "11-116" notification; every stat read and
    /// the use call go through it, so Init and everything after it require it to be set.
    /// </summary>
    protected DoctorVO m_doctorVO;

    /// <summary>
    /// Item ids in display order, rebuilt by newFruitItems; the scroll view's cell index is used
    /// directly as an index into this list.
    /// </summary>
    protected List<string> itemIds = new List<string>();

    /// <summary>
    /// Id of the selected item, or the empty string when nothing is selected; clicking the same
    /// cell again, the back notification and a use all reset it to empty.
    /// </summary>
    public string n_itemid;

    /// <summary>
    /// Snapshot of the three exp values and three stat caps (stationary plus add), taken by
    /// endRefresh; refreshUI animates from these old values to the doctor's new ones, so they are
    /// only refreshed after the animation, never before the use.
    /// </summary>
    public int n_popularExp;
    public int n_intellectExp;
    public int n_strengthExp;
    public int n_popularMax;
    public int n_intellectMax;
    public int n_strengthMax;
    /// <summary>
    /// Set by the use handler to pick the fruit talk lines in refreshUI instead of the book ones;
    /// true for the three fruits and every seasonal item.
    /// </summary>
    public bool isFruit;
    /// <summary>
    /// Gate for cell clicks: refreshUI clears it while its animations run and endRefresh sets it
    /// again.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// Display rank of every id newFruitItems can add; the sort comparator indexes it with each id,
    /// so an id missing here would throw KeyNotFoundException. The ranks put each stat's fruit
    /// right after its three books (30201 is 4, after 30101 to 30103), unlike the insertion order
    /// in newFruitItems.
    /// </summary>
    static Dictionary<string, int> m_bookSortID = new Dictionary<string, int> {
        { "30101", 1},
        { "30102", 2},
        { "30103", 3},
        { "30201", 4},
        { "30111", 5},
        { "30112", 6},
        { "30113", 7},
        { "30211", 8},
        { "30121", 9},
        { "30122", 10},
        { "30123", 11},
        { "30221", 12},
        { "30301", 13},
        { "30311", 14},
        { "30321", 15},
        { "30401", 16},
        { "30411", 17},
        { "30421", 18},
        { "30422", 19}
    };

    public StudyBookMediator(GameObject viewComponent)
        : base("StudyBookUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    /// <summary>
    /// "11-116" opens the screen for a doctor and "01-08" backs out of it, as HandleNotification
    /// shows.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
		{
            "11-116",
            "01-08"
		};
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-116":
                showUI(true, true);
                // The body must be a DoctorVO; the as cast yields null otherwise and Init would
                // throw on its first field read.
                m_doctorVO = notification.Body as DoctorVO;
                Init();
                break;
            case "01-08":
                // With an item selected, a back request only closes the detail panel; only a back
                // with nothing selected leaves the screen.
                if(n_itemid != "")
                {
                    n_itemid = "";
                    m_ui.GetWidget("FruitNode").SetEnable(false);
                }
                else
                {
                    if (m_isShow)
                    {
                        // The full-screen ad is shown on leaving only while the screen is marked
                        // as shown.
                        m_pxAd.ShowFullScreenAd();
                    }
                    returnUI("11-117", true);
                }
                break;
        }
    }

    public override void OnRegister()
    {
        initUI(false, true);
        // Requested once at registration, before any notification arrives, so the profile, remote
        // config and ad proxies are in place when Init and the back handler use them.
        initProxy(new string[] {
            "proxy_patient_gift",
            "proxy_profile",
            "proxy_remote_config",
            "proxy_ad" });
    }

    /// <summary>
    /// Resets the screen for the current doctor: clears any selection, paints the avatar and a
    /// rarity-colored name, rebuilds and loads the item list, then calls endRefresh so the bars and
    /// the snapshot match the doctor before any item is used.
    /// </summary>
    protected void Init()
    {
        n_itemid = "";
        m_ui.GetWidget("FruitNode").SetEnable(false);
        m_ui.GetWidget<DoctorUI>("UI2DSpriteDoctor").SetAvatar(m_doctorVO);

        // Rarities 0 to 4 each get their own name color; any other value leaves the label color as
        // it was.
        if(m_doctorVO.m_rare == 4) m_ui.GetWidget<UILabel>("txtName").color = NGUIText.ParseColor("F43AFF", 0);
        else if (m_doctorVO.m_rare == 3) m_ui.GetWidget<UILabel>("txtName").color = NGUIText.ParseColor("FF7900", 0);
        else if (m_doctorVO.m_rare == 2) m_ui.GetWidget<UILabel>("txtName").color = NGUIText.ParseColor("FFD800", 0);
        else if (m_doctorVO.m_rare == 1) m_ui.GetWidget<UILabel>("txtName").color = NGUIText.ParseColor("10D900", 0);
        else if (m_doctorVO.m_rare == 0) m_ui.GetWidget<UILabel>("txtName").color = NGUIText.ParseColor("C1C1C1", 0);

        m_ui.GetWidget("txtName").SetValue("["+ m_doctorVO.GetDisplayName() +"]");

        //Book/Fruit
        newFruitItems();
        // Load asks for itemIds.Count cells and calls onSetFruitIcon for each with its index, so
        // itemIds must be built first.
        m_ui.GetWidget<LScrollView>("ScrollView").Load(itemIds.Count, onSetFruitIcon);
        m_ui.GetWidget("txtLabel").SetValue(Localization.Get("lzl_lb")); 

        //radar
        endRefresh();
    }
    /// <summary>
    /// Builds itemIds: the nine books and three fruits always, then each seasonal item only when
    /// the profile holds at least one or its remote switch is on, with false passed as the switch
    /// default. Example: with ChristmasStocking off and one 30411 owned, 30411 is listed but 30401
    /// and 30421 are not.
    /// </summary>
    protected void newFruitItems()
    {
        // Cleared first so repeated Init calls do not duplicate ids.
        itemIds.Clear();
        //--------------------Book--------------------
        itemIds.Add("30101");
        itemIds.Add("30102");
        itemIds.Add("30103");

        itemIds.Add("30111");
        itemIds.Add("30112");
        itemIds.Add("30113");

        itemIds.Add("30121");
        itemIds.Add("30122");
        itemIds.Add("30123");
        //-------------------Fruit---------------------
        itemIds.Add("30201");
        itemIds.Add("30211");
        itemIds.Add("30221");

        //-------------------MidAutumn---------------
        bool midAutumnOn = m_pxRemoteConfig.IsEnable("MidAutumnFestival", false);
        // Each seasonal item is checked on its own, so an owned one stays listed after its event
        // switch is turned off.
        if (m_pxProfile.GetBookNumById("30301") > 0 || midAutumnOn)
        {
            itemIds.Add("30301");
        }
        if (m_pxProfile.GetBookNumById("30311") > 0 || midAutumnOn)
        {
            itemIds.Add("30311");
        }
        if (m_pxProfile.GetBookNumById("30321") > 0 || midAutumnOn)
        {
            itemIds.Add("30321");
        }
        //聖誕節
        bool christmasOn = m_pxRemoteConfig.IsEnable("ChristmasStocking", false);
        if (m_pxProfile.GetBookNumById("30401") > 0 || christmasOn)
        {
            itemIds.Add("30401");
        }
        if (m_pxProfile.GetBookNumById("30411") > 0 || christmasOn)
        {
            itemIds.Add("30411");
        }
        if (m_pxProfile.GetBookNumById("30421") > 0 || christmasOn)
        {
            itemIds.Add("30421");
        }
        //情人節
        bool valentinesOn = m_pxRemoteConfig.IsEnable("ValentinesDaySwitch", false);
        if (m_pxProfile.GetBookNumById("30422") > 0 || valentinesOn)
        {
            itemIds.Add("30422");
        }
        
        // Owned items (count not zero) sort before unowned ones; within each group the
        // m_bookSortID rank decides. Example: owning only 30211 gives 30211 first, then 30101,
        // 30102, 30103, 30201, 30111 and so on. The profile count is read on every comparison, so
        // the order reflects the counts at the time of this call.
        itemIds.Sort((a, b) =>
        {
            var a_count = m_pxProfile.GetBookNumById(a);
            var b_count = m_pxProfile.GetBookNumById(b);
            if (a_count == 0 && b_count != 0) return 1;
            else if (a_count != 0 && b_count == 0) return -1;
            return m_bookSortID[a].CompareTo(m_bookSortID[b]);
        });
    }

    /// <summary>
    /// Scroll view callback for one cell: sets the icon for itemIds[index] and attaches a click
    /// handler. The handler reads itemIds[index] when clicked, so it follows the list as it is at
    /// click time.
    /// </summary>
    protected void onSetFruitIcon(GameObject go, int index)
    {
        var item = go.GetComponent<FruitItem>();
        item.setIcon(itemIds[index]);

        go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            // Clicks on cells the FruitItem marks as not usable, and any click while refreshUI is
            // animating, do nothing.
            if (item.canUse)
            {
                if (!canClick)
                    return;
                AudioMgr.SharedInstance.PlayButtonClickSE();
                // Every active FruitItem under the scroll view is passed the clicked id, not only
                // the clicked cell.
                var items = m_ui.GetWidget<Transform>("ScrollView").GetComponentsInChildren<FruitItem>();
                foreach (var obj in items)
                {
                    var fruitItem = obj.GetComponent<FruitItem>();
                    fruitItem.OnClickItem(itemIds[index]);
                }
                // Clicking a different item selects it and fills the detail panel; clicking the
                // selected item again deselects it and hides the panel.
                if (n_itemid != itemIds[index])
                {
                    n_itemid = itemIds[index];
                    GameObject obj = m_ui.GetWidget<Transform>("FruitNode").gameObject;
                    // The panel fades in over 0.25 s only when it was hidden; switching between
                    // items while it is open just refills it.
                    if (!obj.activeSelf)
                    {
                        obj.SetActive(true);
                        obj.GetComponent<UIWidget>().alpha = 0;
                        TweenAlpha.Begin(obj, 0.25f, 1);
                    }

                    setUse(itemIds[index]);
                }
                else
                {
                    n_itemid = "";
                    m_ui.GetWidget("FruitNode").SetEnable(false);
                }
            }
        }));
    }

    /// <summary>
    /// Fills the detail panel for one id and rebinds the use button. Each case sets the localized
    /// name, a description built from a stat text key plus a gain, and the reward type used here
    /// only for the icon lookup. Use is disabled when the doctor's add bonus for that stat has
    /// reached its cap, the truncated 15% of the stationary value: with m_popularSlationary 200 the
    /// cap is 30, so an m_popularAdd of 30 grays the button; with a stationary value of 6 the cap
    /// truncates to 0 and any add of 0 or more disables it.
    /// </summary>
    protected void setUse(string _id)
    {
        string name = "";
        string des = "";
        var reward = new RewardVO();
        int type = 0;
        string icon = "";
        string atlas = "";
        bool canUse = true;

        // An id with no case leaves the name and description empty, the type at 0 and the button
        // enabled.
        switch (_id)
        {
            case "30101":
                {
                    name = Localization.Get("item_popular_1");
                    des = Localization.Get("text_28") + " "+ Localization.Get("lzl_jyz") +"+25";
                    type = 35;
                    // Each case applies the same 15% cap test to its own stat; the three popular
                    // books differ only in the gain text (+25, +50, +75) and the type.
                    if((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30102":
                {
                    name = Localization.Get("item_popular_2");
                    des = Localization.Get("text_28") + " " + Localization.Get("lzl_jyz") + "+50";
                    type = 36;
                    if ((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30103":
                {
                    name = Localization.Get("item_popular_3");
                    des = Localization.Get("text_28") + " " + Localization.Get("lzl_jyz") + "+75";
                    type = 37;
                    if ((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30111":
                {
                    name = Localization.Get("item_intellect_1");
                    des = Localization.Get("text_29") + " " + Localization.Get("lzl_jyz") + "+25";
                    type = 38;
                    if ((int)((float)m_doctorVO.m_intellectSlationary * 0.15f) <= m_doctorVO.m_intellectAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30112":
                {
                    name = Localization.Get("item_intellect_2");
                    des = Localization.Get("text_29") + " " + Localization.Get("lzl_jyz") + "+50";
                    type = 39;
                    if ((int)((float)m_doctorVO.m_intellectSlationary * 0.15f) <= m_doctorVO.m_intellectAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30113":
                {
                    name = Localization.Get("item_intellect_3");
                    des = Localization.Get("text_29") + " " + Localization.Get("lzl_jyz") + "+75";
                    type = 40;
                    if ((int)((float)m_doctorVO.m_intellectSlationary * 0.15f) <= m_doctorVO.m_intellectAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30121":
                {
                    name = Localization.Get("item_strength_1");
                    des = Localization.Get("text_30") + " " + Localization.Get("lzl_jyz") + "+25";
                    type = 41;
                    if((int)((float)m_doctorVO.m_strengthSlationary * 0.15f) <= m_doctorVO.m_strengthAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30122":
                {
                    name = Localization.Get("item_strength_2");
                    des = Localization.Get("text_30") + " " + Localization.Get("lzl_jyz") + "+50";
                    type = 42;
                    if ((int)((float)m_doctorVO.m_strengthSlationary * 0.15f) <= m_doctorVO.m_strengthAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30123":
                {
                    name = Localization.Get("item_strength_3");
                    des = Localization.Get("text_30") + " " + Localization.Get("lzl_jyz") + "+75";
                    type = 43;
                    if ((int)((float)m_doctorVO.m_strengthSlationary * 0.15f) <= m_doctorVO.m_strengthAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30201":
                {
                    name = Localization.Get("item_popular_fruit");
                    // Fruits show a ranged gain on the lzl_jysx key instead of the flat gain on
                    // lzl_jyz, and the use handler treats them as fruit.
                    des = Localization.Get("text_28") + " " + Localization.Get("lzl_jysx") + "+1~5";
                    type = 44;
                    if ((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30211":
                {
                    name = Localization.Get("item_intellect_fruit");
                    des = Localization.Get("text_29") + " " + Localization.Get("lzl_jysx") + "+1~5";
                    type = 45;
                    if ((int)((float)m_doctorVO.m_intellectSlationary * 0.15f) <= m_doctorVO.m_intellectAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30221":
                {
                    name = Localization.Get("item_strength_fruit");
                    des = Localization.Get("text_30") + " " + Localization.Get("lzl_jysx") + "+1~5";
                    type = 46;
                    if ((int)((float)m_doctorVO.m_strengthSlationary * 0.15f) <= m_doctorVO.m_strengthAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30301":
                {
                    name = Localization.Get("item_popular_mooncake");
                    // The mooncake, Christmas and chocolate items follow the same pattern with
                    // types 50 to 52, 81 to 83 and 86.
                    des = Localization.Get("text_28") + " " + Localization.Get("lzl_jysx") + "+2~6";
                    type = 50;
                    if ((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30311":
                {
                    name = Localization.Get("item_intellect_mooncake");
                    des = Localization.Get("text_29") + " " + Localization.Get("lzl_jysx") + "+2~6";
                    type = 51;
                    if ((int)((float)m_doctorVO.m_intellectSlationary * 0.15f) <= m_doctorVO.m_intellectAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30321":
                {
                    name = Localization.Get("item_strength_mooncake");
                    des = Localization.Get("text_30") + " " + Localization.Get("lzl_jysx") + "+2~6";
                    type = 52;
                    if ((int)((float)m_doctorVO.m_strengthSlationary * 0.15f) <= m_doctorVO.m_strengthAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30401":
                {
                    name = Localization.Get("item_popular_christmas");
                    des = Localization.Get("text_28") + " " + Localization.Get("lzl_jysx") + "+2~6";
                    type = 81;
                    if ((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30411":
                {
                    name = Localization.Get("item_intellect_christmas");
                    des = Localization.Get("text_29") + " " + Localization.Get("lzl_jysx") + "+2~6";
                    type = 82;
                    if ((int)((float)m_doctorVO.m_intellectSlationary * 0.15f) <= m_doctorVO.m_intellectAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30421":
                {
                    name = Localization.Get("item_strength_christmas");
                    des = Localization.Get("text_30") + " " + Localization.Get("lzl_jysx") + "+2~6";
                    type = 83;
                    if ((int)((float)m_doctorVO.m_strengthSlationary * 0.15f) <= m_doctorVO.m_strengthAdd)
                    {
                        canUse = false;
                    }
                }
                break;
            case "30422":
                {
                    name = Localization.Get("item_popular_chocolate");
                    des = Localization.Get("text_28") + " " + Localization.Get("lzl_jysx") + "+3";
                    type = 86;
                    if ((int)((float)m_doctorVO.m_popularSlationary * 0.15f) <= m_doctorVO.m_popularAdd)
                    {
                        canUse = false;
                    }
                }
                break;
        }

        // The gray color only marks the state; the disabled collider is what keeps the button from
        // being clicked.
        if (!canUse)
        {
            m_ui.GetWidget<UISprite>("btnUse").color = Color.gray;
            m_ui.GetWidget<BoxCollider2D>("btnUse").enabled = false;
        }
        else
        {
            m_ui.GetWidget<UISprite>("btnUse").color = Color.white;
            m_ui.GetWidget<BoxCollider2D>("btnUse").enabled = true;
        }

        m_ui.GetWidget("FruitName").SetValue(name);
        m_ui.GetWidget("FruitDescribe").SetValue(des);
        reward.m_rewardType = type;
        // reward is built only to resolve the icon and atlas names from the type.
        reward.GetIcon(out icon, out atlas);

        // When GetIcon gives no atlas, the icon sprite is left as it was for the previous item.
        if (atlas != "")
        {
            UIAtlas atla = ResourceCache.Load<UIAtlas>("Atlas/" + atlas);
            m_ui.GetWidget<UISprite>("FruitIcon").atlas = atla;
            m_ui.GetWidget<UISprite>("FruitIcon").spriteName = icon;
            m_ui.GetWidget<UISprite>("FruitIcon").MakePixelPerfect();
        }

        // Cleared first so only the handler for this id runs; otherwise each setUse would stack
        // another use call on the button.
        m_ui.GetWidget<UIEventTrigger>("btnUse").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("btnUse").onClick.Add(new EventDelegate(delegate ()
        {
            // The use goes through the profile proxy first; the panel is then hidden and the cells
            // reset before the stat animation starts.
            m_pxProfile.useBookById(_id, m_doctorVO);
            m_ui.GetWidget("FruitNode").SetEnable(false);
            refreshScroll();

            // isFruit starts false for books; fruits and every seasonal item set it and write 1
            // into the snapshot exp of their stat. That makes the snapshot differ from the
            // doctor's exp unless it is exactly 1, so refreshUI runs a branch for that stat: exp
            // 40 animates from 1 up to 40, while exp 0 takes the branch that shows the cap
            // increase.
            isFruit = false;
            if (n_itemid == "30201")
            {
                n_popularExp = 1;
                isFruit = true;
            }
            else if (n_itemid == "30211")
            {
                n_intellectExp = 1;
                isFruit = true;
            }
            else if (n_itemid == "30221")
            {
                n_strengthExp = 1;
                isFruit = true;
            }

            // MidAutumn
            if (n_itemid == "30301")
            {
                n_popularExp = 1;
                isFruit = true;
            }
            else if (n_itemid == "30311")
            {
                n_intellectExp = 1;
                isFruit = true;
            }
            else if (n_itemid == "30321")
            {
                n_strengthExp = 1;
                isFruit = true;
            }
            // Christmas
            if (n_itemid == "30401")
            {
                n_popularExp = 1;
                isFruit = true;
            }
            else if (n_itemid == "30411")
            {
                n_intellectExp = 1;
                isFruit = true;
            }
            else if (n_itemid == "30421")
            {
                n_strengthExp = 1;
                isFruit = true;
            }
            // ValentinesDay
            if (n_itemid == "30422")
            {
                n_popularExp = 1;
                isFruit = true;
            }

            // Unity runs the coroutine up to its first yield inside this call, so canClick is
            // already false here; if no stat's exp changed, refreshUI finishes, endRefresh
            // included, before n_itemid is cleared.
            GameFacade.Instance.StartCoroutine(refreshUI());
            n_itemid = "";
        }));
    }
    /// <summary>
    /// Tweens the label over 0.5 s to a random line; the int overload of Random.Range excludes its
    /// upper bound, so the index stays within the six book keys.
    /// </summary>
    private void RefreshEatBookTalk()
    {
        TweenTextLabel.Begin(m_ui.GetWidget<Transform>("txtLabel").gameObject, 0.5f, Localization.Get(m_useBookTalk[UnityEngine.Random.Range(0, m_useBookTalk.Count)]));
    }
    /// <summary>
    /// Same as RefreshEatBookTalk but picks from the three fruit keys.
    /// </summary>
    private void RefreshEatFruitTalk()
    {
        TweenTextLabel.Begin(m_ui.GetWidget<Transform>("txtLabel").gameObject, 0.5f, Localization.Get(m_useFruitTalk[UnityEngine.Random.Range(0, m_useFruitTalk.Count)]));
    }
    /// <summary>
    /// Plays the stat-change animation after a use, one stat at a time in the order popular,
    /// intellect, strength, comparing each snapshot exp with the doctor's new exp. Lower snapshot:
    /// the exp bar and its label run up to the new value over 1 s. Higher snapshot: the bar fills
    /// to 100, flashes, a floating +N label shows the cap gain and the cap label counts up from the
    /// old cap. Equal: nothing happens for that stat. Clicks stay blocked until endRefresh at the
    /// end.
    /// </summary>
    private IEnumerator refreshUI()
    {
        // Cleared first so cell clicks are ignored until endRefresh.
        canClick = false;

        if (isFruit)
            RefreshEatFruitTalk();
        else
            RefreshEatBookTalk();

        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/get_coin"), 0.8f, 1f);
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Heal6"), 0.4f, 1f);

        //人氣
        if (n_popularExp < m_doctorVO.m_popularExp)
        {
            // Snapshot exp below the new exp is a plain gain; the 1.1 s wait lets the 1 s tweens
            // finish before the next stat starts.
            TweenNumberLabel popularVal = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("processPopularValue").gameObject, 1f, m_doctorVO.m_popularExp);
            popularVal.formater = "{0} / 100";
            popularVal.from = n_popularExp;
            TweenProgress popularProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processPopular").gameObject, 1f, ((float)m_doctorVO.m_popularExp) / 100.0f);
            popularProgress.from = ((float)n_popularExp) / 100.0f;
            yield return new WaitForSeconds(1.1f);
        }
        else if (n_popularExp > m_doctorVO.m_popularExp)
        {
            // The new exp is lower than the snapshot, so the bar is first run up to 100 rather
            // than down.
            TweenNumberLabel popularVal = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("processPopularValue").gameObject, 1f, 100);
            popularVal.formater = "{0} / 100";
            popularVal.from = n_popularExp;
            TweenProgress popularProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processPopular").gameObject, 1f, 1f);
            popularProgress.from = ((float)n_popularExp) / 100.0f;
            yield return new WaitForSeconds(1f);
            // White flash and back to the bar's green; each 0.26 s wait outlasts its 0.25 s tween.
            TweenColor.Begin(m_ui.GetWidget<Transform>("processPopular").gameObject, 0.25f, Color.white);
            yield return new WaitForSeconds(0.26f);
            TweenColor.Begin(m_ui.GetWidget<Transform>("processPopular").gameObject, 0.25f, new Color(4 / 255.0f, 204 / 255.0f, 97 / 255.0f));
            yield return new WaitForSeconds(0.26f);

            // popNum is one label shared by all three stats, so it is moved onto this stat's value
            // label each time, and a fixed update passes before it is shown.
            m_ui.GetWidget<Transform>("popNum").localPosition = m_ui.GetWidget<Transform>("txtPopularValue").localPosition;
            yield return new WaitForFixedUpdate();
            m_ui.GetWidget<UILabel>("popNum").alpha = 1f;
            // The gain is the new cap minus the cap in the snapshot: a snapshot cap of 200 and a
            // new stationary plus add of 203 shows +3.
            m_ui.GetWidget<UILabel>("popNum").text = "+" + (m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd - n_popularMax);
            AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Item2"), 0.65f, 1f);
            TweenScaleEx.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 0.5f, new Vector3(1.5f, 1.5f, 1.5f), Vector3.one, 0.5f).from = Vector3.zero;
            // Popular's label rises 100 units from its value label; the intellect and strength
            // blocks use start points 100 and 200 units lower.
            TweenPosition.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 1.5f, m_ui.GetWidget<Transform>("txtPopularValue").localPosition + new Vector3(0f, 100f, 0f)).from = m_ui.GetWidget<Transform>("txtPopularValue").localPosition;
            m_ui.GetWidget<Transform>("popNum").gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            TweenAlpha.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 0.5f, 0).from = 1f;

            // The cap label counts from the old cap to the new one, keeping the current stat value
            // in front.
            TweenNumberLabel popularVal2 = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtPopularValue").gameObject, 1f, (m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd));
            popularVal2.formater = m_doctorVO.m_popular + " / {0}";
            popularVal2.from = n_popularMax;

            yield return new WaitForSeconds(0.6f);

            // Unless the cap has reached the truncated 115% of the stationary value, the exp bar
            // is emptied over 0.25 s; at that ceiling it stays full, matching what endRefresh
            // shows.
            if ((int)((float)m_doctorVO.m_popularSlationary * 1.15f) != m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd)
            {
                popularProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processPopular").gameObject, 0.25f, 0f);
            }
        }

        //智力
        if (n_intellectExp < m_doctorVO.m_intellectExp)
        {
            // Intellect and strength repeat the popular steps with their own widgets.
            TweenNumberLabel intellectVal = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("processIntelletValue").gameObject, 1f, m_doctorVO.m_intellectExp);
            intellectVal.formater = "{0} / 100";
            intellectVal.from = n_intellectExp;
            TweenProgress intellectProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processIntellet").gameObject, 1f, ((float)m_doctorVO.m_intellectExp) / 100.0f);
            intellectProgress.from = ((float)n_intellectExp) / 100.0f;
            yield return new WaitForSeconds(1.1f);
        }
        else if (n_intellectExp > m_doctorVO.m_intellectExp)
        {
            TweenNumberLabel intellectVal = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("processIntelletValue").gameObject, 1f, 100);
            intellectVal.formater = "{0} / 100";
            intellectVal.from = n_intellectExp;
            TweenProgress intellectProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processIntellet").gameObject, 1f, 1f);
            intellectProgress.from = ((float)n_intellectExp) / 100.0f;
            yield return new WaitForSeconds(1f);
            TweenColor.Begin(m_ui.GetWidget<Transform>("processIntellet").gameObject, 0.25f, Color.white);
            yield return new WaitForSeconds(0.26f);
            TweenColor.Begin(m_ui.GetWidget<Transform>("processIntellet").gameObject, 0.25f, new Color(4 / 255.0f, 204 / 255.0f, 97 / 255.0f));
            yield return new WaitForSeconds(0.26f);

            m_ui.GetWidget<Transform>("popNum").localPosition = m_ui.GetWidget<Transform>("txtIntelletValue").localPosition;
            yield return new WaitForFixedUpdate();
            m_ui.GetWidget<UILabel>("popNum").alpha = 1f;
            m_ui.GetWidget<UILabel>("popNum").text = "+" + (m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd - n_intellectMax);
            AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Item2"), 0.65f, 1f);
            TweenScaleEx.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 0.5f, new Vector3(1.5f, 1.5f, 1.5f), Vector3.one, 0.5f).from = Vector3.zero;
            TweenPosition.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 1.5f, m_ui.GetWidget<Transform>("txtIntelletValue").localPosition + new Vector3(0f, 0f, 0f)).from = m_ui.GetWidget<Transform>("txtIntelletValue").localPosition + new Vector3(0f, -100f, 0f);
            m_ui.GetWidget<Transform>("popNum").gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            TweenAlpha.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 0.5f, 0).from = 1f;

            TweenNumberLabel intellectVal2 = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtIntelletValue").gameObject, 1f, (m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd));
            intellectVal2.formater = m_doctorVO.m_intellect + " / {0}";
            intellectVal2.from = n_intellectMax;

            yield return new WaitForSeconds(0.6f);
            if ((int)((float)m_doctorVO.m_intellectSlationary * 1.15f) != m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd)
            {
                intellectProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processIntellet").gameObject, 0.25f, 0f);
            }
        }

        //膂力
        if (n_strengthExp < m_doctorVO.m_strengthExp)
        {
            TweenNumberLabel strengthVal = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("processStrengthValue").gameObject, 1f, m_doctorVO.m_strengthExp);
            strengthVal.formater = "{0} / 100";
            strengthVal.from = n_strengthExp;
            TweenProgress strengthProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processStrength").gameObject, 1f, ((float)m_doctorVO.m_strengthExp) / 100.0f);
            strengthProgress.from = ((float)n_strengthExp) / 100.0f;
            yield return new WaitForSeconds(1.1f);
        }
        else if (n_strengthExp > m_doctorVO.m_strengthExp)
        {
            TweenNumberLabel strengthVal = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("processStrengthValue").gameObject, 1f, 100);
            strengthVal.formater = "{0} / 100";
            strengthVal.from = n_strengthExp;
            TweenProgress strengthProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processStrength").gameObject, 1f, 1f);
            strengthProgress.from = ((float)n_strengthExp) / 100.0f;
            yield return new WaitForSeconds(1f);
            TweenColor.Begin(m_ui.GetWidget<Transform>("processStrength").gameObject, 0.25f, Color.white);
            yield return new WaitForSeconds(0.26f);
            TweenColor.Begin(m_ui.GetWidget<Transform>("processStrength").gameObject, 0.25f, new Color(4 / 255.0f, 204 / 255.0f, 97 / 255.0f));
            yield return new WaitForSeconds(0.26f);

            m_ui.GetWidget<Transform>("popNum").localPosition = m_ui.GetWidget<Transform>("txtStrengthValue").localPosition;
            yield return new WaitForFixedUpdate();
            m_ui.GetWidget<UILabel>("popNum").alpha = 1f;
            m_ui.GetWidget<UILabel>("popNum").text = "+" + (m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd - n_strengthMax);
            AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Item2"), 0.65f, 1f);
            TweenScaleEx.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 0.5f, new Vector3(1.5f, 1.5f, 1.5f), Vector3.one, 0.5f).from = Vector3.zero;
            TweenPosition.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 1.5f, m_ui.GetWidget<Transform>("txtStrengthValue").localPosition + new Vector3(0f, -100f, 0f)).from = m_ui.GetWidget<Transform>("txtStrengthValue").localPosition + new Vector3(0f, -200f, 0f);
            m_ui.GetWidget<Transform>("popNum").gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            TweenAlpha.Begin(m_ui.GetWidget<Transform>("popNum").gameObject, 0.5f, 0).from = 1f;

            TweenNumberLabel strengthVal2 = TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtStrengthValue").gameObject, 1f, (m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd));
            strengthVal2.formater = m_doctorVO.m_strength + " / {0}";
            strengthVal2.from = n_strengthMax;

            yield return new WaitForSeconds(0.6f);
            if ((int)((float)m_doctorVO.m_strengthSlationary * 1.15f) != m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd)
            {
                strengthProgress = TweenProgress.Begin(m_ui.GetWidget<UISlider>("processStrength").gameObject, 0.25f, 0f);
            }
        }

        // Takes the new snapshot and re-enables clicks once every stat's animation is done.
        endRefresh();
    }
    /// <summary>
    /// Makes the display match the doctor exactly and stores the snapshot that refreshUI will start
    /// from next time. It runs at the end of both Init and refreshUI, and it also sets canClick and
    /// hides popNum.
    /// </summary>
    protected void endRefresh()
    {
        canClick = true;
        m_ui.GetWidget<Transform>("popNum").gameObject.SetActive(false);

        n_popularExp = m_doctorVO.m_popularExp;
        n_intellectExp = m_doctorVO.m_intellectExp;
        n_strengthExp = m_doctorVO.m_strengthExp;

        n_popularMax = m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd;
        n_intellectMax = m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd;
        n_strengthMax = m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd;

        m_ui.GetWidget("txtPopularValue").SetValue(m_doctorVO.m_popular+" / "+ (m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd));
        m_ui.GetWidget("txtIntelletValue").SetValue(m_doctorVO.m_intellect+" / "+ (m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd));
        m_ui.GetWidget("txtStrengthValue").SetValue(m_doctorVO.m_strength+" / "+ (m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd));

        // t1 to t3 are each stat's ceiling, the stationary value times 1.15, truncated. The
        // current bar shows the stat against it and the middle bar shows the cap (stationary plus
        // add) against it: a ceiling of 230 with a cap of 200 puts the middle bar at about 0.87. A
        // stationary value of 0 gives a ceiling of 0, and the float divisions then yield infinity
        // or NaN instead of throwing.
        int t1 = (int)(m_doctorVO.m_popularSlationary * 1.15);
        int t2 = (int)(m_doctorVO.m_intellectSlationary * 1.15);
        int t3 = (int)(m_doctorVO.m_strengthSlationary * 1.15);
        m_ui.GetWidget<UISlider>("barPopularCurrent").value = ((float)m_doctorVO.m_popular)/((float)t1);
        m_ui.GetWidget<UISlider>("barIntelletCurrent").value = ((float)m_doctorVO.m_intellect)/((float)t2);
        m_ui.GetWidget<UISlider>("barStrengthCurrent").value = ((float)m_doctorVO.m_strength)/((float)t3);

        m_ui.GetWidget<UISlider>("barPopularMiddle").value = ((float)(m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd)) / ((float)t1);
        m_ui.GetWidget<UISlider>("barIntelletMiddle").value = ((float)(m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd)) / ((float)t2);
        m_ui.GetWidget<UISlider>("barStrengthMiddle").value = ((float)(m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd)) / ((float)t3);

        // Exp is always shown out of a fixed 100.
        m_ui.GetWidget("processPopularValue").SetValue(m_doctorVO.m_popularExp + " / 100");
        m_ui.GetWidget("processIntelletValue").SetValue(m_doctorVO.m_intellectExp + " / 100");
        m_ui.GetWidget("processStrengthValue").SetValue(m_doctorVO.m_strengthExp + " / 100");

        m_ui.GetWidget<UISlider>("processPopular").value = ((float)m_doctorVO.m_popularExp) / 100.0f;
        m_ui.GetWidget<UISlider>("processIntellet").value = ((float)m_doctorVO.m_intellectExp) / 100.0f;
        m_ui.GetWidget<UISlider>("processStrength").value = ((float)m_doctorVO.m_strengthExp) / 100.0f;

        // At the ceiling the exp label switches to the localized "leo_344" text and the bar is
        // shown full; this overrides the values set just above, so it must stay after them.
        if (t1 == m_doctorVO.m_popularSlationary + m_doctorVO.m_popularAdd)
        {
            m_ui.GetWidget("processPopularValue").SetValue(Localization.Get("leo_344") + " / 100");
            m_ui.GetWidget<UISlider>("processPopular").value = 1f;
        }
        if (t2 == m_doctorVO.m_intellectSlationary + m_doctorVO.m_intellectAdd)
        {
            m_ui.GetWidget("processIntelletValue").SetValue(Localization.Get("leo_344") + " / 100");
            m_ui.GetWidget<UISlider>("processIntellet").value = 1f;
        }
        if (t3 == m_doctorVO.m_strengthSlationary + m_doctorVO.m_strengthAdd)
        {
            m_ui.GetWidget("processStrengthValue").SetValue(Localization.Get("leo_344") + " / 100");
            m_ui.GetWidget<UISlider>("processStrength").value = 1f;
        }
    }

    /// <summary>
    /// Called after a use. It calls setIcon with "HAYWIRE" on every active FruitItem under the
    /// scroll view instead of reloading it, so itemIds and its order stay as they were.
    /// </summary>
    protected void refreshScroll()
    {
        var items = m_ui.GetWidget<Transform>("ScrollView").GetComponentsInChildren<FruitItem>();
        foreach (var obj in items)
        {
            var item = obj.GetComponent<FruitItem>();
            item.setIcon("HAYWIRE");
        }
    }

    /// <summary>
    /// Localization keys for the line shown after using a book; refreshUI picks one at random.
    /// </summary>
    private static List<string> m_useBookTalk = new List<string>() {
        "leo_324",
        "leo_325",
        "leo_326",
        "leo_327",
        "leo_328",
        "leo_329",
    };

    /// <summary>
    /// Keys for the line shown after a fruit or seasonal item.
    /// </summary>
    private static List<string> m_useFruitTalk = new List<string>() {
        "leo_330",
        "leo_331",
        "leo_332",
    };
}
