/*
 * Runs a prize-draw screen. A notification opens the panel with a group id. StartAni then cycles
 * reward icons on a timer while StartCircle spawns expanding rings, and afterwards Init draws the
 * real reward from m_pxPatientGift and wires the claim and ad buttons. The icons shown while
 * spinning are only for show; the claim button sends Init's result. An ad can either rerun the
 * whole spin and draw via StartAni("again") or double the drawn count. Only one of these is
 * offered per opening, since both buttons are disabled before any ad and only a draw that is not a
 * rerun re-enables them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

public class LotteryMediator : BaseMediator
{
    /// <summary>
    /// Group id taken from the opening notification's Type; Init reads it again on each rerun, so a
    /// rerun draws from the same group.
    /// </summary>
    protected string m_groupId;
    /// <summary>
    /// Count of the latest draw before any doubling; the double handler and the hint label read it.
    /// Held as an ObscuredInt from the anti-cheat library so it is not stored as a plain int in
    /// memory.
    /// </summary>
    private ObscuredInt m_rewardCount = 0;

    public LotteryMediator(GameObject viewComponent) : base("LotteryUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-112"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        string name = notification.Name;
        if (name == "11-112")
        {
            showUI(true, true);
            // The hint stays hidden until Init fills it with the drawn reward's usage text.
            m_ui.GetWidget<Transform>("btnHint").gameObject.SetActive(false);
            m_groupId = notification.Type;
            // Ad buttons appear only when the channel allows video ads; otherwise NoAdNode is
            // shown in their place.
            m_ui.GetWidget("btnAgain").SetEnable(GameChannelMgr.SharedInstance.AllowVideoAD);
            m_ui.GetWidget("btnDouble").SetEnable(GameChannelMgr.SharedInstance.AllowVideoAD);
            m_ui.GetWidget("NoAdNode").SetEnable(!GameChannelMgr.SharedInstance.AllowVideoAD);
            GameFacade.Instance.StartCoroutine(StartAni());
        }
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy(
            "proxy_patient_gift",
            "proxy_ad"
        );
    }

    /// <summary>
    /// s is "again" only when started from the rerun ad; it is passed on to Init so that draw
    /// leaves the ad buttons disabled.
    /// </summary>
    IEnumerator StartAni(string s="")
    {
        // Hides the result and disables both ad buttons so nothing can be claimed or replayed
        // mid-spin.
        m_ui.GetWidget<Transform>("nameObj").gameObject.SetActive(false);
        m_ui.GetWidget<Transform>("btnGetReward").gameObject.SetActive(false);
        m_ui.GetWidget<Transform>("rewardIcon").gameObject.SetActive(false);
        m_ui.GetWidget("btnAgain").SetButtonEnable(false);
        m_ui.GetWidget("btnDouble").SetButtonEnable(false);

        m_ui.GetWidget<Animator>("Robot").Play("WaitStart");

        yield return new WaitForSeconds(0.5f);

        m_ui.GetWidget<Transform>("rewardIcon").gameObject.SetActive(true);
        m_ui.GetWidget<Animator>("Robot").Play("Rolling");
        
        // Scratch reward used only to look up icons while spinning; it is never sent.
        RewardVO treward = new RewardVO();
        string atlasK = "";
        string spritem = "";
        float alltime = 0;
        GameFacade.Instance.StartCoroutine(StartCircle());
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Item2", true),0.5f,1);

        // Pool of reward types shown while spinning; a type listed several times has more entries
        // to be picked from. NextValue is used as an index into this array, so it must stay below
        // rewards.Length.
        int[] rewards = new int[]{ 1,2,3,1,2,3,1,2,3,1,2,3,10,11,12,13,14,15,16,27,28,35,36,37,38,39,40,41,42,43,44,45,46,47};

        var stack = new RandomCardStack(rewards.Length - 1, 2);
        var i = 0;

        float soundTime = 0;
        var clip = ResourceCache.Load<AudioClip>("Sounds/Ice5", true);
        do
        {
            i++;
            treward.m_rewardType = rewards[stack.NextValue];
            treward.GetIcon(out spritem, out atlasK);
            // An icon lookup that yields an empty atlas name leaves the previous icon in place.
            if (atlasK != "")
            {
                var atlas = ResourceCache.Load<UIAtlas>("Atlas/"+atlasK, true);
                m_ui.GetWidget<UISprite>("rewardIcon").atlas = atlas;
                m_ui.GetWidget<UISprite>("rewardIcon").spriteName = spritem;
                m_ui.GetWidget<UISprite>("rewardIcon").MakePixelPerfect();
            }
            // Each step here waits 0.08s, and the loop stops once the summed wait passes 2.5s: 31
            // steps give 2.48, so the spin ends after 32 icon changes.
            float t = alltime > 3 ? 0.08f + i * 0.005f : 0.08f;
            yield return new WaitForSeconds(t);
            alltime += t;
            soundTime += t;
            // Ticks about every half second: at 0.08s per step, soundTime reaches 0.56 after 7
            // steps and is reset.
            if (soundTime >= 0.5f)
            {
                soundTime = 0;
                AudioMgr.SharedInstance.PlaySound(clip,0.6f,0.8f);
            } 
        } while (alltime <= 2.5f);
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Bell3", true), 1f, 1);
        m_ui.GetWidget<Transform>("nameObj").gameObject.SetActive(true);
        m_ui.GetWidget<Transform>("btnGetReward").gameObject.SetActive(true);
        m_ui.GetWidget<Animator>("Robot").Play("Finish");
        yield return new WaitForSeconds(0.1f);
        // The real draw happens only now, after the spin; Init replaces whatever icon the last
        // spin step left.
        Init(m_groupId, s);
        TweenShakePosition.Begin(m_ui.gameObject, 1, new Vector3(0.03f, 0.03f, 0), Space.World);
        yield return new WaitForSeconds(0.5f);
        // Puts the panel back at its origin after the shake tween moved it.
        m_ui.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Ring objects from the latest StartCircle call, kept so a rerun destroys them before spawning
    /// new ones.
    /// </summary>
    private List<GameObject> destroyLis;
    IEnumerator StartCircle()
    {
        if(destroyLis == null)
        {
            destroyLis = new List<GameObject>();
        }
        else
        {
            foreach (var obj in destroyLis)
                Object.Destroy(obj);
        }
        destroyLis.Clear();
        int depth = -50;
        float rtime = 0.15f;
        // One ring per 0.15s across the 2.5s spin plus three more: ceil(16.67) + 3 = 20 rings,
        // spawned over 3s.
        int ct = Mathf.CeilToInt(2.5f / rtime)+3;
        var loader = ResourceCache.Load<GameObject>("Prefabs/UI/PanelItem/Circle",true);
        for (int i = 0; i < ct; i++)
        {
            var obj = Object.Instantiate(loader);
            obj.transform.parent = m_ui.GetWidget<Transform>("Circle");
            // Depth rises by one per ring from -50, so each new ring draws above the earlier ones.
            obj.GetComponent<UITexture>().depth = depth;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = new Vector3(0, 0, 1);
            destroyLis.Add(obj);
            depth++;
            // Each ring grows from zero to 12x scale over 0.45s. After a 0.15s delay its color
            // shifts from an orange start to one of two colors that alternate by index.
            var tw = TweenScale.Begin(obj, 0.45f, new Vector3(12, 12, 1));
            tw.method = UITweener.Method.EaseInOut;
            var cw = TweenColor.Begin(obj, 0.45f, i%2==0?NGUIText.ParseColor("F9F3C1"):NGUIText.ParseColor("E1691A"));
            cw.from = NGUIText.ParseColor("FE7525");
            cw.delay = 0.15f;
            cw.method = UITweener.Method.EaseOut;
            yield return new WaitForSeconds(rtime);
        }
        
        
    }
    
    /// <summary>
    /// Draws the actual reward for groupId, shows its name and icon, and rebinds the claim and ad
    /// buttons. It runs after every spin.
    /// </summary>
    protected void Init(string groupId, string s="")
    {
        // Only the first entry of the random item list is used, so the group must yield at least
        // one item.
        var items = m_pxPatientGift.GetRandomItem(groupId);
        var itemVO = m_pxPatientGift.GetDropItemById(items[0].m_droppedItemId);
        

        string spritem = "";
        string atlasK = "";
        RewardVO treward = new RewardVO();
        // Reset here, so an item type outside 0 to 4 leaves a default RewardVO with count 0.
        m_rewardCount = 0;
        // Type 4 takes its count straight from the drawn entry and copies the item's reward with
        // that count.
        if (itemVO.m_type.m_value == 4)
        {
            m_rewardCount = items[0].m_count;
            treward = new RewardVO(itemVO.m_reward.m_rewardType, m_rewardCount, itemVO.m_reward.m_target == null ? null : itemVO.m_reward.m_target.GetOriginalString());
        }
        else if (itemVO.m_type.m_value == 0)
        {

            treward.m_rewardType = 1;
            // m_pram holds "min~max". Random.Range on ints excludes its upper bound, so max + 1
            // makes it inclusive: "5~10" gives 5 to 10.
            int min = int.Parse(itemVO.m_pram.Split('~')[0]);
            int max = int.Parse(itemVO.m_pram.Split('~')[1]);
            m_rewardCount = Random.Range(min, max + 1);
            treward.m_count = m_rewardCount;
        }
        else if (itemVO.m_type.m_value == 1)
        {
            treward.m_rewardType = 2;
            int min = int.Parse(itemVO.m_pram.Split('~')[0]);
            int max = int.Parse(itemVO.m_pram.Split('~')[1]);
            m_rewardCount = Random.Range(min, max + 1);
            treward.m_count = m_rewardCount;
        }
        else if (itemVO.m_type.m_value == 2)
        {
            treward.m_rewardType = 3;
            int min = int.Parse(itemVO.m_pram.Split('~')[0]);
            int max = int.Parse(itemVO.m_pram.Split('~')[1]);
            m_rewardCount = Random.Range(min, max + 1);
            treward.m_count = m_rewardCount;
        }
        else if (itemVO.m_type.m_value == 3)
        {
            // m_pram is a list such as "a-3,b-1" of drop item ids with integer weights. The index
            // GameUtils returns picks the id, and that item's reward is granted with count 1.
            string[] chushi = itemVO.m_pram.Split(',');
            List<int> array = new List<int>();
            List<string> array2 = new List<string>();

            for (int i = 0; i < chushi.Length; i++)
            {
                array2.Add(chushi[i].Split('-')[0]);
                array.Add(int.Parse(chushi[i].Split('-')[1]));
            }
            var index = GameUtils.GetRandomIndexByWeights(array);
            treward = m_pxPatientGift.GetDropItemById(array2[index]).m_reward;
            m_rewardCount = 1;
            treward.m_count = m_rewardCount;
        }
        m_ui.GetWidget("rewardTxt").SetValue(string.Format(treward.GetNameString(), m_rewardCount));
        treward.GetIcon(out spritem, out atlasK);
        if (atlasK != "")
        {
            var atlas = ResourceCache.Load<UIAtlas>("Atlas/" + atlasK,true);
            m_ui.GetWidget<UISprite>("rewardIcon").atlas = atlas;
            m_ui.GetWidget<UISprite>("rewardIcon").spriteName = spritem;
            m_ui.GetWidget<UISprite>("rewardIcon").MakePixelPerfect();
        }
        // Clearing first matters because Init runs again after each rerun; without it one click
        // would fire several grant handlers.
        m_ui.GetWidget<UIEventTrigger>("btnGetReward").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("btnGetReward").onClick.Add(new EventDelegate(delegate ()
        {
            // Logs the group and reward type, grants the reward under "Lottery", then closes the
            // panel with "11-113".
            SendNotification("17-01", new EventsInfo("OpenPatientGift", groupId+"_" + treward.m_rewardType));
            SendNotification("07-02", new RewardVO[] { treward }, "Lottery");
            returnUI("11-113");
        }));

        // Ad buttons come back only for a first draw. After a rerun they stay disabled, and a
        // double also leaves them off, so each opening allows one ad action.
        if (m_pxAd.CanWatchVideoAd(0, true,"AdResetPatientGift") && s!="again")
        {
            m_ui.GetWidget("btnAgain").SetButtonEnable(true);
            m_ui.GetWidget("btnDouble").SetButtonEnable(true);
        }
        m_ui.GetWidget<UIButton>("btnAgain").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnAgain").onClick.Add(new EventDelegate(delegate ()
        {
            // Disabling the buttons, restarting the spin and logging all happen only inside the
            // callback passed to ShowVideoAd.
            m_pxAd.ShowVideoAd(delegate () {
                m_ui.GetWidget("btnAgain").SetButtonEnable(false);
                m_ui.GetWidget("btnDouble").SetButtonEnable(false);
                GameFacade.Instance.StartCoroutine(StartAni("again"));
                SendNotification("17-01", new EventsInfo("AD=>ResetLottery", ""));
            });
        }));
        m_ui.GetWidget<UIButton>("btnDouble").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnDouble").onClick.Add(new EventDelegate(delegate ()
        {
            m_pxAd.ShowVideoAd(delegate () {
                m_ui.GetWidget("btnAgain").SetButtonEnable(false);
                m_ui.GetWidget("btnDouble").SetButtonEnable(false);
                // This reads the base count, not treward.m_count, so the result is always twice
                // the draw. A copy, as treward may be the drop table's own reward; the grant handler
                // captures this same variable, so the doubled count is what gets sent.
                treward = new RewardVO(treward.m_rewardType, m_rewardCount*2, treward.m_target == null ? null : treward.m_target.GetOriginalString());
                m_ui.GetWidget("rewardTxt").SetValue(string.Format(treward.GetNameString(), treward.m_count));
                SendNotification("17-01", new EventsInfo("AD=>DoubleLottery", ""));
            });
        }));
        m_ui.GetWidget<Transform>("btnHint").gameObject.SetActive(true);
        // Uses the count from Init's draw, so the hint keeps the undoubled number after a double.
        m_ui.GetWidget("hintLabel").SetValue(string.Format(treward.GetUsageString(), m_rewardCount));


    }
}
