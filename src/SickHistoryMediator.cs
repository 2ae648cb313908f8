/*
 * Drives a two-tab book of sicks grouped six to a group: TabList shows one group's patients as
 * cards, and TabDetail shows one sick with its machine or construction model. All navigation
 * shares m_sickIndex, a flat index where index / 6 selects the group in SICK_CLASSIFY_LIST and
 * index % 6 the slot in its m_sicks. "11-30" binds the callbacks and opens the list; tab buttons,
 * swipes, card taps and next/prior buttons change m_sickIndex, then redraw through
 * showSickClassify or showSickDetail. The group whose id ends in "Watch" takes its lock and new
 * state from the watch proxy instead of from sickroom status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SickHistoryMediator : BaseMediator {
	/// <summary>
	/// Flat index, group * 6 + slot; for example, 20 is group 3, slot 2.
	/// </summary>
	protected int m_sickIndex;
	/// <summary>
	/// Pooled patient objects placed on the cards, returned to the pool before each redraw.
	/// </summary>
	protected List<GameObject> m_patientAvatars;
	/// <summary>
	/// showSickDetail sets at most one of these two: the machine for most statuses, or the
	/// construction model while BUILDING or COMPLETED.
	/// </summary>
	protected TherapyMachine m_machine;
	protected GameObject m_buildingMachine;
    /// <summary>
    /// Whether the machine is shown as VIP; showSickDetail resets it to false.
    /// </summary>
    protected bool m_showVIP;
    /// <summary>
    /// True shows the sick description and unlock date, false shows the patient's info.
    /// </summary>
    protected bool m_showInfoA = true;
    /// <summary>
    /// Group index of the Watch entry, found in setEventCallbacks; it is -1 until then, or if no id
    /// ends in Watch.
    /// </summary>
    private int m_sickRegionWatch = -1;
    public SickHistoryMediator( GameObject viewComponent ):base( "SickHistory", viewComponent ) {
		m_viewObject = viewComponent;
	}
	
	public override IList<string> ListNotificationInterests () {
		return new List<string> () {
			"11-30",
			"01-09",
			"01-08",
			"21-04",
            "11-69",
		};
	}

	public override void HandleNotification( INotification notification ) {
		string eventName = notification.Name;
		switch (eventName) {
		case "11-30": {
				SendNotification("25-02", "sickhandbook");
				showUI(true);
				setEventCallbacks();
				showSickList();
			}break;
		case "21-04": {
				// Swipes page groups only while the list tab is visible and the view is not
				// hidden.
				if (m_isShow && !m_isHide) {
					if (m_ui.CURRENT_TAB_INDEX == 0) {
						onSwipe(notification.Body as SwipeGesture);
					}
				}
			}break;
		case "01-09": {
				if (m_isShow) {
					if (m_ui.CURRENT_TAB_INDEX == 0) {
						showSickList();
					}
				}
			}break;
		case "01-08": {
				if (m_isShow && !m_isHide) {
					// Closing this view also asks the ad proxy for a full-screen ad.
					returnUI("11-31", true);
                    m_pxAd.ShowFullScreenAd();
				}
			}break;
            case "11-69": {
                if (m_isShow) {
                    // On return, the detail machine is put back into its idle, non-VIP state.
                    resumeUI();
                    if (m_machine != null) {
                        m_machine.m_isWorking = false;
                        m_machine.Working(false);
                        m_machine.IsVIP = false;
                    }
                }
            }break;
		}
	}
	public override void OnRegister () {
        initUI(false);
        initProxy("proxy_sickroom", "proxy_sick", "proxy_patient", "proxy_promotion", "proxy_ad", "proxy_watch");
		m_patientAvatars = new List<GameObject>();
        // Starts at group 0, slot 0, with no machine or construction model.
        m_sickIndex = 0;
        m_machine = null;
        m_buildingMachine = null;
    }

    protected void setEventCallbacks() {
		// Tab buttons exist twice, btnSickClassN for portrait and btnSickClassLN for landscape,
		// and both jump to slot 0 of group N.
		for (int i = 0; i < 14; ++i) {
            // Copy the loop variable so that each lambda keeps its own value; a for-loop variable
            // is shared across iterations.
            int index = i;
            m_ui.GetWidget("btnSickClass" + i).SetTriggerCallback(()=>{
				m_sickIndex = index * 6;
				showSickClassify();
			});
            m_ui.GetWidget ("btnSickClassL" + i).SetTriggerCallback (() => {
                m_sickIndex = index * 6;
                showSickClassify();
            });
		}
		for (int i = 0; i < 6; ++i) {
            int sickIdx = i;
            m_ui.GetWidget("Card" + sickIdx).SetTriggerCallback(()=>{
                // Keeps the current group and replaces the slot. For example, m_sickIndex 20 with
                // Card4 gives 20 - 2 + 4 = 22. Taps on locked sicks are ignored.
                int curIndex = m_sickIndex - m_sickIndex % 6 + sickIdx;
                if (isSickLocked(curIndex)) {
    				return;
    			}
    			m_sickIndex = curIndex;
				showSickDetail();
			});
		}
        m_sickRegionWatch = m_pxSick.SICK_CLASSIFY_LIST.FindIndex (x => {
            return x.m_id.EndsWith ("Watch");
        });
        m_ui.GetWidget ("btnSickClassWatch").SetTriggerCallback (() => {
            m_sickIndex = m_sickRegionWatch * 6;
            showSickClassify();
        });
        m_ui.GetWidget ("btnSickClassLWatch").SetTriggerCallback (() => {
            m_sickIndex = m_sickRegionWatch * 6;
            showSickClassify();
        });
        m_ui.GetWidget("btnBack").SetButtonCallback(showSickList);
		m_ui.GetWidget("btnPut").SetButtonCallback(showShareAd);
		m_ui.GetWidget("btnNext").SetButtonCallback(onNextPatient);
		m_ui.GetWidget("btnPrior").SetButtonCallback(onPriorPatient);
        m_ui.GetWidget("btnChange").SetButtonCallback(onMachineInfoChange);
        m_ui.GetWidget("btnShare").SetButtonCallback(onShareSick);
        m_ui.GetWidget("btnSP").SetButtonCallback(onShowVIPChange);
	}
	
	protected void showSickList() {
		m_ui.ShowTab("TabList");
		// GetCollectPercent is read as a 0–1 fraction; for example, 0.456 displays as 46%.
		m_ui.GetWidget("txtColliect").SetValue(Localization.Get("text_72") + Mathf.RoundToInt(m_pxSickroom.GetCollectPercent() * 100) + "%");
        // Watch tab buttons are hidden when the channel does not allow the watch sickroom.
        m_ui.GetWidget("btnSickClassWatch").SetEnable(GameChannelMgr.SharedInstance.AllowWatchSickroom);
        m_ui.GetWidget("btnSickClassLWatch").SetEnable(GameChannelMgr.SharedInstance.AllowWatchSickroom);

        int viewOrientation = GameFacade.Instance.SCREEN_ORIENTATION;
        // Only the button set matching the orientation is shown, with the current group's tab
        // selected.
        if (viewOrientation == GameFacade.SCREEN_ORIENTATION_LANDSCAPE ||
            viewOrientation == GameFacade.SCREEN_ORIENTATION_LANDSCAPE_INVERTED) {
            m_ui.GetWidget("LandscapeButtons").SetEnable(true);
            m_ui.GetWidget("PortraitButtons").SetEnable(false);
            for (int i = 0; i < 14; ++i) {
                if (i == m_sickIndex / 6) {
                    m_ui.GetWidget("btnSickClassL" + i).SetValue(true);
                } else {
                    m_ui.GetWidget("btnSickClassL" + i).SetValue(false);
                }
            }
        } else if (viewOrientation == GameFacade.SCREEN_ORIENTATION_PORTRAIT) {
            m_ui.GetWidget("LandscapeButtons").SetEnable(false);
            m_ui.GetWidget("PortraitButtons").SetEnable(true);

            for (int i = 0; i < 14; ++i) {
                if (i == m_sickIndex / 6) {
                    m_ui.GetWidget("btnSickClass" + i).SetValue(true);
                } else {
                    m_ui.GetWidget("btnSickClass" + i).SetValue(false);
                }
            }
        }
		showSickClassify();
        refreshTabNewFlag();
    }
	
	protected void showSickClassify() {
		int index = m_sickIndex / 6;
        bool isWatch = index == m_sickRegionWatch;
        // Classify info
        ClassificationVO classifyInfo = m_pxSick.SICK_CLASSIFY_LIST[index];
        // Groups are numbered from 1 in the title.
        m_ui.GetWidget("txtTitle").SetValue((m_sickIndex / 6 + 1) + ". " + (string)classifyInfo.m_displayName);

		// Update patient icons removing old icons
		for (int i = 0; i < m_patientAvatars.Count; ++i) {
            ObjectPool.SharedInstance.DestroyGO(m_patientAvatars[i].gameObject, "");
		}
		m_patientAvatars.Clear();

        // Shows placeholders only, with no patients created, for the watch group when it is not
        // allowed, or for any other group at index 11 or higher.
        if ((isWatch && (!GameChannelMgr.SharedInstance.AllowWatchSickroom))|| (!isWatch && index >= 11)) {
            for (int i = 0; i < classifyInfo.m_sicks.Length; ++i) {
                m_ui.GetWidget("MrDing" + i).SetEnable(true);
                m_ui.GetWidget("NEW" + i).SetEnable(false);

                m_ui.GetWidget("iconHasDoubleAD" + i).SetEnable(false);
            }
            return;
        }

		for (int i = 0; i < classifyInfo.m_sicks.Length; ++i) {
			string sickID        = classifyInfo.m_sicks[i];
            // Relies on the "05-01" handler having set m_pxBridge.CREATED_PATIENT by the time
            // SendNotification returns, because that object is read immediately after.
            SendNotification("05-01", "GameUI", m_pxSickroom.GetSickroomBySickId(sickID).m_id);
            m_patientAvatars.Add(m_pxBridge.CREATED_PATIENT.gameObject);

			SickVO             sick = m_pxSick.GetSickById(sickID);
			PatientVO          patient = m_pxPatient.GetPatientById(sick.m_patientID);

			m_pxBridge.CREATED_PATIENT.transform.parent = m_ui.GetWidget<Transform>("Card" + i);
			// The x scale is multiplied by the patient's m_defaultFace; cards show patients at 0.8
			// scale.
			m_pxBridge.CREATED_PATIENT.transform.localScale = new Vector3(patient.m_defaultFace*0.8f, 0.8f, 1.0f);
			m_pxBridge.CREATED_PATIENT.transform.localPosition = new Vector3(0, -166, 0);
			m_pxBridge.CREATED_PATIENT.SetZOrder(1);
			
			string sickroomID = m_pxSickroom.GetSickroomBySickId(sickID).m_id;
			SickroomStatusVO sickroomStatus = m_pxSickroom.GetSickroomStatusById(sickroomID);

            // Locked patients are drawn black. Watch slots use isSickLocked, which reads the watch
            // build state; the other groups use the sickroom LOCK status.
            if (isWatch) {
                if (isSickLocked(i + m_sickRegionWatch * 6)) {
                    GameUtils.BlackSpriteRenderGo(m_pxBridge.CREATED_PATIENT.gameObject, true);
                } else {
                    GameUtils.BlackSpriteRenderGo(m_pxBridge.CREATED_PATIENT.gameObject, false);
                }
            } else {
                if (sickroomStatus.m_status == SickroomStatusVO.Status.LOCK) {
                    GameUtils.BlackSpriteRenderGo(m_pxBridge.CREATED_PATIENT.gameObject, true);
                } else {
                    GameUtils.BlackSpriteRenderGo(m_pxBridge.CREATED_PATIENT.gameObject, false);
                }
            }

            // The NEW badge comes from the watch proxy for the watch group and from the sickroom's
            // m_newUnlock otherwise.
            m_ui.GetWidget ("NEW" + i).SetEnable (isWatch ? m_pxWatch.GetWatchNewBuildRoom (i) : sickroomStatus.m_newUnlock);
			m_ui.GetWidget("MrDing" + i).SetEnable(false);

            // The double-ad icon needs sharing allowed, an unlocked sickroom and IsFirstAd.
            // ShowAdMediator uses the same IsFirstAd check to double its count.
            if (GameChannelMgr.SharedInstance.AllowShare) {
                m_ui.GetWidget("iconHasDoubleAD" + i).SetEnable(sickroomStatus.m_status != SickroomStatusVO.Status.LOCK && m_pxPromotion.IsFirstAd(sickID));
            } else {
                m_ui.GetWidget("iconHasDoubleAD" + i).SetEnable(false);
            }
		}
	}

    /// <summary>
    /// Tab i gets a new flag when any sick in group i has a sickroom with m_newUnlock. The Watch
    /// entry is skipped in the loop and flagged from GetWatchNewBuild instead.
    /// </summary>
    protected void refreshTabNewFlag() {
        var list = m_pxSick.SICK_CLASSIFY_LIST;
        for (int i = 0; i < list.Count; ++i) {
            var item = list [i];
            if (item.m_id.EndsWith ("Watch")) {
                continue;
            }
            bool flag = false;
            for (int j = 0; j < item.m_sicks.Length; ++j) {
                if(m_pxSickroom.GetSickroomStatusById(m_pxSickroom.GetSickroomBySickId(item.m_sicks[j]).m_id).m_newUnlock) {
                    flag = true;
                }
            }
            m_ui.GetWidget ("tabFlagNew" + i).SetEnable (flag);
            m_ui.GetWidget ("tabFlagNewL" + i).SetEnable (flag);
        }
        bool flagWatch = m_pxWatch.GetWatchNewBuild ();
        m_ui.GetWidget ("tabFlagNewWatch").SetEnable (flagWatch);
        m_ui.GetWidget ("tabFlagNewLWatch").SetEnable (flagWatch);
    }

    /// <summary>
    /// Each visit starts on the sick text with VIP off. Opening a sick clears its new flags, so its
    /// list badges drop afterwards.
    /// </summary>
    protected void showSickDetail() {
        m_ui.ShowTab("TabDetail");
        bool isWatch = (m_sickIndex / 6) == m_sickRegionWatch;
        m_showInfoA = true;
        m_showVIP = false;
		SickVO sickInfo = m_pxSick.GetSickById(m_pxSick.SICK_CLASSIFY_LIST[m_sickIndex / 6].m_sicks[m_sickIndex % 6]);
        SendNotification("23-01", sickInfo);

		SickroomStatusVO sickroomStatus = m_pxSickroom.GetSickroomStatusById(m_pxSickroom.GetSickroomBySickId(sickInfo.m_id).m_id);
		PatientVO  patient = m_pxPatient.GetPatientById(sickInfo.m_patientID);

        if (isWatch) {
            m_pxWatch.SetWatchBuildRoomNew(m_sickIndex - m_sickRegionWatch * 6, false);
        } 
        m_pxSickroom.CleanNewSickroomFlag(m_pxSickroom.GetSickroomBySickId(sickInfo.m_id).m_id);

        m_ui.GetWidget ("txtSickDesc").SetValue ((string)sickInfo.m_describe);
        m_ui.GetWidget ("txtSickFoundDate").SetValue (Localization.Get ("text_103") + GameUtils.GetDateStringFromSecond (sickroomStatus.m_unlockTime));

        // Drops the first 4 characters of the id (5 for the watch group) and parses the rest as an
        // int, so leading zeros vanish; for example, a suffix of 007 shows as 7.
        m_ui.GetWidget("txtDetailTitle").SetValue(int.Parse(sickInfo.m_id.Substring(isWatch ? 5 : 4)) + "." + (string)sickInfo.m_displayName);
        // Without sharing, btnPut is hidden and btnBack moves to x 0.
        if (GameChannelMgr.SharedInstance.AllowShare) {
            m_ui.GetWidget("btnPut").SetEnable(true);
            m_ui.GetWidget<Transform>("btnBack").localPosition = new Vector3(-227, -423, 0);
        } else {
            m_ui.GetWidget("btnPut").SetEnable(false);
            m_ui.GetWidget<Transform>("btnBack").localPosition = new Vector3(0, -423, 0);
        }

        // The previous model is returned to the pool first, so only one model sits in
        // MachineContainer.
        if (m_machine != null) {
            ObjectPool.SharedInstance.DestroyGO(m_machine.gameObject, "");
            m_machine = null;
        }
        if (m_buildingMachine != null) {
            ObjectPool.SharedInstance.DestroyGO(m_buildingMachine, "");
            m_buildingMachine = null;
        }
        UISprite spsprite = m_ui.GetWidget<UISprite>("iconSP");
        // BUILDING or COMPLETED sickrooms show the construction prefab with the VIP button locked.
        // Every other status, LOCK included, loads the machine prefab named by the patient's
        // m_machineName.
        if (sickroomStatus.m_status == SickroomStatusVO.Status.BUILDING || sickroomStatus.m_status == SickroomStatusVO.Status.COMPLETED) {
            // Build machine
            m_buildingMachine = ObjectPool.SharedInstance.CreateGO("Prefabs/StaticItem/Construction2", "GameUI", null, true);
            m_buildingMachine.transform.parent = m_ui.GetWidget<Transform>("MachineContainer");
            m_buildingMachine.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            m_buildingMachine.GetComponent<StaticMapItemGroup>().SetZOrder( 1);
            m_buildingMachine.transform.localPosition = new Vector3(-143, -113, 0);
            spsprite.spriteName = "icon_sp_lock";
            m_ui.GetWidget("btnSP").SetButtonEnable(false);
        }
        else {
            GameObject machineResources = ObjectPool.SharedInstance.CreateGO("Prefabs/StaticItem/" + patient.m_machineName, "GameUI", null, true);
            machineResources.transform.parent = m_ui.GetWidget<Transform>("MachineContainer");
            machineResources.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            machineResources.GetComponent<StaticMapItemGroup>().SetZOrder( 1);
            m_machine = machineResources.GetComponent<TherapyMachine>();
            // Shifts the prefab by its center node scaled by 0.6, which places the machine's
            // center near the container's origin.
            machineResources.transform.localPosition = -m_machine.m_centerNode.localPosition * 0.6f;
            m_machine.m_isWorking = false;
            m_machine.Working(false);
            m_machine.IsVIP = false;
            // The VIP toggle is usable only once m_foundVIP is set. m_showVIP was just reset, so
            // the icon starts in its disabled look.
            if (sickroomStatus.m_foundVIP) {
                if (m_showVIP) {
                    spsprite.spriteName = "icon_sp";
                } else {
                    spsprite.spriteName = "icon_sp_disable";
                }
                m_ui.GetWidget("btnSP").SetButtonEnable(true);
            } else {
                spsprite.spriteName = "icon_sp_lock";
                m_ui.GetWidget("btnSP").SetButtonEnable(false);
            }
        }
        
        // The watch group never allows VIP or ad placement, overriding the branches above.
        if (isWatch) {
            m_ui.GetWidget("btnSP").SetButtonEnable(false);
            m_ui.GetWidget("btnPut").SetButtonEnable(false);
        } else {
            m_ui.GetWidget("btnPut").SetButtonEnable(true);
        }
        m_ui.GetWidget("iconDoubleBuff").SetEnable(m_pxPromotion.IsFirstAd(sickInfo.m_id));
        m_ui.GetWidget("txtChange").SetValue(Localization.Get("leo_251"));
        m_ui.GetWidget("iconSickInfo").SetEnable(true);
        m_ui.GetWidget("iconPatientInfo").SetEnable(false);

        RefreshPatientButton();
    }
	
	/// <summary>
	/// Skips locked sicks. isSickLocked returns false past the last group, so the loop also stops
	/// at SICK_COUNT. If no target is found, the index stays the same and only the buttons refresh.
	/// </summary>
	protected void onNextPatient() {
		int nextIndex = m_sickIndex + 1;
		while (nextIndex < m_pxSick.SICK_COUNT && isSickLocked(nextIndex)) {
			nextIndex++;
		}
		if (nextIndex < m_pxSick.SICK_COUNT) {
			m_sickIndex = nextIndex;
			showSickDetail();
        } else {
            RefreshPatientButton();
        }
	}
	
	protected void onPriorPatient() {
		int priorIndex = m_sickIndex - 1;
		while (priorIndex >= 0 && isSickLocked(priorIndex)) {
			priorIndex--;
		}
		if (priorIndex >= 0) {
			m_sickIndex = priorIndex;
			showSickDetail();
        } else {
            RefreshPatientButton();
        }
	}

    /// <summary>
    /// Runs the same searches as onNextPatient and onPriorPatient without moving. Prior is enabled
    /// when an unlocked lower index exists. Next is enabled when the next unlocked index is below
    /// the value NumberConvert.FindInt returns for LAST_UNLOCK_SICKROOM_ID.
    /// </summary>
    protected void RefreshPatientButton() {
        int nextIndex = m_sickIndex + 1;
        while (nextIndex < m_pxSick.SICK_COUNT && isSickLocked(nextIndex)) {
            nextIndex++;
        }

        int priorIndex = m_sickIndex - 1;
        while (priorIndex >= 0 && isSickLocked(priorIndex)) {
            priorIndex--;
        }

        m_ui.GetWidget<UIButton>("btnPrior").isEnabled = priorIndex >= 0;
        m_ui.GetWidget<UIButton>("btnNext").isEnabled = nextIndex < NumberConvert.FindInt(m_pxSickroom.LAST_UNLOCK_SICKROOM_ID);
    }

    /// <summary>
    /// Restores the same sick fields that showSickDetail writes.
    /// </summary>
    protected void onMachineInfoA() {
        SickVO sickInfo = m_pxSick.GetSickById(m_pxSick.SICK_CLASSIFY_LIST[m_sickIndex / 6].m_sicks[m_sickIndex % 6]);
        SickroomStatusVO sickroomStatus = m_pxSickroom.GetSickroomStatusById(m_pxSickroom.GetSickroomBySickId(sickInfo.m_id).m_id);

        m_ui.GetWidget ("txtSickDesc").SetValue ((string)sickInfo.m_describe);
        m_ui.GetWidget ("txtSickFoundDate").SetValue (Localization.Get ("text_103") + GameUtils.GetDateStringFromSecond (sickroomStatus.m_unlockTime));
        m_ui.GetWidget ("txtChange").SetValue (Localization.Get ("leo_251"));
        m_ui.GetWidget ("iconSickInfo").SetEnable (true);
        m_ui.GetWidget ("iconPatientInfo").SetEnable (false);
    }

    /// <summary>
    /// Replaces the sick fields with the patient description and its star and race info.
    /// </summary>
    protected void onMachineInfoB() {
        SickVO sickInfo = m_pxSick.GetSickById(m_pxSick.SICK_CLASSIFY_LIST[m_sickIndex / 6].m_sicks[m_sickIndex % 6]);
        PatientVO patientInfo = m_pxPatient.GetPatientById(sickInfo.m_patientID);

        m_ui.GetWidget ("txtSickDesc").SetValue ((string)patientInfo.m_describe);
        m_ui.GetWidget ("txtSickFoundDate").SetValue (string.Format (Localization.Get ("text_104"), patientInfo.m_starInfo, patientInfo.m_raceInfo));
        m_ui.GetWidget ("txtChange").SetValue (Localization.Get ("leo_252"));
        m_ui.GetWidget ("iconSickInfo").SetEnable (false);
        m_ui.GetWidget ("iconPatientInfo").SetEnable (true);
    }

    /// <summary>
    /// showSickDetail resets m_showInfoA to true, so the first press after opening a sick shows the
    /// patient info.
    /// </summary>
    protected void onMachineInfoChange() {
        m_showInfoA = !m_showInfoA;
        if (m_showInfoA) {
            onMachineInfoA();
        } else {
            onMachineInfoB();
        }
    }

    /// <summary>
    /// Affects only the displayed machine. With the construction model, m_machine is null and the
    /// button is already disabled.
    /// </summary>
    protected void onShowVIPChange() {
        m_showVIP = !m_showVIP;

        if (m_machine != null) {
            m_machine.IsVIP = m_showVIP;
        }
        
            
        UISprite sp = m_ui.GetWidget<UISprite>("iconSP");
        if (m_showVIP) {
            sp.spriteName = "icon_sp";
        } else {
            sp.spriteName = "icon_sp_disable";
        }
    }

    protected void onShareSick() {
    }
	
	/// <summary>
	/// Indexes past the last group count as unlocked, which ends the next and prior search loops.
	/// Watch slots are locked until the watch proxy reports them built; other sicks are locked only
	/// when their sickroom status is LOCK.
	/// </summary>
	protected bool isSickLocked(int index) {
		if (index / 6 >= m_pxSick.SICK_CLASSIFY_LIST.Count) {
			return false;
		}
        if (index / 6 == m_sickRegionWatch) {
            return !m_pxWatch.IsWatchSickBuild(index - m_sickRegionWatch * 6);
        }
		SickroomStatusVO sickroomStatus = m_pxSickroom.GetSickroomStatusById(m_pxSickroom.GetSickroomBySickId(m_pxSick.SICK_CLASSIFY_LIST[index / 6].m_sicks[index % 6]).m_id);
		if (sickroomStatus.m_status == SickroomStatusVO.Status.LOCK) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Portrait pages groups with left/right swipes and landscape with up/down swipes; swipes along
	/// the other axis are ignored. Left or up goes to the next group, right or down to the prior
	/// one.
	/// </summary>
	protected void onSwipe(SwipeGesture gesture) {
        int viewOrientation = GameFacade.Instance.SCREEN_ORIENTATION;
		if (gesture.Direction == FingerGestures.SwipeDirection.Left) {
            if (viewOrientation == GameFacade.SCREEN_ORIENTATION_LANDSCAPE || viewOrientation == GameFacade.SCREEN_ORIENTATION_LANDSCAPE_INVERTED) {
                return;
            }
			nextSickGroup();
		} else if (gesture.Direction == FingerGestures.SwipeDirection.Right) {
            if (viewOrientation == GameFacade.SCREEN_ORIENTATION_LANDSCAPE || viewOrientation == GameFacade.SCREEN_ORIENTATION_LANDSCAPE_INVERTED) {
                return;
            }
			priorSickGroup();
        } else if (gesture.Direction == FingerGestures.SwipeDirection.Up) {
            if (viewOrientation == GameFacade.SCREEN_ORIENTATION_PORTRAIT) {
                return;
            }
            nextSickGroup();
        } else if (gesture.Direction == FingerGestures.SwipeDirection.Down) {
            if (viewOrientation == GameFacade.SCREEN_ORIENTATION_PORTRAIT) {
                return;
            }
            priorSickGroup();
        }
	}
	
	/// <summary>
	/// Keeps the slot when moving back a group, for example 20 becomes 14. Going below group 0
	/// clamps the index to 0.
	/// </summary>
	protected void priorSickGroup() {
		m_sickIndex -= 6;
		if (m_sickIndex < 0) { m_sickIndex = 0; }
		showSickClassify();
        m_ui.GetWidget("btnSickClass" + (m_sickIndex / 6)).SetValue(true);
        m_ui.GetWidget("btnSickClassL" + (m_sickIndex / 6)).SetValue(true);
    }
	
	/// <summary>
	/// Clamps to the last sick; for example, with 84 sicks, 80 + 6 = 86 becomes 83. Both tab button
	/// sets are selected so either orientation shows the new group.
	/// </summary>
	protected void nextSickGroup() {
		m_sickIndex += 6;
		if (m_sickIndex >= m_pxSick.SICK_COUNT) { m_sickIndex = m_pxSick.SICK_COUNT - 1; }
		showSickClassify();
        m_ui.GetWidget("btnSickClass" + (m_sickIndex / 6)).SetValue(true);
        m_ui.GetWidget("btnSickClassL" + (m_sickIndex / 6)).SetValue(true);
    }

    protected void showShareAd() {
        // Hides this view rather than returning from it before sending "11-68".
        hideUI();
        SendNotification("11-68");
    }
}
