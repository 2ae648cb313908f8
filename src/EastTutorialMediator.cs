/*
 * Shows tutorial talk pages for the east-world step stored as the string m_tutorailStep ("0", "1"
 * or "2"). "32-21" builds and shows the screen, and "33-17" re-sends "32-21" only when its type
 * equals the current step. Each click on "clk" advances the page, and after the final page the
 * step is set to the next string, saved and the screen returned through "32-22". Clicks are
 * ignored for one second after each page.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class EastTutorialMediator : BaseMediator
{
	/// <summary>
	/// Click gate that canClk closes for one second after each new page.
	/// </summary>
	private bool isClk;

	/// <summary>
	/// One-based page number within the current step, set by refreshTxt.
	/// </summary>
	private int m_step;

	public EastTutorialMediator(GameObject viewComponent) : base("EastTutorialUI", viewComponent)
	{
		m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"32-21", "33-17"
		};
	}

	public override void OnRegister()
	{
		initUI(false, true);
		initProxy(new string[] { "proxy_eastworld_mission", "proxy_save_data" });
	}

	public override void HandleNotification(INotification notification)
	{
		string name = notification.Name;
		if (name == "32-21")
		{
			Init();
			showUI(true, true);
		}
		else if (name == "33-17" && notification.Type == m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep)
		{
			SendNotification("32-21");
		}
	}

	/// <summary>
	/// Saving before returning keeps the step string just set by the click handler.
	/// </summary>
	protected void OnReturn()
	{
		m_pxSave.Save();
		returnUI("32-22", true);
	}

	protected void Init()
	{
		EventDelegate.Callback onClick = delegate
		{
			if (isClk)
			{
				if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep == "0")
				{
					if (m_step == 1)
					{
						m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep = "1";
						OnReturn();
					}
				}
				else if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep == "1")
				{
					if (m_step == 1)
					{
						m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep = "2";
						OnReturn();
					}
				}
				else if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep == "2")
				{
					// Step "2" has three pages: et_3 sets m_step 1, a click shows et_4 (2), then
					// et_5 (3), and the next click stores "3". Steps "0" and "1" finish on their
					// first page.
					if (m_step == 1)
					{
						refreshTxt("et_4", false);
					}
					else if (m_step == 2)
					{
						refreshTxt("et_5", false);
					}
					else if (m_step == 3)
					{
						m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep = "3";
						OnReturn();
					}
				}
			}
		};
		m_ui.GetWidget("clk").SetTriggerCallback(onClick);
		// Any other step string sets no text and leaves m_step unchanged.
		if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep == "0")
		{
			refreshTxt("et_1");
		}
		else if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep == "1")
		{
			refreshTxt("et_2");
		}
		else if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep == "2")
		{
			refreshTxt("et_3");
		}
	}

	/// <summary>
	/// isFirst resets m_step to 0 before the increment, so a step's first page is always 1. The
	/// text is typed at 35 chars per second for East Asian languages and 105 otherwise.
	/// </summary>
	protected void refreshTxt(string label, bool isFirst = true)
	{
		if (isFirst)
		{
			m_step = 0;
		}
		m_step++;
		// The coroutine runs on GameFacade.Instance rather than on this mediator.
		GameFacade.Instance.StartCoroutine(canClk());
		TypewriterEffect typewriterEffect = m_ui.GetWidget<TypewriterEffect>("txtTalk");
		if (typewriterEffect != null)
		{
			UnityEngine.Object.Destroy(typewriterEffect);
		}
		bool isEastAsiaLanguage = LocalizeMgr.SharedInstance.IsEastAsiaLanguage;
		m_ui.GetWidget("txtTalk").SetValue("[5C5C5C]" + Localization.Get(label));
		typewriterEffect = m_ui.GetWidget<Transform>("txtTalk").gameObject.AddComponent<TypewriterEffect>();
		typewriterEffect.charsPerSecond = ((!isEastAsiaLanguage) ? 105 : 35);
		typewriterEffect.fadeInTime = 0.15f;
	}

	private IEnumerator canClk()
	{
		isClk = false;
		yield return new WaitForSeconds(1f);
		isClk = true;
	}
}
