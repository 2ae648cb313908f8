/*
 * Runs a doctor's training. The show notification carries the doctor id in Type, and the list
 * offers trainings. Clicking an unlocked one sends NOTICE_TRAINING_APPLY, after a gem confirmation
 * if it has a cost. NOTICE_TRAINING_DONE plays a 2-second progress bar, then fills the result tab
 * from m_pxBridge values. The onShowingResult coroutine reveals the result step by step and
 * enables Confirm last. m_doctorVO and m_trainingVO are set before training and read by the
 * result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class TrainingMediator : BaseMediator
{
	public const string TAB_CHOOSE_TRAIN = "TabChooseTraining";
	public const string TAB_TRAINING = "TabTraining";
	public const string TAB_TRAINING_RESULT = "TabTrainingResult";
	
	/// <summary>
	/// Doctor id taken from the show notification's Type and sent with the apply request.
	/// </summary>
	protected string m_aimDoctor;
	protected DoctorVO m_doctorVO;
	/// <summary>
	/// Training picked last in the list, set on click before any cost confirmation.
	/// </summary>
	protected TrainingVO m_trainingVO;
	public TrainingMediator(GameObject viewComponent)
		: base(GameConst.NAME_UI_TRAINING, viewComponent)
	{
		m_viewObject = viewComponent;
	}
	
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			NotifyConst.NOTICE_UI_TRAINING_SHOW,
			NotifyConst.NOTICE_TRAINING_DONE,
		};
	}
	
	public override void HandleNotification(INotification notification)
	{
		string name = notification.Name;
		switch (name)
		{
		case NotifyConst.NOTICE_UI_TRAINING_SHOW:
		{
			SendNotification(NotifyConst.UNI_NOTICE_NG_ANALY, "training");
			
			m_aimDoctor = notification.Type;
			m_doctorVO = m_pxDoctor.GetDoctorById(m_aimDoctor);
			// Only this call is null-guarded. The list and result code dereference m_doctorVO
			// directly.
			if( m_doctorVO != null)
				m_doctorVO.CheckDoctorProperty();
			showUI();
			showTrainingList();
			break;
		}
		case NotifyConst.NOTICE_TRAINING_DONE:
		{
			if(!m_isShow)
				break;
			refreshTrainingResult();
			break;
		}
		}
	}
	
	public override void OnRegister()
	{
		initUI();
		initProxy(
			ProxyConst.PROXY_DOCTOR,
			ProxyConst.PROXY_PROFILE
			);
	}
	
	/// <summary>
	/// Clears new-training flags before returning, so markers for trainings seen here disappear.
	/// </summary>
	protected void onReturn()
	{
		m_pxDoctor.CleanNewTrainFlag();
		returnUI(NotifyConst.NOTICE_UI_TRAINING_RETURN);
	}
	
	protected void refreshTrainingResult()
	{
		m_ui.ShowTab(TAB_TRAINING);
		BaseContainer tab = m_ui.GetPanel(TAB_TRAINING);
		// m_trainingString is used as a format string whose {0} takes the doctor's display name.
		tab.GetWidget("txtTrainingTitle").SetValue(string.Format((string)m_trainingVO.m_trainingString
		                                                         ,m_doctorVO.GetDisplayName()));
		tab.GetWidget<Transform>("Doctor").GetComponent<Doctor>().SetAvatar(m_doctorVO);
		
		AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Heal4"), 0.5f);
		
		// Resets the bar to 0 and hides the big-success icon, then tweens to 1 over 2 seconds. The
		// result appears in onFinished.
		tab.GetWidget("progressTraining").SetProgress(0);
		m_ui.GetWidget("iconBigSuccess").SetEnable(false);
		TweenProgressBar tpb = TweenProgressBar.Begin(tab.GetWidget<Transform>("progressTraining").gameObject, 2, 1);
		tpb.from = 0;
		// The finish handler is cleared so that repeated completions do not stack result renders.
		tpb.onFinished.Clear ();
		tpb.onFinished.Add (new EventDelegate (delegate {
			
			AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Bell3"), 0.5f);
			
			m_ui.ShowTab(TAB_TRAINING_RESULT);
			if(m_pxBridge.TRANING_BIG_SUCCESS)
			{
				m_ui.GetWidget("iconBigSuccess").SetEnable(true);
				TweenScaleEx tse = TweenScaleEx.Begin(m_ui.GetWidget<Transform>("iconBigSuccess").gameObject, 0.25f,new Vector3(2.3f,2.3f,1),new Vector3(1.7f,1.7f,1), 0.5f);
				tse.from = new Vector3(0.1f,0.1f,1);
			}
			m_ui.GetWidget("txtTrainingResultTitle").SetValue(string.Format(Localization.Get("text_115"), m_doctorVO.GetDisplayName()));
			m_ui.GetWidget("txtDoctorTalk").SetValue(m_pxBridge.TRAINING_TEXT);
			m_ui.GetWidget ("txtPopularInc").SetValue( (m_pxBridge.POPULARITY_INC >= 0 ? "+":"") + m_pxBridge.POPULARITY_INC);
			m_ui.GetWidget ("txtIntellectInc").SetValue( (m_pxBridge.INTELLECT_INC >= 0 ? "+":"") + m_pxBridge.INTELLECT_INC);
			m_ui.GetWidget ("txtStrengthInc").SetValue( (m_pxBridge.STRENGTH_INC >= 0 ? "+":"") +m_pxBridge.STRENGTH_INC);
			// Bonus lines appear only for positive gains. Popularity 4 gives round(4*0.05*100) =
			// 20 per 100, intellect 4 gives round(4*0.005*1000) = 20 per 1000, and strength is
			// shown as a percent. The alpha starts at 0 for the later fade-in.
			if(m_pxBridge.POPULARITY_INC > 0)
			{
				m_ui.GetWidget("txtAddCoin").SetEnable(true);
				m_ui.GetWidget("txtAddCoin").SetValue(Localization.Get("text_305") + "+" + Mathf.RoundToInt(m_pxBridge.POPULARITY_INC*0.05f*100) + "/100人");
				m_ui.GetWidget<UILabel>("txtAddCoin").alpha = 0;
			}
			else
				m_ui.GetWidget("txtAddCoin").SetEnable(false);
			if(m_pxBridge.INTELLECT_INC > 0)
			{
				m_ui.GetWidget("txtAddButter").SetEnable(true);
				m_ui.GetWidget("txtAddButter").SetValue(Localization.Get("text_307") + "+" + Mathf.RoundToInt((m_pxBridge.INTELLECT_INC*0.005f)*1000) + "/1000人");
				m_ui.GetWidget<UILabel>("txtAddButter").alpha = 0;
			}
			else
				m_ui.GetWidget("txtAddButter").SetEnable(false);
			if(m_pxBridge.STRENGTH_INC > 0)
			{
				m_ui.GetWidget("txtAddWorkTime").SetEnable(true);
				m_ui.GetWidget("txtAddWorkTime").SetValue(Localization.Get("brarevel_009") + "+" + m_pxBridge.STRENGTH_INC + "%");
				m_ui.GetWidget<UILabel>("txtAddWorkTime").alpha = 0;
			}
			else
				m_ui.GetWidget("txtAddWorkTime").SetEnable(false);
			
			
			int hours;
			int mins;
			// The cooldown in seconds is split into hours and minutes for the hint text.
			GameUtils.SecondToTimeFormat(m_pxDoctor.GetTrainingCooldown(m_doctorVO.m_id), out hours,out mins);
			string time = GameUtils.GetTimeString(0,mins,hours,0);
			m_ui.GetWidget("txtHint").SetValue(string.Format(Localization.Get("text_116"), m_doctorVO.GetDisplayName(),time));
			m_ui.GetWidget<Transform>("FinalDoctor").GetComponent<Doctor>().SetAvatar(m_doctorVO);
			// Confirm leaves the screen but stays disabled until the coroutine finishes.
			m_ui.GetWidget("btnConfirm").SetButtonCallback(onReturn);
			m_ui.GetWidget("btnConfirm").SetButtonEnable(false);

			// These are hidden so that onShowingResult can reveal them in sequence.
			m_ui.GetWidget("txtDoctorTalk").SetEnable(false);
			m_ui.GetWidget("txtPopularInc").SetEnable(false);
			m_ui.GetWidget("txtIntellectInc").SetEnable(false);
			m_ui.GetWidget("txtStrengthInc").SetEnable(false);
			m_ui.GetWidget("txtHint").SetEnable(false);
			
			
			// A success or fail effect is parented under FinalDoctor and reset to its local
			// origin.
			if(!m_pxBridge.TRANING_FAIL)
			{
				GameObject effect = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/TrainingSuccessEffect","GameUI");
				effect.transform.parent = 
				m_ui.GetWidget<Transform>("FinalDoctor");
				effect.transform.localRotation = Quaternion.identity;
				effect.transform.localPosition = Vector3.zero;
				effect.transform.localScale = Vector3.one;
			}
			else
			{
				GameObject effect = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/TrainingFailEffect","GameUI");
				effect.transform.parent = 
				m_ui.GetWidget<Transform>("FinalDoctor");
				effect.transform.localRotation = Quaternion.identity;
				effect.transform.localPosition = Vector3.zero;
				effect.transform.localScale = Vector3.one;
			}
			
			
			startCoroutine(onShowingResult());
		}));
	}
	
	protected void showTrainingList()
	{
		m_ui.ShowTab(TAB_CHOOSE_TRAIN);
		m_ui.GetWidget("txtChooseTraining").SetValue(m_doctorVO.GetDisplayName());
		m_ui.GetWidget("btnCancel").SetButtonCallback(onReturn);
		List<TrainingVO> list = m_pxDoctor.TRAINING_LIST;
		Loader train =  m_ui.GetWidget<Loader>("Container");
		train.Load(
			list.Count, onSetTrain);

	}
	
	/// <summary>
	/// Unlocked trainings get a click handler and a new marker. Locked rows show the locked state
	/// without a marker. The click stores m_trainingVO first, so a paid confirmation applies
	/// whichever training was clicked last.
	/// </summary>
	protected void onSetTrain(GameObject go, int index)
	{
		ItemTrainType itemType = go.GetComponent<ItemTrainType>();
		TrainingVO tv = m_pxDoctor.TRAINING_LIST[index];
		if (m_pxDoctor.IsTrainingUnlock(tv.m_id))
		{
			TrainingVO theTraining = tv;
			itemType.SetTraining(tv);
			UIButton btn = go.GetComponent<UIButton>();
			btn.onClick.Clear();
			btn.onClick.Add(new EventDelegate(()=>{
				m_trainingVO = theTraining;
				if (tv.m_costGem > 0)
				{
					Price price = new Price (tv.m_costGem, 1);
					SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW,new MsgBoxInfo(
						Localization.Get("text_225")
						,string.Format(Localization.Get("brarevel_263"),price.ToString())
						,()=>{
							SendNotification(NotifyConst.NOTICE_TRAINING_APPLY,m_trainingVO,m_aimDoctor);
						}
						,()=>{}).SetButtonsText(Localization.Get("text_63"),Localization.Get("text_62")));
				}
				else
				{
					SendNotification(NotifyConst.NOTICE_TRAINING_APPLY,m_trainingVO,m_aimDoctor);
				}
			}));
			itemType.SetNew(m_pxDoctor.IsNewTraining(tv.m_id));
			go.SetActive(false);
			go.SetActive(true);
		}
		else
		{
			itemType.SetAsLocked();
			itemType.SetNew(false);
		}
	}
	
	/// <summary>
	/// Reveals the result in timed steps. Talk appears, then each of the three gains slides in from
	/// 30 units above, 0.75 s apart, and its bonus label fades in only if enabled. Stats are
	/// refreshed and the labels count up to the new totals 0.2 s apart. After 1 s the hint fades
	/// in, and after 0.2 s more Confirm is enabled.
	/// </summary>
	protected IEnumerator onShowingResult()
	{
		float sleepTime = 0.75f;
		m_ui.GetWidget("txtDoctorTalk").SetEnable(true);
		yield return new WaitForSeconds(sleepTime);
		
		Transform addFeelObj = m_ui.GetWidget<Transform>("txtPopularInc");
		addFeelObj.gameObject.SetActive(true);
		TweenPositionEx.Begin(addFeelObj.gameObject, 0.25f, 
			addFeelObj.localPosition + new Vector3(0,30,0),
			addFeelObj.localPosition,
			0.5f);
		Transform txtAddFeel = m_ui.GetWidget<Transform>("txtAddCoin");
		if(txtAddFeel.gameObject.activeInHierarchy)
			TweenAlpha.Begin(txtAddFeel.gameObject,0.25f,   1);
		
		yield return new WaitForSeconds(sleepTime);
		
		addFeelObj = m_ui.GetWidget<Transform>("txtIntellectInc");
		addFeelObj.gameObject.SetActive(true);
		TweenPositionEx.Begin(addFeelObj.gameObject, 0.25f, 
			addFeelObj.localPosition + new Vector3(0,30,0),
			addFeelObj.localPosition,
			0.5f);
		Transform txtAddAwe = m_ui.GetWidget<Transform>("txtAddButter");
		if(txtAddAwe.gameObject.activeInHierarchy)
			TweenAlpha.Begin(txtAddAwe.gameObject,0.25f,1);
		
		yield return new WaitForSeconds(sleepTime);
		
		addFeelObj = m_ui.GetWidget<Transform>("txtStrengthInc");
		addFeelObj.gameObject.SetActive(true);
		TweenPositionEx.Begin(addFeelObj.gameObject, 0.25f, 
			addFeelObj.localPosition + new Vector3(0,30,0),
			addFeelObj.localPosition,
			0.5f);
		Transform txtAddAbt = m_ui.GetWidget<Transform>("txtAddWorkTime");
		if(txtAddAbt.gameObject.activeInHierarchy)
			TweenAlpha.Begin(txtAddAbt.gameObject,0.25f,1);
		
		yield return new WaitForSeconds(sleepTime);
		// Refreshes the doctor's properties so that the counters tween to the post-training
		// totals.
		m_doctorVO.CheckDoctorProperty();
		addFeelObj = m_ui.GetWidget<Transform>("txtPopularInc");
		TweenNumberLabel.Begin(addFeelObj.gameObject,0.35f,m_doctorVO.m_popular);
		yield return new WaitForSeconds(0.2f);
		addFeelObj = m_ui.GetWidget<Transform>("txtIntellectInc");
		TweenNumberLabel.Begin(addFeelObj.gameObject,0.35f,m_doctorVO.m_intellect);
		yield return new WaitForSeconds(0.2f);
		addFeelObj = m_ui.GetWidget<Transform>("txtStrengthInc");
		TweenNumberLabel.Begin(addFeelObj.gameObject,0.35f,m_doctorVO.m_strength);
		
		yield return new WaitForSeconds(1);

		m_ui.GetWidget("txtHint").SetEnable(true);
		UILabel hint = m_ui.GetWidget<UILabel>("txtHint");
		hint.alpha = 0;
		TweenAlpha.Begin(hint.gameObject,0.25f, 1);
		
		yield return new WaitForSeconds(0.2f);

		m_ui.GetWidget("btnConfirm").SetButtonEnable(true);
	}
}
