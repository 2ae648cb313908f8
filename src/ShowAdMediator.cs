/*
 * Runs a popup that rolls an ad count for the SickVO it receives, records it as a new SickAdVO in
 * the promotion proxy, and may apply one of three random penalties. The "11-70" handler shows the
 * view and starts setUI. setUI picks the count, applies any penalty, saves, and then animates the
 * number. The flags m_close and m_punishEvent decide what a later background click, which sends
 * "01-08", does. The click either closes the popup or first shows the penalty board through
 * SetDMUI, after which the next click closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ShowAdMediator : BaseMediator {
	protected SickVO     m_sickVO;
	protected int m_adTime;
	/// <summary>
	/// Cleared at the start of setUI so that clicks during the number animation do nothing. It is
	/// set once the popup may close.
	/// </summary>
	protected bool m_close;
	/// <summary>
	/// Set when a penalty was rolled. The next "01-08" then shows the penalty board instead of
	/// closing.
	/// </summary>
	protected bool m_punishEvent;
	protected SickAdVO m_tempSick;
	/// <summary>
	/// 0, 1 or 2, picked in setUI and read by SetDMUI to choose the penalty message.
	/// </summary>
	protected int m_curPunishID;
	/// <summary>
	/// The amount inserted into the penalty message, either money spent or the result for the
	/// shortened time.
	/// </summary>
	protected int m_curPunishResult;

	public ShowAdMediator(GameObject viewComponent ) :	base("ShowAdUI",viewComponent) {
		m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests() {
		return new List<string>() {
            "11-70",
            "01-08",
        };
	}

	public override void HandleNotification(INotification notification) {
		string eventName = notification.Name;
		switch (eventName) {
			case "11-70":{
				showUI(true);
				m_sickVO = notification.Body as SickVO;
				GameFacade.Instance.StartCoroutine(setUI());
			}break;
            case "01-08": {
                if (m_close) {
					returnUI ("11-71", true);
				}
				if (m_punishEvent) {
                    GameFacade.Instance.StartCoroutine(SetDMUI());
				}
			}break;
		}
	}

	public override void OnRegister () {
		initUI(false);
		initProxy("proxy_save_data", "proxy_profile", "proxy_promotion", "proxy_sickroom");
	}

    /// <summary>
    /// Uses the device's local clock: hours 7 through 21 count as day. For example, 21:59 uses the
    /// day range and 22:00 the night range.
    /// </summary>
    private bool IS_DAY_TIME {
        get {
            System.DateTime t = System.DateTime.Now;
            return t.Hour >= 7 && t.Hour < 22;
        }
    }

	protected IEnumerator setUI() {
        // Clearing first keeps reopened popups from stacking another click handler on the
        // background.
        m_ui.GetWidget<UIEventTrigger> ("ClickBg").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger> ("ClickBg").onClick.Add(new EventDelegate(()=>{
            SendNotification("01-08");
        }));
        int cnt;
        if (IS_DAY_TIME) {
            cnt =Mathf.RoundToInt(Random.Range(m_sickVO.m_dayADRange[0],m_sickVO.m_dayADRange[1]));
        } else {
            cnt = Mathf.RoundToInt(Random.Range(m_sickVO.m_nightADRange[0], m_sickVO.m_nightADRange[1]));
        }
        // The first ad for this sick doubles the count, for example 180 becomes 360. This can also
        // lift it into a higher penalty bracket below.
        if (m_pxPromotion.IsFirstAd(m_sickVO.m_id)) {
            cnt *= 2;
        }
        SendNotification("23-02", cnt);

        // The first int argument is cnt divided by m_adReducePresecond, truncated by the int cast.
        m_tempSick = new SickAdVO(m_sickVO.m_id, (int)(cnt / m_sickVO.m_adReducePresecond), m_sickVO.m_adReducePresecond,cnt);
        m_pxPromotion.AddSickAd(m_tempSick);
        var proxySickroom = m_pxSickroom;
        bool punishFlag = false;
        float rdSeed = Random.value;
        // Penalties are possible only once Sickroom10 is not LOCK, and the chance rises with cnt.
        // For example, cnt 400 with rdSeed 0.18 passes the 350–499 bracket because 0.18 < 0.2. A
        // cnt below 200 never triggers.
        if (proxySickroom.GetSickroomStatusById ("Sickroom10").m_status != SickroomStatusVO.Status.LOCK) {
            if ((cnt >= 200 && cnt < 350 && rdSeed < 0.15f)
                || (cnt >= 350 && cnt < 500 && rdSeed < 0.2f)
                || (cnt >= 500 && cnt < 650 && rdSeed < 0.25f)
                || (cnt >= 650 && rdSeed < 0.35f)) {

                punishFlag = true;
                // Unity's int Random.Range excludes the upper bound, so this yields 0, 1 or 2.
                // Case 0 charges cnt, case 1 a flat 500, and case 2 shortens the new SickAdVO's
                // times by 10%.
                m_curPunishID = Random.Range (0, 3);
                switch (m_curPunishID) {
                    case 0:
                        m_pxProfile.SpendMoney (new Price (cnt, 0));
                        m_curPunishResult = cnt;
                        break;
                    case 1:
                        m_pxProfile.SpendMoney (new Price (500, 0));
                        m_curPunishResult = 500;
                        break;
                    case 2:
                        m_tempSick.m_time = (int)(m_tempSick.m_time * 0.9f);
                        m_tempSick.m_displayTime = (int)(m_tempSick.m_displayTime * 0.9f);
                        m_curPunishResult = (int)(m_tempSick.m_time * m_tempSick.m_rate);
                        break;
                }
            }
        }

        (Facade.RetrieveProxy ("proxy_save_data") as SaveDataProxy).Save ();
		// Both flags stay false through the animation below, so background clicks are ignored
		// until the real count is shown.
		m_close = false;
		m_punishEvent = false;
		m_ui.GetWidget("txtNum").SetValue("");
		m_ui.GetWidget("txtName").SetValue("");
		m_ui.GetWidget("txtText2").SetValue("");
		m_ui.GetWidget("Moose").SetEnable(true);
		m_ui.GetWidget("board").SetEnable(true);
        m_ui.GetWidget ("Horse").SetEnable (false);
		m_ui.GetWidget("board2").SetEnable(false);
        TweenAlpha.Begin(m_ui.GetWidget<Transform>("board").gameObject, 0.25f, 1).from = 0;
		
		UILabel numLabel = m_ui.GetWidget<UILabel>("txtNum");
		// A random placeholder in 10000–19999 while the number spins.
		numLabel.text = Random.Range(10000,20000).ToString();

        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Applause1"), 0.45f);
		yield return new WaitForSeconds(0.25f);
		// 30 steps of 0.05 s give about 1.5 s of random numbers and font sizes before the real
		// count appears.
		for (int i = 0; i < 30; ++i) {
            TweenNumberLabel.Begin(numLabel.gameObject, 0.05f, Random.Range(1000, 10000));
            numLabel.fontSize = Random.Range(70, 110);
            yield return new WaitForSeconds(0.05f);
        }
		yield return new WaitForSeconds(0.05f);
		numLabel.fontSize = 99;
		numLabel.text = cnt.ToString();
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Bell3"), 0.65f);

		m_ui.GetWidget("txtName").SetValue(string.Format(Localization.Get("leo_167"), m_sickVO.m_displayName));

		// Exactly one flag is set here, which selects what the next background click does.
		if (punishFlag) {
            AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/kill_spy"), 0.65f);
            Debug.Log("触发大妈事件");
            SendNotification("17-01", new EventsInfo("ShareHandbillPunish", m_curPunishID+""));
			m_punishEvent = true;
		}else{
			m_close = true;
		}
	}

	/// <summary>
	/// Swaps the result board for the penalty board and fills in the message chosen by
	/// m_curPunishID. It then fades the board in, and only after the 0.25 s fade sets m_close, so
	/// the following click closes the popup.
	/// </summary>
	protected IEnumerator SetDMUI() {
		m_ui.GetWidget("Moose").SetEnable(false);
		m_ui.GetWidget("board").SetEnable(false);
		m_ui.GetWidget("Horse").SetEnable(true);
		m_ui.GetWidget("board2").SetEnable(true);

        string resStr = "";
        switch (m_curPunishID) {
            case 0:
                resStr = string.Format(Localization.Get("leo_163"), m_curPunishResult);
                break;
            case 1:
                resStr = string.Format(Localization.Get("leo_164"), m_curPunishResult);
                break;
            case 2:
                resStr = string.Format(Localization.Get("leo_165"), m_curPunishResult);
                break;
        }
		m_ui.GetWidget("txtText2").SetValue(string.Format(Localization.Get("leo_161"), resStr));

        TweenAlpha.Begin(m_ui.GetWidget<Transform>("board2").gameObject, 0.25f, 1).from = 0;
		yield return new WaitForSeconds(0.25f);
		m_punishEvent = false;
		m_close = true;
	}
}
