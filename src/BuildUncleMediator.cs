using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// PureMVC mediator for the view registered as "BuildUncleUI". Every widget is reached through m_ui
/// by name, and the m_px… proxies are used after OnRegister has called initProxy with the proxy
/// names. The fields below are shared between the notification handler, the button closures and the
/// list callbacks.
/// </summary>
public class BuildUncleMediator : BaseMediator {

	/// <summary>
	/// Currency of m_price: true for coins, false for gems. The confirm handlers turn it into the
	/// second Price argument, 0 for coins and 1 for gems.
	/// </summary>
	private bool m_isCoin;
	/// <summary>
	/// Total the current placement would cost, set by InShow, BuildItems or BuildStatues. A value
	/// of 0 sends the confirm handlers down the no-payment path; it is left unchanged when an
	/// item's coin and gem costs are equal, so the build buttons zero it before an item or statue
	/// session.
	/// </summary>
	private int m_price;
	/// <summary>
	/// Whether the player's balance covered m_price when it was last computed; the confirm handlers
	/// read it later and do not recheck the balance.
	/// </summary>
	private bool m_canAfferd;
	/// <summary>
	/// Tint for the size tab that is currently chosen in the item panel; m_releaseColor below tints
	/// the other two tabs.
	/// </summary>
	private Color m_pressColor = new Color(0.30588236f, 0.58431375f, 0.8039216f);
	private Color m_releaseColor = new Color(0.6784314f, 1f, 0.9607843f);
	/// <summary>
	/// Type string of the running placement session ("1"–"5" from InShow, "7" from buildStatue);
	/// btnNo switches on it to know what to restore and re-sends it with "11-94".
	/// </summary>
	private string m_typeinshow;
	/// <summary>
	/// Number of cells changed in the current item session. BuildItems adds one per new cell and
	/// multiplies the unit price by it; BuildStatues pins it to 1; the item and statue build
	/// buttons reset it to 0 before "11-96".
	/// </summary>
	private int m_buildItemNum;
	/// <summary>
	/// One GridItemVO per changed cell, holding the new prefab name and the cell's previous
	/// decoration (prename). Recreated empty when a placement session starts; cancel and the
	/// unaffordable branch replay prename to undo the preview, and a paid confirm hands the list to
	/// m_buildVO.AddItemLis.
	/// </summary>
	private List<GridItemVO> m_gtidItemList;
	/// <summary>
	/// Row objects of the list most recently loaded into a scroll view; each row binder clears it
	/// at index 0 and appends its row, so it holds the rows of the latest load only.
	/// </summary>
	private List<GameObject> m_currentItemList = new List<GameObject>();
	/// <summary>
	/// Panel kind: 1 corridor, 2 road, 3 lawn, 4 gate, 5 map items, 7 statues. It picks the list,
	/// title and seen-marking code, and "02-15" uses 7 to route taps to BuildStatues.
	/// </summary>
	public int m_currentBuildType;

	/// <summary>
	/// Build level copied from m_buildVO in RefreshMainPanel; list rows whose m_unlockLevel is
	/// above it ignore clicks.
	/// </summary>
	private int m_level;
	/// <summary>
	/// Saved build state taken from the save proxy in RefreshMainPanel. Purchases, seen ids,
	/// unlocked ids and the background track are written straight into this object.
	/// </summary>
	private BuildVO m_buildVO;

	/// <summary>
	/// True while a browsing panel is shown (SetUIType sets it), false in a placement session
	/// (InShow and buildStatue clear it). onReturn uses it to choose between leaving a panel and
	/// cancelling a preview.
	/// </summary>
	private bool m_isNormal;
	/// <summary>
	/// Size filter of the item panel: 1, 2 or 5. It selects the list from the hospital proxy and
	/// the grid mode InShow announces with "02-13".
	/// </summary>
	private int m_sizeType;
	/// <summary>
	/// Data behind the item or statue list; row index n in the scroll view shows entry n.
	/// </summary>
	private List<ItemGarnishVO> m_garnishList;

	/// <summary>
	/// Corridor chosen in the list. Every row bind in onSetIcon resets it to the saved corridor and
	/// a row click replaces it; InShow previews and buys this value. m_rode and m_lawn work the
	/// same for road and lawn.
	/// </summary>
	private ReplaceableGarnishVO m_corridor;
	private ReplaceableGarnishVO m_rode;
	private ReplaceableGarnishVO m_lawn;
	/// <summary>
	/// Gate chosen in the list, handled like m_corridor but previewed with ChangeGate by prefab
	/// name.
	/// </summary>
	private ItemGarnishVO m_gate;
	/// <summary>
	/// Item or statue chosen in the list; its costs, prefab name and music drive the price display,
	/// the map preview and the background track.
	/// </summary>
	private ItemGarnishVO m_currentBuildItem;

	/// <summary>
	/// Localization keys for statue level names, indexed by level 0–5; getStatueLevelString uses
	/// another key for higher levels.
	/// </summary>
	static string[] StatueStrings = { "ew_167", "ew_168", "ew_169", "ew_170", "ew_171", "ew_172" };

	private int m_StatueBuildType;
	/// <summary>
	/// True while the statue detail or materials page is open; "01-08" then returns to the statue
	/// list instead of leaving the screen.
	/// </summary>
	private bool m_isStatueDetail;
	/// <summary>
	/// Cell holding the statue currently previewed. BuildStatues puts its old decoration back
	/// before previewing on another cell, so one statue at most is previewed per session; btnBuild3
	/// clears it before a session starts.
	/// </summary>
	private ItemOnGrid m_curBuildingStatueIOG;
	/// <summary>
	/// Decoration that was on m_curBuildingStatueIOG before the preview, or null if the cell was
	/// empty; passed back to ChangeDecoration when the preview moves.
	/// </summary>
	private DecorationVO m_curBuildingStatueIOGbefore;
	/// <summary>
	/// Prefab name of the selected statue; empty when none is chosen, in which case the research
	/// button does nothing.
	/// </summary>
	private string m_curSelectStatueName = "";

	/// <summary>
	/// Model instance shown on the statue detail page; showStatueDetail destroys the old one before
	/// creating a new one.
	/// </summary>
	private GameObject statuePrefab;

	/// <summary>
	/// Click guard for the upgrade button: cleared when an upgrade starts, set again by the delayed
	/// refresh after success or at once after failure.
	/// </summary>
	private bool bDetailUpdated = true;

	/// <summary>
	/// Registers under the name "BuildUncleUI" and keeps the view object; widgets and proxies are
	/// set up later in OnRegister.
	/// </summary>
	public BuildUncleMediator(GameObject viewComponent) : base("BuildUncleUI", viewComponent) {
		this.m_viewObject = viewComponent;
	}
	/// <summary>
	/// Names HandleNotification reacts to; a case added there has no effect unless its name is also
	/// listed here.
	/// </summary>
	public override IList<string> ListNotificationInterests() {
		return new List<string> {
			"11-94",
			"11-96",
			"01-08",
			"02-15",
            "27-01",
            "27-02",
        };
	}
	/// <summary>
	/// "11-94" opens a panel, "11-96" starts a placement session, "01-08" steps back, "02-15"
	/// carries a grid tap, and "27-01" and "27-02" show and hide the designer popup.
	/// </summary>
	public override void HandleNotification(INotification notification) {
		switch (notification.Name) {
            // Opens the screen and a panel chosen by notification.Type. The isHalf=true calls keep
            // the lists and click handlers already bound and refresh only selection-dependent
            // state, which is how a panel comes back after btnYes or btnNo; any other type shows
            // the main panel.
            case "11-94": {
					AudioMgr.SharedInstance.PlayButtonClickSE();
					this.showUI(true, true);
					// The designer popup is hidden whenever a panel opens so it does not stay over
					// the new panel.
					m_ui.GetWidget<Transform>("popm").gameObject.SetActive(false);

					switch (notification.Type) {
						case "1":
							this.m_currentBuildType = 1;
							RefreshReplaceableGarnishPanel(true);
							break;

						case "2":
							this.m_currentBuildType = 2;
							RefreshReplaceableGarnishPanel(true);
							break;

						case "3":
							this.m_currentBuildType = 3;
							RefreshReplaceableGarnishPanel(true);
							break;
						case "4":
							this.m_currentBuildType = 4;
							RefreshReplaceableGarnishPanel(true);
							break;

						case "5":
							this.m_currentBuildType = 5;
							RefreshItemGarnishPanel(true);
							break;
						case "7":
							this.m_currentBuildType = 7;
							RefreshStatueUI(true);
							break;
						default:
							RefreshMainPanel();
							break;
					}
				}
				break;

            // Starts a placement session. Type "7" goes to buildStatue, which works from
            // m_currentBuildItem; other types go to InShow, which reads the m_corridor, m_rode,
            // m_lawn, m_gate or m_currentBuildItem selection rather than the body.
            case "11-96": {
					this.showUI(true, false);

					if (notification.Type == "7") {
						buildStatue();
					} else {
						InShow (notification.Body, notification.Type);
					}
				}
				break;
			// Back request, acted on only while the screen is shown. On a statue detail or
			// materials page it returns to the statue list; otherwise onReturn(true) steps back
			// one level and a full-screen ad is shown.
			case "01-08": {
					if (this.m_isShow) {
						if (m_isStatueDetail) {
							m_currentBuildType = 7;
							RefreshStatueUI(false);
						} else {
							this.onReturn(true);
							this.m_pxAd.ShowFullScreenAd();
						}
					}
				}
				break;

			// A tapped grid cell arrives as an ItemOnGrid body. In a statue session the tap moves
			// the single preview; otherwise it adds one more cell to the item placement.
			case "02-15": {
					if (m_currentBuildType == 7) {
						BuildStatues (notification.Body as ItemOnGrid);
					} else {
						BuildItems (notification.Body as ItemOnGrid);
					}
				}
				break;
			// Fills the designer popup from the DesignerVO body: icon at native size, then the
			// localized designer line and the description on a new line.
			case "27-01": {
                var itemVO = notification.Body as DesignerVO;
                m_ui.GetWidget<UISprite> ("popTexture").spriteName = itemVO.m_icon;
                m_ui.GetWidget<UISprite> ("popTexture").MakePixelPerfect();
                m_ui.GetWidget<UILabel> ("popLabel").text = string.Format (Localization.Get ("lzl_designer"), itemVO.m_desinerName) + "\n" + (string)itemVO.m_desc;

                m_ui.GetWidget<Transform> ("popm").gameObject.SetActive (true);
                // Fades the popup in from 0 to 1 over 0.25 s. Clearing onFinished drops the hide
                // callback a previous "27-02" may have left on the same tween, which would
                // otherwise deactivate the popup as soon as this fade ends.
                var ta = TweenAlpha.Begin (m_ui.GetWidget<Transform> ("popm").gameObject, 0.25f, 1);
                ta.from = 0;
                ta.onFinished.Clear ();
            }
            break;
            case "27-02": {
                // Fades out from 1 to 0 over 0.25 s and deactivates the popup only when the fade
                // finishes, so it stays visible while fading.
                var ta = TweenAlpha.Begin (m_ui.GetWidget<Transform> ("popm").gameObject, 0.25f, 0);
                ta.from = 1;
                ta.onFinished.Clear ();
                ta.onFinished.Add (new EventDelegate (() => {
                    m_ui.GetWidget<Transform> ("popm").gameObject.SetActive (false);
                }));
            }
            break;

        }
	}

	/// <summary>
	/// Steps back one level. In a browsing panel it either leaves the screen and restores the saved
	/// track (main panel shown, or a call from delayBuild with fromSelf false), or, for a back
	/// request, schedules the main panel and marks the current type's unlocked entries as seen. In
	/// a placement session it cancels the preview through btnNo.
	/// </summary>
	private void onReturn(bool fromSelf = false) {
		AudioMgr.SharedInstance.PlayButtonCancelSE();
		SendNotification("02-14");

		if (m_isNormal) {
			if (m_ui.GetWidget<Transform>("MainUI").gameObject.activeSelf) {
				this.returnUI("11-95");

				// Music restarts only when the last played track differs, so a track already
				// playing is not restarted.
				if (PlayerPrefs.GetString("LastPlayBGM") != m_buildVO.m_bgm) {
					AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
				}
			} else {
				if (fromSelf) {
					// The main panel is rebuilt through "01-07" with a DelayActionInfo rather than
					// called directly.
					SendNotification("01-07", new DelayActionInfo(() => {
						this.RefreshMainPanel();
					}));

					this.processTurnBack();

					// Clears the badge count of the type being left and records every entry
					// unlocked at the current build level in m_oldItemId. Example: build level 2
					// with entries unlocking at 1, 2 and 3 adds the first two ids; the Contains
					// check keeps the list free of duplicates across visits. Case 7 uses the
					// map-item list and counter like case 5.
					switch (m_currentBuildType) {
						case 1:
							m_buildVO.newcorridor = 0;
							foreach (ReplaceableGarnishVO item in m_pxHospital.AvailableCorridor) {
								if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
									if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
										m_buildVO.m_oldItemId.Add (item.m_id);
									}
								}
							}
							break;

						case 2:
							m_buildVO.newroad = 0;
							foreach (ReplaceableGarnishVO item in m_pxHospital.AvailableRoad) {
								if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
									if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
										m_buildVO.m_oldItemId.Add (item.m_id);
									}
								}
							}
							break;

						case 3:
							m_buildVO.newlawn = 0;
							foreach (ReplaceableGarnishVO item in m_pxHospital.AvailableLawn) {
								if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
									if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
										m_buildVO.m_oldItemId.Add (item.m_id);
									}
								}
							}
							break;

						case 4:
							m_buildVO.newgate = 0;
							foreach (ItemGarnishVO item in m_pxHospital.AvailableGate) {
								if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
									if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
										m_buildVO.m_oldItemId.Add (item.m_id);
									}
								}
							}
							break;

						case 5:
							m_buildVO.newitem = 0;
							foreach (ItemGarnishVO item in m_pxHospital.AvailableMapItem) {
								if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
									if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
										m_buildVO.m_oldItemId.Add (item.m_id);
									}
								}
							}
							break;

						case 7:
							m_buildVO.newitem = 0;
							foreach (ItemGarnishVO item in m_pxHospital.AvailableMapItem) {
								if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
									if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
										m_buildVO.m_oldItemId.Add (item.m_id);
									}
								}
							}
							break;
					}
				} else {
					this.returnUI("11-95");

					if (PlayerPrefs.GetString("LastPlayBGM") != m_buildVO.m_bgm) {
						AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
					}
				}
			}
		} else {
			// Placement session: btnNo undoes the preview and reopens the panel.
			this.processTurnBack();
			this.btnNo();
		}
	}

	/// <summary>
	/// Builds the widgets first, then fetches the listed proxies that the m_px… fields rely on.
	/// </summary>
	public override void OnRegister() {
		initUI();
		this.initProxy("proxy_hospital", "proxy_sickroom", "proxy_save_data", "proxy_profile", "proxy_remote_config", "proxy_ad", "proxy_statue", "proxy_eastworld_mission");
	}

	/// <summary>
	/// Enters the placement bar for one type. Types 1–4 preview the chosen tile set or gate on the
	/// whole map at once and price it immediately; type 5 starts with an empty cell list, Yes
	/// disabled and the price at 0 until BuildItems records a tap. The parameter o is not read.
	/// </summary>
	private void InShow(object o, string type) {
		m_isNormal = false;
		// Resets a price colour left red by an earlier unaffordable preview, then shows the
		// current balances.
		m_ui.GetWidget<UILabel>("price").color = Color.white;
		m_ui.GetWidget("txtCoin").SetValue (ChineseNumberConvert.ToNumber (m_pxProfile.PROFILE_VO.m_coin));
		m_ui.GetWidget("txtGem").SetValue (ChineseNumberConvert.ToNumber (m_pxProfile.PROFILE_VO.getGemNum ()));

		m_ui.GetPanel ("DownPanel").gameObject.SetActive (true);
		m_ui.GetPanel ("Main").gameObject.SetActive (false);

		// Yes starts green and clickable; case "5" greys and disables it again further down.
		m_ui.GetWidget<UISprite>("btnYes").color = new Color(25f / 255f, 212f / 255f, 65f / 255f);
		m_ui.GetWidget<UIEventTrigger> ("btnYes").GetComponent<BoxCollider2D> ().enabled = true;

		// Kept so btnNo knows which layers to restore and which panel to reopen.
		this.m_typeinshow = type;

		switch (type) {
			case "1":
				// Tile and gate types send "02-13" with "no_item", while case "5" and buildStatue
				// send a mode naming an item size or the statue.
				SendNotification("02-13", null, "no_item");
				// Previews the selected corridor on tile layer 1; btnNo and the unaffordable
				// branch put back the saved corridor's image.
				m_pxHospital.TILE_MAP.ChangeTile(1, m_corridor.m_imageSet[0]);

				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Add(new EventDelegate(() => {
					this.btnNo();

				}));

				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Clear();
				// Confirm: with m_price 0 the panel just reopens and nothing is paid or saved.
				// Otherwise, if m_canAfferd, it spends, stores the new corridor id in m_buildVO
				// and logs it; if not, it restores the saved corridor and shows the "lzl_wfjs"
				// message with the price.
				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Add(new EventDelegate(() => {
					AudioMgr.SharedInstance.PlayButtonClickSE();
					m_ui.GetComponent<Animator>()?.Play("Open");
					SendNotification("02-14");
					if (m_price == 0) {
						base.SendNotification("11-94", null, type);
					} else {
						if (m_canAfferd) {
							// The second Price argument is 0 for coins and 1 for gems.
							Price price = new Price (m_price, m_isCoin ? 0 : 1);
							m_pxProfile.SpendMoney (price);
							m_buildVO.m_corridor = m_corridor.m_id;
							// The event value joins id and price as text with no separator, e.g.
							// id 3 and price 500 give "3500".
							SendNotification("17-01", new EventsInfo("SetMapGarnish", string.Concat(this.m_buildVO.m_corridor, this.m_price)));

						} else {
							m_pxHospital.TILE_MAP.ChangeTile(1, m_buildVO.GetCorridorById(m_buildVO.m_corridor).m_imageSet[0]);
							Price price = new Price (m_price, m_isCoin ? 0 : 1);
							SendNotification ("11-17", new MsgBoxInfo (Localization.Get ("text_225"), string.Format (Localization.Get ("lzl_wfjs"), price.ToString ()), null, null, false, false));
						}
						// Paid and unaffordable outcomes both end by reopening the corridor panel.
						base.SendNotification("11-94", null, type);
					}
				}));

				this.m_ui.GetWidget<UILabel>("name").text = this.m_corridor.m_displayName;
				// Price display: equal coin and gem costs (for example both 0) show "text_352" and
				// leave m_price, m_isCoin and m_canAfferd untouched; a positive coin cost wins
				// over a gem cost. Example: coin cost 500 with 400 coins shows 500 in red and sets
				// m_canAfferd false.
				if (m_corridor.m_coinCost == m_corridor.m_gemCost) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
				} else if (m_corridor.m_coinCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_corridor.m_coinCost);
					if (m_corridor.m_coinCost <= m_pxProfile.PROFILE_VO.m_coin) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = true;
					m_price = m_corridor.m_coinCost;
				} else if (m_corridor.m_gemCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "can";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_corridor.m_gemCost);
					if (m_corridor.m_gemCost <= m_pxProfile.PROFILE_VO.getGemNum()) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = false;
					m_price = m_corridor.m_gemCost;
				}

				break;

			// Road: the two images of the set go to layers 2 and 3; otherwise the same as case
			// "1", storing m_buildVO.m_road.
			case "2":
				SendNotification("02-13", null, "no_item");
				m_pxHospital.TILE_MAP.ChangeTile(2, m_rode.m_imageSet[0]);
				m_pxHospital.TILE_MAP.ChangeTile(3, m_rode.m_imageSet[1]);

				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Add(new EventDelegate(() => {
					this.btnNo();
				}));

				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Add(new EventDelegate(() => {
					AudioMgr.SharedInstance.PlayButtonClickSE();
					m_ui.GetComponent<Animator>()?.Play("Open");
					SendNotification("02-14");
					if (m_price == 0) {
						base.SendNotification("11-94", null, type);
					} else {
						if (m_canAfferd) {
							Price price = new Price(m_price, m_isCoin ? 0 : 1);
							m_pxProfile.SpendMoney(price);
							m_buildVO.m_road = m_rode.m_id;
							SendNotification("17-01", new EventsInfo("SetMapGarnish", string.Concat(this.m_buildVO.m_road, this.m_price)));
						} else {
							m_pxHospital.TILE_MAP.ChangeTile(2, m_buildVO.GetRoadById(m_buildVO.m_road).m_imageSet[0]);
							m_pxHospital.TILE_MAP.ChangeTile(3, m_buildVO.GetRoadById(m_buildVO.m_road).m_imageSet[1]);
                            Price price = new Price (m_price, m_isCoin ? 0 : 1);
                            SendNotification ("11-17", new MsgBoxInfo (Localization.Get ("text_225"), string.Format (Localization.Get ("lzl_wfjs"), price.ToString ()), null, null, false, false));
						}
						base.SendNotification("11-94", null, type);
					}

				}));

				this.m_ui.GetWidget<UILabel>("name").text = this.m_rode.m_displayName;
				if (m_rode.m_coinCost == m_rode.m_gemCost) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
				} else if (m_rode.m_coinCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_rode.m_coinCost);
					if (m_rode.m_coinCost <= m_pxProfile.PROFILE_VO.m_coin) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = true;
					m_price = m_rode.m_coinCost;
				} else if (m_rode.m_gemCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "can";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_rode.m_gemCost);
					if (m_rode.m_gemCost <= m_pxProfile.PROFILE_VO.getGemNum()) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = false;
					m_price = m_rode.m_gemCost;
				}
				break;

			case "3":
				SendNotification("02-13", null, "no_item");
				// Lawn: the ten images map onto layers 4–13 in a fixed non-sequential order (image
				// 2 to layer 7, 3 to 6, 6 to 13, 7 to 11, 8 to 10). The same mapping is repeated
				// in the unaffordable branch and in btnNo, so all three must change together.
				m_pxHospital.TILE_MAP.ChangeTile(4, m_lawn.m_imageSet[0]);
				m_pxHospital.TILE_MAP.ChangeTile(5, m_lawn.m_imageSet[1]);
				m_pxHospital.TILE_MAP.ChangeTile(7, m_lawn.m_imageSet[2]);
				m_pxHospital.TILE_MAP.ChangeTile(6, m_lawn.m_imageSet[3]);
				m_pxHospital.TILE_MAP.ChangeTile(8, m_lawn.m_imageSet[4]);
				m_pxHospital.TILE_MAP.ChangeTile(9, m_lawn.m_imageSet[5]);
				m_pxHospital.TILE_MAP.ChangeTile(13, m_lawn.m_imageSet[6]);
				m_pxHospital.TILE_MAP.ChangeTile(11, m_lawn.m_imageSet[7]);
				m_pxHospital.TILE_MAP.ChangeTile(10, m_lawn.m_imageSet[8]);
				m_pxHospital.TILE_MAP.ChangeTile(12, m_lawn.m_imageSet[9]);

				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Add(new EventDelegate(() => {
					this.btnNo();
				}));

				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Add(new EventDelegate(() => {
					AudioMgr.SharedInstance.PlayButtonClickSE();
					m_ui.GetComponent<Animator>()?.Play("Open");
					SendNotification("02-14");
					if (m_price == 0) {
						base.SendNotification("11-94", null, type);
					} else {
						if (m_canAfferd) {
							Price price = new Price(m_price, m_isCoin ? 0 : 1);
							m_pxProfile.SpendMoney(price);
							m_buildVO.m_lawn = m_lawn.m_id;
							// A bought lawn also resets lawnDensity to 0.2 and redraws the grass
							// from the first two images of the new lawn at that density.
							m_buildVO.lawnDensity = 0.2f;
							m_pxHospital.TILE_MAP.ChangeGrass(m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[0], m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[1], m_buildVO.lawnDensity);
							SendNotification("17-01", new EventsInfo("SetMapGarnish", string.Concat(this.m_buildVO.m_lawn, this.m_price)));
						} else {
							m_pxHospital.TILE_MAP.ChangeTile(4, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[0]);
							m_pxHospital.TILE_MAP.ChangeTile(5, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[1]);
							m_pxHospital.TILE_MAP.ChangeTile(7, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[2]);
							m_pxHospital.TILE_MAP.ChangeTile(6, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[3]);
							m_pxHospital.TILE_MAP.ChangeTile(8, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[4]);
							m_pxHospital.TILE_MAP.ChangeTile(9, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[5]);
							m_pxHospital.TILE_MAP.ChangeTile(13, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[6]);
							m_pxHospital.TILE_MAP.ChangeTile(11, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[7]);
							m_pxHospital.TILE_MAP.ChangeTile(10, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[8]);
							m_pxHospital.TILE_MAP.ChangeTile(12, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[9]);
                            Price price = new Price (m_price, m_isCoin ? 0 : 1);
                            SendNotification ("11-17", new MsgBoxInfo (Localization.Get ("text_225"), string.Format (Localization.Get ("lzl_wfjs"), price.ToString ()), null, null, false, false));
						}
						base.SendNotification("11-94", null, type);
					}

				}));

				this.m_ui.GetWidget<UILabel>("name").text = this.m_lawn.m_displayName;
				if (m_lawn.m_coinCost == m_lawn.m_gemCost) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
				} else if (m_lawn.m_coinCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_lawn.m_coinCost);
					if (m_lawn.m_coinCost <= m_pxProfile.PROFILE_VO.m_coin) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = true;
					m_price = m_lawn.m_coinCost;
				} else if (m_lawn.m_gemCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "can";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_lawn.m_gemCost);
					if (m_lawn.m_gemCost <= m_pxProfile.PROFILE_VO.getGemNum()) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = false;
					m_price = m_lawn.m_gemCost;
				}
				break;

			case "4":
				SendNotification("02-13", null, "no_item");
				// Gate: previewed by swapping the gate prefab by name instead of tile images.
				m_pxHospital.TILE_MAP.ChangeGate(m_gate.m_prefabName);

				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Add(new EventDelegate(() => {
					this.btnNo();

				}));

				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Clear();
				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Add(new EventDelegate(() => {
					AudioMgr.SharedInstance.PlayButtonClickSE();
					m_ui.GetComponent<Animator>()?.Play("Open");
					SendNotification("02-14");
					if (m_price == 0) {
						base.SendNotification("11-94", null, type);
					} else {
						if (m_canAfferd) {
							Price price = new Price(m_price, m_isCoin ? 0 : 1);
							m_pxProfile.SpendMoney(price);
							m_buildVO.m_gate = m_gate.m_id;
							SendNotification("17-01", new EventsInfo("SetMapGarnish", string.Concat(this.m_buildVO.m_gate, this.m_price)));
						} else {
                            Price price = new Price (m_price, m_isCoin ? 0 : 1);
                            SendNotification ("11-17", new MsgBoxInfo (Localization.Get ("text_225"), string.Format (Localization.Get ("lzl_wfjs"), price.ToString ()), null, null, false, false));
							// Here the message is sent before the saved gate is put back; both
							// happen before the panel reopens.
							m_pxHospital.TILE_MAP.ChangeGate(m_buildVO.GetGateById(m_buildVO.m_gate).m_prefabName);
						}
						base.SendNotification("11-94", null, type);
					}

				}));

				m_ui.GetWidget<UILabel>("name").text = this.m_gate.m_displayName;
				if (m_gate.m_coinCost == m_gate.m_gemCost) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
				} else if (m_gate.m_coinCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_gate.m_coinCost);
					if (m_gate.m_coinCost <= m_pxProfile.PROFILE_VO.m_coin) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = true;
					m_price = m_gate.m_coinCost;
				} else if (m_gate.m_gemCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "can";
					m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(m_gate.m_gemCost);
					if (m_gate.m_gemCost <= m_pxProfile.PROFILE_VO.getGemNum()) {
						m_ui.GetWidget<UILabel>("price").color = Color.white;
						m_canAfferd = true;
					} else {
						m_ui.GetWidget<UILabel>("price").color = Color.red;
						m_canAfferd = false;
					}
					m_isCoin = false;
					m_price = m_gate.m_gemCost;
				}
				break;

			// Item placement: announce the grid mode for the current size (1, 2 or 5; any other
			// size sends nothing) and start an empty cell list that BuildItems fills tap by tap.
			case "5":
                if (m_sizeType == 1) {
                    SendNotification ("02-13", null, "1x1_item");
                } else if (m_sizeType == 2) {
                    SendNotification ("02-13", null, "2x2_item");
                }
                if (m_sizeType == 5) {
                    SendNotification ("02-13", null, "5x5_item");
                }
				m_gtidItemList = new List<GridItemVO>();


				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Clear ();
				m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Add(new EventDelegate(() => {
					this.btnNo();
				}));

				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Clear ();
				// Confirm for items; the panel reopens first here. m_price 0 means a free item
				// (btnBuild2 zeroed it and BuildItems leaves it alone for equal costs); on that
				// path only a selection whose prefab name is "NULL" is saved, and the method
				// returns before the final music call.
				m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Add(new EventDelegate(() => {
					AudioMgr.SharedInstance.PlayButtonClickSE();
					this.SendNotification("11-94", null, type);
					m_ui.GetComponent<Animator>()?.Play("Open");
					SendNotification("02-14");
					if (m_price == 0) {
						// Indexing [0] relies on at least one recorded cell; Yes stays disabled
						// until BuildItems adds one.
						if (m_gtidItemList[0].name == "NULL") {
							this.m_buildVO.AddItemLis(m_gtidItemList);
							SendNotification("17-01", new EventsInfo("SetMapGarnish", this.m_gtidItemList[0].name + this.m_price));
							// If no saved item is named "Concert", the background track falls back
							// to "Haywire", which is stored in PlayerPrefs, played and logged.
							var c = 0;
							foreach (var item in m_buildVO.m_item) {
								if (item.name == "Concert") {
									c++;
								}
							}
							if (c == 0) {
								m_buildVO.m_bgm = "Haywire";
								PlayerPrefs.SetString("LastPlayBGM", m_buildVO.m_bgm);
								AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
								SendNotification("17-01", new EventsInfo("ChangeMusic", this.m_buildVO.m_bgm));
							}
						}
						return;
					} else {
						if (m_canAfferd) {
							Price price = new Price(m_price, m_isCoin ? 0 : 1);
							m_pxProfile.SpendMoney(price);
							// Saves every recorded cell and sends two mission triggers, one with
							// the cell count and one with the item id.
							this.m_buildVO.AddItemLis(this.m_gtidItemList);
							SendNotification("22-01", new MissionTriggerVO(23, this.m_gtidItemList.Count));
							SendNotification("22-01", new MissionTriggerVO(24, 1, m_currentBuildItem.m_id));
							SendNotification("17-01", new EventsInfo("SetMapGarnish", this.m_gtidItemList[0].name + this.m_price));

							// An item with its own music becomes the saved track; the Concert
							// check below can still replace it with "Haywire".
							if (m_currentBuildItem.m_music != null) {
								this.m_buildVO.m_bgm = this.m_currentBuildItem.m_music;
								PlayerPrefs.SetString("LastPlayBGM", m_buildVO.m_bgm);
								SendNotification("17-01", new EventsInfo("ChangeMusic", this.m_buildVO.m_bgm));
							}

							var c = 0;
							foreach (var item in m_buildVO.m_item) {
								if (item.name == "Concert") {
									c++;
								}
							}
							if (c == 0) {
								m_buildVO.m_bgm = "Haywire";
								PlayerPrefs.SetString("LastPlayBGM", m_buildVO.m_bgm);
								AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
								SendNotification("17-01", new EventsInfo("ChangeMusic", this.m_buildVO.m_bgm));
							}
						} else {
							// Unaffordable: each changed cell gets its previous decoration back
							// and the message shows the price; nothing is saved.
							foreach (GridItemVO item in m_gtidItemList) {
								m_pxHospital.TILE_MAP.SetDecoration(item.x, item.y, item.prename);
							}
                            Price price = new Price (m_price, m_isCoin ? 0 : 1);
                            SendNotification ("11-17", new MsgBoxInfo (Localization.Get ("text_225"), string.Format (Localization.Get ("lzl_wfjs"), price.ToString ()), null, null, false, false));
						}
					}
					// Replays the saved track, ending any preview music BuildItems started; the
					// free path returns before this.
					AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
				}));

				// Yes starts grey and disabled with the name showing "x0"; BuildItems enables it
				// after the first tap.
				m_ui.GetWidget<UISprite>("btnYes").color = Color.gray;
				m_ui.GetWidget<UIEventTrigger>("btnYes").GetComponent<BoxCollider2D>().enabled = false;
				this.m_ui.GetWidget<UILabel>("name").text = m_currentBuildItem.m_displayName + "x0";
				// Free items show "text_352"; a gem-priced item whose id is not in m_itemNeedCan
				// shows the gem icon; otherwise a coin-priced item shows the coin icon. The price
				// reads "0" until a tap.
				if (m_currentBuildItem.m_coinCost == 0 &&
					m_currentBuildItem.m_gemCost == 0) {
					m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";

				} else if ((m_currentBuildItem.m_gemCost > 0 && 
					!m_buildVO.m_itemNeedCan.Contains(m_currentBuildItem.m_id))) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "can";
					m_ui.GetWidget<UILabel>("price").text = "0";

				} else if (m_currentBuildItem.m_coinCost > 0) {
					m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
					m_ui.GetWidget<UILabel>("price").text = "0";
				}
				break;
		}
	}

	/// <summary>
	/// Cancels a placement session: cancel sound, reopen the panel of m_typeinshow, and restore
	/// what the preview changed. Tile and gate types redraw from the ids saved in m_buildVO; types
	/// 5 and 7 replay each recorded cell's previous decoration and restart the saved track.
	/// </summary>
	private void btnNo() {
		AudioMgr.SharedInstance.PlayButtonCancelSE();
		base.SendNotification("11-94", null, m_typeinshow);
		m_ui.GetComponent<Animator>()?.Play("Open");
		SendNotification("02-14");
		switch (m_typeinshow) {
			case "1":
				m_pxHospital.TILE_MAP.ChangeTile(1, m_buildVO.GetCorridorById(m_buildVO.m_corridor).m_imageSet[0]);
				break;

			case "2":
				m_pxHospital.TILE_MAP.ChangeTile(2, m_buildVO.GetRoadById(m_buildVO.m_road).m_imageSet[0]);
				m_pxHospital.TILE_MAP.ChangeTile(3, m_buildVO.GetRoadById(m_buildVO.m_road).m_imageSet[1]);
				break;

			case "3":
				m_pxHospital.TILE_MAP.ChangeTile(4, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[0]);
				m_pxHospital.TILE_MAP.ChangeTile(5, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[1]);
				m_pxHospital.TILE_MAP.ChangeTile(7, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[2]);
				m_pxHospital.TILE_MAP.ChangeTile(6, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[3]);
				m_pxHospital.TILE_MAP.ChangeTile(8, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[4]);
				m_pxHospital.TILE_MAP.ChangeTile(9, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[5]);
				m_pxHospital.TILE_MAP.ChangeTile(13, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[6]);
				m_pxHospital.TILE_MAP.ChangeTile(11, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[7]);
				m_pxHospital.TILE_MAP.ChangeTile(10, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[8]);
				m_pxHospital.TILE_MAP.ChangeTile(12, m_buildVO.GetLawnById(m_buildVO.m_lawn).m_imageSet[9]);
				break;

			case "4":
				m_pxHospital.TILE_MAP.ChangeGate(m_buildVO.GetGateById(m_buildVO.m_gate).m_prefabName);
				break;

			case "5":
			case "7":
				// Restores cells in recording order; a statue session has one entry here because
				// BuildStatues clears the list before recording a new cell.
				foreach (GridItemVO item in m_gtidItemList) {
					m_pxHospital.TILE_MAP.SetDecoration(item.x, item.y, item.prename);
				}
				AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
				break;
		}
	}

	/// <summary>
	/// Handles one tap in an item session. A cell already showing the current prefab is ignored.
	/// Otherwise the cell is counted, recorded with its old decoration and previewed, the total is
	/// recomputed as unit price times cells, Yes is enabled and the item's music (or the saved
	/// track) plays.
	/// </summary>
	private void BuildItems(ItemOnGrid iog) {
		if (iog.m_decoPrefabName != this.m_currentBuildItem.m_prefabName) {
			m_buildItemNum++;
		} else {
			return;
		}
		AudioMgr.SharedInstance.PlayButtonClickSE();
        m_gtidItemList.Add(new GridItemVO(iog.m_staticItemVO.m_x, iog.m_staticItemVO.m_y, this.m_currentBuildItem.m_prefabName, iog.m_decoPrefabName));
		// A null prefab name clears the cell instead of placing a decoration.
		if (this.m_currentBuildItem.m_prefabName == null) {
            m_pxHospital.TILE_MAP.ChangeDecoration(iog, null);
		} else {
            m_pxHospital.TILE_MAP.ChangeDecoration(iog, new DecorationVO(iog.m_staticItemVO.m_height, iog.m_staticItemVO.m_width, this.m_currentBuildItem.m_prefabName, false));
		}
		m_ui.GetWidget<UILabel>("name").text = m_currentBuildItem.m_displayName + "x" + m_buildItemNum;
		// Equal coin and gem costs show "text_352" and leave m_price as it was before the session
		// (0 from btnBuild2).
		if (m_currentBuildItem.m_coinCost == m_currentBuildItem.m_gemCost) {
			m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
			m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
		} else if (m_currentBuildItem.m_coinCost > 0) {
			// Remote config "Discount<id>" holds a percentage; -99 is the default meaning no
			// discount. Example: coin cost 200 with discount 50 gives (int)(200 × 0.5) = 100 per
			// cell, so three cells cost 300, compared with the coin balance.
			var discountValue = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + m_currentBuildItem.m_id, -99);
			var realCoinCost = m_currentBuildItem.m_coinCost;
			if (discountValue != -99) {
				realCoinCost = (int)(realCoinCost * (discountValue / 100f));
			}
			m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
			m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(realCoinCost * m_buildItemNum);
			if (realCoinCost * m_buildItemNum <= m_pxProfile.PROFILE_VO.m_coin) {
				m_ui.GetWidget<UILabel>("price").color = Color.white;
				m_canAfferd = true;
			} else {
				m_ui.GetWidget<UILabel>("price").color = Color.red;
				m_canAfferd = false;
			}
			m_isCoin = true;
			m_price = realCoinCost * m_buildItemNum;
		} else if (m_currentBuildItem.m_gemCost > 0) {
			// Same discount rule for gems; the (int) cast truncates, so 75 on a 33-gem item gives
			// 24 per cell.
			var discountValue = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + m_currentBuildItem.m_id, -99);
			var realGemCost = m_currentBuildItem.m_gemCost;
			if (discountValue != -99) {
				realGemCost = (int)(realGemCost * (discountValue / 100f));
			}
			m_ui.GetWidget<UISprite>("icon").spriteName = "can";
			m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(realGemCost * m_buildItemNum);
			if (realGemCost * m_buildItemNum <= m_pxProfile.PROFILE_VO.getGemNum()) {
				m_ui.GetWidget<UILabel>("price").color = Color.white;
				m_canAfferd = true;
			} else {
				m_ui.GetWidget<UILabel>("price").color = Color.red;
				m_canAfferd = false;
			}
			m_isCoin = false;
			m_price = realGemCost * m_buildItemNum;
		}
		m_ui.GetWidget<UISprite>("btnYes").color = new Color(25f / 255f, 212f / 255f, 65f / 255f);
		m_ui.GetWidget<UIEventTrigger>("btnYes").GetComponent<BoxCollider2D>().enabled = true;
        // Previews the item's music while placing; confirm or cancel plays the saved track again.
        if (m_currentBuildItem.m_music != null) {
            AudioMgr.SharedInstance.PlayMusic (m_currentBuildItem.m_music);
        } else {
            AudioMgr.SharedInstance.PlayMusic (m_buildVO.m_bgm);
        }
	}

	/// <summary>
	/// Shows the main panel: binds the six build-area buttons (area 6 opens statues as type 7),
	/// reloads m_buildVO and m_level from the save proxy, shows star progress towards the next
	/// build level, and updates the per-type badges.
	/// </summary>
	private void RefreshMainPanel() {
		this.SetUIType("MainUI");

		m_ui.GetWidget<UIEventTrigger>("BuildArea1").onClick.Clear();
		m_ui.GetWidget<UIEventTrigger>("BuildArea1").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();

			this.m_currentBuildType = 1;
			RefreshReplaceableGarnishPanel();
		}));

		m_ui.GetWidget<UIEventTrigger>("BuildArea2").onClick.Clear();
		m_ui.GetWidget<UIEventTrigger>("BuildArea2").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();

			this.m_currentBuildType = 2;
			RefreshReplaceableGarnishPanel();
		}));

		m_ui.GetWidget<UIEventTrigger>("BuildArea3").onClick.Clear();
		m_ui.GetWidget<UIEventTrigger>("BuildArea3").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();

			this.m_currentBuildType = 3;
			RefreshReplaceableGarnishPanel();
		}));

		m_ui.GetWidget<UIEventTrigger>("BuildArea4").onClick.Clear();
		m_ui.GetWidget<UIEventTrigger>("BuildArea4").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();

			this.m_currentBuildType = 4;
			RefreshReplaceableGarnishPanel();
		}));

		m_ui.GetWidget<UIEventTrigger>("BuildArea5").onClick.Clear();
		m_ui.GetWidget<UIEventTrigger>("BuildArea5").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();

			this.m_currentBuildType = 5;
			RefreshItemGarnishPanel();
		}));

		m_ui.GetWidget<UIEventTrigger>("BuildArea6").onClick.Clear();
		m_ui.GetWidget<UIEventTrigger>("BuildArea6").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();

			this.m_currentBuildType = 7;
			RefreshStatueUI();
		}));

		var sum = 0;

		// Progress is the sum of the star counts of all sickrooms.
		foreach (SickroomStatusVO item in m_pxSickroom.SICKROOM_STATUS_LIST) {
			sum += m_pxSickroom.GetSickroomStar(item.m_id);
		}
		this.m_buildVO = m_pxSave.m_allSavedata.m_buildVO;
		this.m_level = m_buildVO.m_buildLevel;
		// Stars needed by level: 0→10, 1→30, 2→50, 3→80, 4→110. The button needs levelMax >
		// m_level, so the level can be raised here only up to 4. Example: level 2 with 55 stars
		// shows "55/50" and enables the button; at level 4 it stays disabled.
		var levelMax = 4;
		var needNum = 0;
		if (m_level == 0) {
			needNum = 10;
		} else if (m_level == 1) {
			needNum = 30;
		} else if (m_level == 2) {
			needNum = 50;
		} else if (m_level == 3) {
			needNum = 80;
		} else if (m_level == 4) {
			needNum = 110;
		}
		m_ui.GetWidget<Transform>("Level").gameObject.SetActive(true);
		// The level is shown one-based.
		m_ui.GetWidget("Level").SetValue(string.Format(Localization.Get("leo_343"), (m_level + 1)));
		m_ui.GetWidget("StarBarNum").SetValue(sum + "/" + needNum);
		// Slider fill is stars over the threshold, e.g. 25 of 50 gives 0.5.
		m_ui.GetWidget<UISlider>("StarBar").value = sum / (float)needNum;
        if (sum >= needNum && levelMax > m_level) {
            m_ui.GetWidget<BoxCollider2D>("btnLevel").enabled = true;
            m_ui.GetWidget<UIButton>("btnLevel").state = UIButtonColor.State.Normal;
            m_ui.GetWidget<UIButton>("btnLevel").onClick.Clear();
            m_ui.GetWidget<UIButton>("btnLevel").onClick.Add(new EventDelegate(() => {
                AudioMgr.SharedInstance.PlayButtonClickSE();

                // Raises the saved level directly, recomputes badges and rebuilds this panel
                // through a delayed "01-07" action so thresholds and unlocked entries follow the
                // new level.
                m_pxSave.m_allSavedata.m_buildVO.m_buildLevel += 1;
                m_buildVO.refreshRedPointNum();
                SendNotification("01-07", new DelayActionInfo(() => {
                    this.RefreshMainPanel();
                }));
            }));
        } else {
            m_ui.GetWidget<BoxCollider2D>("btnLevel").enabled = false;
            m_ui.GetWidget<UIButton>("btnLevel").state = UIButtonColor.State.Disabled;
        }
        m_ui.GetWidget("Title").SetValue (Localization.Get ("lzl_zx"));

		// Badge counts are recomputed from m_buildVO first; each dot is shown only when its count
		// is non-zero.
		m_buildVO.refreshRedPointNum();
		m_ui.GetWidget("redpoint1").SetValue(m_buildVO.newcorridor.ToString());
		m_ui.GetWidget<Transform>("Sprite1").gameObject.SetActive(m_buildVO.newcorridor != 0);
		m_ui.GetWidget("redpoint2").SetValue(m_buildVO.newroad.ToString());
		m_ui.GetWidget<Transform>("Sprite2").gameObject.SetActive(m_buildVO.newroad != 0);
		m_ui.GetWidget("redpoint3").SetValue(m_buildVO.newlawn.ToString());
		m_ui.GetWidget<Transform>("Sprite3").gameObject.SetActive(m_buildVO.newlawn != 0);
		m_ui.GetWidget("redpoint4").SetValue(m_buildVO.newgate.ToString());
		m_ui.GetWidget<Transform>("Sprite4").gameObject.SetActive(m_buildVO.newgate != 0);
		m_ui.GetWidget("redpoint5").SetValue(m_buildVO.newitem.ToString());
		m_ui.GetWidget<Transform>("Sprite5").gameObject.SetActive(m_buildVO.newitem != 0);
		m_ui.GetWidget("redpoint6").SetValue(m_buildVO.newsn.ToString());
		m_ui.GetWidget<Transform>("Sprite6").gameObject.SetActive(m_buildVO.newsn != 0);

	}

	/// <summary>
	/// Shows the shared list panel for corridor, road, lawn and gate. With isHalf it only refreshes
	/// row markers against the saved id and enables Build when the current selection differs from
	/// it; otherwise it rebinds Back and Build and reloads the list, whose rows onSetIcon binds.
	/// </summary>
	private void RefreshReplaceableGarnishPanel(bool isHalf = false) {
		this.SetUIType("Type1UI");
		m_ui.GetWidget("Level").SetEnable(false);

		switch (m_currentBuildType) {
			case 1:
				m_ui.GetWidget("Title").SetValue(Localization.Get("lzl_zdb"));
				break;
			case 2:
				m_ui.GetWidget("Title").SetValue(Localization.Get("lzl_zdl"));
				break;
			case 3:
				m_ui.GetWidget("Title").SetValue(Localization.Get("lzl_zcp"));
				break;
			case 4:
				m_ui.GetWidget("Title").SetValue(Localization.Get("lzl_zdm"));
				break;

			case 7:
				m_ui.GetWidget("Title").SetValue (Localization.Get("lzl_jgjz"));
				break;
		}

		// isHalf path, used by "11-94" after a placement session: the rows and the m_corridor,
		// m_rode, m_lawn or m_gate selection are kept from before.
		if (isHalf) {
			switch (m_currentBuildType) {
				case 1:
					// 刷新红点
					foreach (var item in m_currentItemList) {
						item.GetComponent<BuildItem>().SetNew(m_buildVO.m_corridor);
					}

					if (m_corridor.m_id == m_buildVO.m_corridor) {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
					} else {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
					}

					break;

				case 2:
					// 刷新红点
					foreach (var item in m_currentItemList) {
						item.GetComponent<BuildItem>().SetNew(m_buildVO.m_road);
					}

					if (m_rode.m_id == m_buildVO.m_road) {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
					} else {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
					}

					break;

				case 3:
					// 刷新红点
					foreach (var item in m_currentItemList) {
						item.GetComponent<BuildItem>().SetNew(m_buildVO.m_lawn);
					}

					if (m_lawn.m_id == m_buildVO.m_lawn) {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
					} else {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
					}

					break;

				case 4:

					// Gate rows use SetNew2, matching Set3 and SetSelect2 used for them elsewhere.
					foreach (var item in m_currentItemList) {
						item.GetComponent<BuildItem>().SetNew2(m_buildVO.m_gate);
					}

					if (m_gate.m_id == m_buildVO.m_gate) {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
					} else {
						m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
						m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
					}

					break;
			}
		} else {
			// onSetIcon refills the row list during Load.
			m_currentItemList.Clear();

			m_ui.GetWidget<UIButton>("btnBack").onClick.Clear();
			// Back marks the current type's unlocked entries as seen (same rule as onReturn) and
			// shows the main panel.
			m_ui.GetWidget<UIButton>("btnBack").onClick.Add(new EventDelegate(() => {
				switch (m_currentBuildType) {
					case 1:
						m_buildVO.newcorridor = 0;
						foreach (ReplaceableGarnishVO item in m_pxHospital.AvailableCorridor) {
							if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
								if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
									m_buildVO.m_oldItemId.Add (item.m_id);
								}
							}
						}
						break;

					case 2:
						m_buildVO.newroad = 0;
						foreach (ReplaceableGarnishVO item in m_pxHospital.AvailableRoad) {
							if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
								if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
									m_buildVO.m_oldItemId.Add (item.m_id);
								}
							}
						}
						break;

					case 3:
						m_buildVO.newlawn = 0;
						foreach (ReplaceableGarnishVO item in m_pxHospital.AvailableLawn) {
							if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
								if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
									m_buildVO.m_oldItemId.Add (item.m_id);
								}
							}
						}
						break;

					case 4:
						m_buildVO.newgate = 0;
						foreach (ItemGarnishVO item in m_pxHospital.AvailableGate) {
							if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
								if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
									m_buildVO.m_oldItemId.Add (item.m_id);
								}
							}
						}
						break;
				}

				AudioMgr.SharedInstance.PlayButtonCancelSE();
				this.RefreshMainPanel();
			}));

			m_ui.GetWidget<UIButton>("btnBuild").onClick.Clear();
			// Build runs delayBuild as a coroutine on GameFacade.Instance so the panel can close
			// before placement starts.
			m_ui.GetWidget<UIButton>("btnBuild").onClick.Add(new EventDelegate(() => {
				AudioMgr.SharedInstance.PlayButtonClickSE();
                GameFacade.Instance.StartCoroutine(delayBuild());
			}));

			// The row count comes from the available list of the current type; onSetIcon indexes
			// the same list.
			var _scrollView = m_ui.GetWidget<LScrollView>("Scroll View");

			switch (m_currentBuildType) {
				case 1:
					_scrollView.Load(m_pxHospital.AvailableCorridor.Count, new LScrollView.SET_ITEM(onSetIcon));
					break;

				case 2:
					_scrollView.Load(m_pxHospital.AvailableRoad.Count, new LScrollView.SET_ITEM(onSetIcon));
					break;

				case 3:
					_scrollView.Load(m_pxHospital.AvailableLawn.Count, new LScrollView.SET_ITEM(onSetIcon));
					break;

				case 4:
					_scrollView.Load(m_pxHospital.AvailableGate.Count, new LScrollView.SET_ITEM(onSetIcon));
					break;
			}
		}
	}

    /// <summary>
    /// Closes the panel with onReturn, waits 0.15 s, then sends "11-96" with the selection and the
    /// type string. Tile and gate types do nothing when there is no selection. For type 7 the body
    /// is not read, because "11-96" with type "7" calls buildStatue, which works from
    /// m_currentBuildItem.
    /// </summary>
    IEnumerator delayBuild() {
        if (m_currentBuildType == 1) {
            if (m_corridor != null) {
                onReturn();
                yield return new WaitForSeconds (0.15f);
                // HandleNotification routes this to InShow, which reads m_corridor again rather
                // than the body.
                this.SendNotification("11-96", m_corridor, "1");
            }
        } else if (m_currentBuildType == 2) {
            if (m_rode != null) {
                onReturn();
                yield return new WaitForSeconds (0.15f);
                this.SendNotification("11-96", m_rode, "2");
            }
        } else if (m_currentBuildType == 3) {
            if (m_lawn != null) {
                onReturn();
                yield return new WaitForSeconds (0.15f);
                this.SendNotification("11-96", m_lawn, "3");
            }
        } else if (m_currentBuildType == 4) {
            if (m_gate != null) {
                onReturn();
                yield return new WaitForSeconds (0.15f);
                this.SendNotification("11-96", m_gate, "4");
            }
        } else if (m_currentBuildType == 7) {
            onReturn();
            yield return new WaitForSeconds (0.15f);
            this.SendNotification("11-96", m_gate, "7");
        }
    }

	/// <summary>
	/// Shows the item panel. With isHalf it only sets the title, keeping the list and selection
	/// from before the placement session; otherwise it binds Back, Build and the three size tabs
	/// and loads the small-size list.
	/// </summary>
	private void RefreshItemGarnishPanel(bool isHalf = false) {
		this.SetUIType("Type2UI");
		m_ui.GetWidget("Level").SetEnable(false);
		m_ui.GetWidget("Title").SetValue (Localization.Get ("lzl_zsw"));

		if (isHalf) {
			return;
		}

		var backButton = m_ui.GetWidget<UIButton>("btnBack2");
		backButton.onClick.Clear();
		backButton.onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonCancelSE();
			// Marks unlocked map items as seen before returning to the main panel.
			switch (m_currentBuildType) {
				case 5:
					m_buildVO.newitem = 0;
					foreach (ItemGarnishVO item in m_pxHospital.AvailableMapItem) {
						if (item.m_unlockLevel <= m_buildVO.m_buildLevel) {
							if (!m_buildVO.m_oldItemId.Contains (item.m_id)) {
								m_buildVO.m_oldItemId.Add (item.m_id);
							}
						}
					}
					break;
			}
			this.RefreshMainPanel();
		}));
		var buildButton = m_ui.GetWidget<UIButton>("btnBuild2");
		buildButton.onClick.Clear();
		buildButton.onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();
			// An item already in m_itemNeedCan, or with a gem cost of 0 or less other than -1,
			// goes straight to placement. Any other gem item must be unlocked first through a
			// confirm dialog, and a gem cost of -1 only shows the "lzl_fl2" message.
			if (m_currentBuildType == 5) {
				if (m_currentBuildItem != null) {
					if (m_buildVO.m_itemNeedCan.Contains(m_currentBuildItem.m_id) || (m_currentBuildItem.m_gemCost <= 0 && m_currentBuildItem.m_gemCost != -1)) {
						onReturn();
						// Count and price are zeroed before "11-96" so the session starts at x0
						// and a free item keeps m_price at 0.
						this.m_buildItemNum = 0;
						this.m_price = 0;
						SendNotification("11-96", m_currentBuildItem, "5");
					} else {
						// The dialog price uses the remote discount, e.g. 100 gems with discount
						// 80 shows 80.
						var discountValue = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + m_currentBuildItem.m_id, -99);
						var p = new Price(m_currentBuildItem.m_gemCost, 1);
						if (discountValue != -99) {
							p = new Price((int)(m_currentBuildItem.m_gemCost * (discountValue / 100f)), 1);
						}
						if (m_currentBuildItem.m_gemCost != -1) {
							SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), 
								string.Format(Localization.Get("text_90"), p.ToString()), () => {
									// The gem balance is checked when the player confirms, with
									// the same discounted price as the dialog.
									if ((discountValue != -99 ? (int)(m_currentBuildItem.m_gemCost * (discountValue / 100f)) : m_currentBuildItem.m_gemCost) <= m_pxProfile.PROFILE_VO.getGemNum()) {
										if (m_currentBuildItem.m_music != null) {
											// An item with music first posts a "bgm" reward popup
											// naming it.
											RewardVO rewardvo = new RewardVO();
											rewardvo.m_rewardType = 7;
											rewardvo.m_target = (LabelString)string.Format(Localization.Get("lzl_music3"), m_currentBuildItem.m_displayName);
											this.SendNotification("07-02", new RewardVO[] { rewardvo }, "bgm");
										}
										// Unlocking adds the id to m_itemNeedCan and rebuilds the
										// hospital's static data; the logged amount is the
										// undiscounted m_gemCost while the discounted price is
										// spent. refreshItem then redraws the header as a coin
										// item.
										m_buildVO.m_itemNeedCan.Add(m_currentBuildItem.m_id);
										m_pxHospital.BuildStaticData(true);
										SendNotification("17-01", new EventsInfo("UseGem=>BuyGarnish", m_currentBuildItem.m_id, m_currentBuildItem.m_gemCost));
										var price = new Price(m_currentBuildItem.m_gemCost, 1);
										if (discountValue != -99) {
											price = new Price((int)(m_currentBuildItem.m_gemCost * (discountValue / 100f)), 1);
										}
										m_pxProfile.SpendMoney(price);
                                        refreshItem ();
									} else {
										SendNotification ("11-17", new MsgBoxInfo (Localization.Get ("text_225"), string.Format (Localization.Get ("lzl_wfjs"), p.ToString ()), null, null, false, false));
									}
								}, () => {
								}, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
						} else {
							SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("lzl_fl2"), null, null, false, false));
						}
					}
				}
			}
		}));

		// The three tabs reload the list for sizes 1, 2 and 5.
		UIEventTrigger smallButton = m_ui.GetWidget<UIEventTrigger>("btnSmall");
		smallButton.GetComponentInChildren<UILabel>().text = Localization.Get ("lzl_small");
		smallButton.onClick.Clear();
		smallButton.onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();
			refreshItemGarnish(1);
		}));

		UIEventTrigger midButton = m_ui.GetWidget<UIEventTrigger>("btnMid");
		midButton.GetComponentInChildren<UILabel>().text = Localization.Get ("lzl_mid");
		midButton.onClick.Clear();
		midButton.onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();
			refreshItemGarnish(2);
		}));

		UIEventTrigger bigButton = m_ui.GetWidget<UIEventTrigger>("btnBig");
		bigButton.GetComponentInChildren<UILabel>().text = Localization.Get ("lzl_big");
		bigButton.onClick.Clear();
		bigButton.onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();
			refreshItemGarnish(5);
		}));

		// The panel opens on the small-size list.
		refreshItemGarnish(1);
	}

	/// <summary>
	/// Switches the size filter: stores it in m_sizeType, fetches that size's available items into
	/// m_garnishList, tints the chosen tab, reloads the list through onSetIcon2 (type 5 only) and
	/// scrolls back to the start.
	/// </summary>
	private void refreshItemGarnish(int size) {
		var _scrollView = m_ui.GetWidget<Loader>("Scroll View2");

        m_sizeType = size;
		m_garnishList = m_pxHospital.GetAvailableItemLis(m_sizeType);
		switch (size) {
			case 1:
				m_ui.GetWidget<UISprite>("btnMid").color = m_releaseColor;
				m_ui.GetWidget<UISprite>("btnBig").color = m_releaseColor;
				m_ui.GetWidget<UISprite>("btnSmall").color = m_pressColor;
				break;
			case 2:
				m_ui.GetWidget<UISprite>("btnSmall").color = m_releaseColor;
				m_ui.GetWidget<UISprite>("btnBig").color = m_releaseColor;
				m_ui.GetWidget<UISprite>("btnMid").color = m_pressColor;
				break;
			case 5:
				m_ui.GetWidget<UISprite>("btnSmall").color = m_releaseColor;
				m_ui.GetWidget<UISprite>("btnMid").color = m_releaseColor;
				m_ui.GetWidget<UISprite>("btnBig").color = m_pressColor;
				break;
		}
		
		switch (m_currentBuildType) {
			case 5:
				_scrollView.Load(m_garnishList.Count, new Loader.SET_ITEM(onSetIcon2), null, false, true);
				break;
		}
		_scrollView.GetComponent<UIScrollView> ().ResetPosition ();
	}

	/// <summary>
	/// Binds one row of the tile or gate list at index; index 0 starts a new row list. A click on a
	/// row whose unlock level is above m_level does nothing; otherwise it becomes the selection,
	/// every row redraws its selection mark, and Build is enabled only if it differs from the saved
	/// id.
	/// </summary>
	private void onSetIcon(GameObject go, int index) {
		if (index == 0) {
			m_currentItemList.Clear();
		}
		m_currentItemList.Add(go);

		if (m_currentBuildType == 1) {
			BuildItem item = go.GetComponent<BuildItem>();
			item.Set(m_pxHospital.AvailableCorridor[index], this.m_level);
			UIEventTrigger evenT = go.GetComponent<UIEventTrigger>();
			evenT.onClick.Clear();
			evenT.onClick.Add(new EventDelegate(() => {
				// Each closure captures its own index, so the click reads its entry from the list
				// at click time.
				if (m_pxHospital.AvailableCorridor[index].m_unlockLevel > this.m_level) {
					return;
				}
				AudioMgr.SharedInstance.PlayButtonClickSE();

				this.m_corridor = m_pxHospital.AvailableCorridor[index];
				foreach (GameObject item2 in this.m_currentItemList) {
					item2.GetComponent<BuildItem>().SetSelect(this.m_corridor);
				}

				if (m_corridor.m_id == m_buildVO.m_corridor) {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
				} else {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
				}
			}));

			// The row in use shows useobj and background "002"; the others use "001".
			item.useobj.gameObject.SetActive (m_buildVO.m_corridor == m_pxHospital.AvailableCorridor[index].m_id);
			item.bg.spriteName = m_buildVO.m_corridor == m_pxHospital.AvailableCorridor[index].m_id ? "002" : "001";

			// Every row bind resets the selection to the saved entry and disables Build, so after
			// a load the selection equals what is already in use.
			this.m_corridor = m_buildVO.GetCorridorById(this.m_buildVO.m_corridor);
			m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
			m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;

		} else if (m_currentBuildType == 2) {
			go.GetComponent<BuildItem>().Set(m_pxHospital.AvailableRoad[index], this.m_level);
			go.GetComponent<UIEventTrigger>().onClick.Clear();
			go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
				if (m_pxHospital.AvailableRoad[index].m_unlockLevel > this.m_level) {
					return;
				}
				AudioMgr.SharedInstance.PlayButtonClickSE();

				this.m_rode = m_pxHospital.AvailableRoad[index];
				foreach (GameObject item in this.m_currentItemList) {
					item.GetComponent<BuildItem>().SetSelect(this.m_rode);
				}

				if (m_rode.m_id == m_buildVO.m_road) {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
				} else {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
				}
			}));

			go.GetComponent<BuildItem> ().useobj.gameObject.SetActive (m_buildVO.m_road == m_pxHospital.AvailableRoad [index].m_id);
			go.GetComponent<BuildItem> ().bg.spriteName = m_buildVO.m_road == m_pxHospital.AvailableRoad [index].m_id ? "002" : "001";

			this.m_rode = m_buildVO.GetRoadById(this.m_buildVO.m_road);
			m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
			m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;

		} else if (m_currentBuildType == 3) {
			go.GetComponent<BuildItem>().Set(m_pxHospital.AvailableLawn[index], this.m_level);
			go.GetComponent<UIEventTrigger>().onClick.Clear();
			go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
				if (m_pxHospital.AvailableLawn[index].m_unlockLevel > this.m_level) {
					return;
				}
				AudioMgr.SharedInstance.PlayButtonClickSE();

				this.m_lawn = m_pxHospital.AvailableLawn[index];
				foreach (GameObject item in this.m_currentItemList) {
					item.GetComponent<BuildItem>().SetSelect(this.m_lawn);
				}

				if (m_lawn.m_id == m_buildVO.m_lawn) {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
				} else {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
				}
			}));

			go.GetComponent<BuildItem>().useobj.gameObject.SetActive(m_buildVO.m_lawn == m_pxHospital.AvailableLawn[index].m_id);
			go.GetComponent<BuildItem>().bg.spriteName = m_buildVO.m_lawn == m_pxHospital.AvailableLawn[index].m_id ? "002" : "001";

			this.m_lawn = m_buildVO.GetLawnById(this.m_buildVO.m_lawn);
			m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
			m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
		} else if (m_currentBuildType == 4) {

			var item = go.GetComponent<BuildItem>();
			item.Set3(m_pxHospital.AvailableGate[index], this.m_level);
			UIEventTrigger evenT = go.GetComponent<UIEventTrigger>();
			evenT.onClick.Clear();
			evenT.onClick.Add(new EventDelegate(() => {
				if (m_pxHospital.AvailableGate[index].m_unlockLevel > this.m_level) {
					return;
				}
				AudioMgr.SharedInstance.PlayButtonClickSE();

				this.m_gate = m_pxHospital.AvailableGate[index];
				foreach (GameObject item2 in this.m_currentItemList) {
					item2.GetComponent<BuildItem>().SetSelect2(this.m_gate);
				}

				if (m_gate.m_id == m_buildVO.m_gate) {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
				} else {
					m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = true;
					m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Normal;
				}
			}));

			item.useobj.gameObject.SetActive(m_buildVO.m_gate == m_pxHospital.AvailableGate[index].m_id);
			item.bg.spriteName = m_buildVO.m_gate == m_pxHospital.AvailableGate[index].m_id ? "002" : "001";

			this.m_gate = m_buildVO.GetGateById(this.m_buildVO.m_gate);
			m_ui.GetWidget<UIEventTrigger>("btnBuild").GetComponent<BoxCollider2D>().enabled = false;
			m_ui.GetWidget<UIButton>("btnBuild").state = UIButtonColor.State.Disabled;
		}
	}

	/// <summary>
	/// Binds one row of the item list. Index 0 also becomes the default selection and fills the
	/// header with its name and the "text_352" price; its background is "002", the rest "001".
	/// </summary>
	private void onSetIcon2(GameObject go, int index) {
		if (index == 0) {
			m_currentItemList.Clear();
			m_currentBuildItem = m_garnishList[index];
			this.m_ui.GetWidget("type2Name").SetValue(m_currentBuildItem.m_displayName);
			m_ui.GetWidget<UISprite>("type2Icon").spriteName = "icon_money";
			this.m_ui.GetWidget("type2Price").SetValue(Localization.Get("text_352"));

			go.GetComponent<BuildItem>().bg.spriteName = "002";
			// An entry whose prefab name is "NULL" shows its own name on the share label.
			if (m_currentBuildItem.m_prefabName == "NULL") {
				m_ui.GetWidget("txtShare").SetValue(m_currentBuildItem.m_displayName);
			}
		} else {
			go.GetComponent<BuildItem>().bg.spriteName = "001";
		}
		m_currentItemList.Add(go);

		go.GetComponent<BuildItem>().Set2(m_garnishList[index], this.m_level, null);
		UIEventTrigger evenT = go.GetComponent<UIEventTrigger>();
		evenT.onClick.Clear();
		evenT.onClick.Add(new EventDelegate(() => {
			// The lock test reads GetItemLis(m_sizeType) at this row's index, so that list and
			// m_garnishList are matched by position.
			if (m_pxHospital.GetItemLis(m_sizeType)[index].m_unlockLevel > this.m_level) {
				return;
			}
			AudioMgr.SharedInstance.PlayButtonClickSE();

			m_currentBuildItem = m_garnishList[index];
			m_ui.GetWidget("txtShare").SetValue(m_currentBuildItem.m_prefabName == "NULL" ? m_currentBuildItem.m_displayName.STRING : Localization.Get("lzl_jz"));

            refreshItem();
		}));
	}

    /// <summary>
    /// Redraws the item header for m_currentBuildItem, highlights its row and updates the music
    /// preview. Free items show "text_352"; gem items (or -1) not yet in m_itemNeedCan show the gem
    /// price and "text_26"; the rest show the coin price and "lzl_jz". Example: discount 75 on a
    /// 1000-coin item shows 750.
    /// </summary>
    private void refreshItem() {
        this.m_ui.GetWidget("type2Name").SetValue(m_currentBuildItem.m_displayName);
        var discountValue = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + m_currentBuildItem.m_id, -99);
        if (m_currentBuildItem.m_coinCost == 0 &&
            m_currentBuildItem.m_gemCost == 0) {
            m_ui.GetWidget<UISprite>("type2Icon").spriteName = "icon_money";
            m_ui.GetWidget("type2Price").SetValue(Localization.Get("text_352"));
        } else {
            if ((m_currentBuildItem.m_gemCost > 0 || m_currentBuildItem.m_gemCost == -1) &&
                (!m_buildVO.m_itemNeedCan.Contains(m_currentBuildItem.m_id))) {
                m_ui.GetWidget<UISprite>("type2Icon").spriteName = "can";
                if (discountValue != -99) {
                    m_ui.GetWidget("type2Price").SetValue(ChineseNumberConvert.ToNumber((long)(m_currentBuildItem.m_gemCost * (discountValue / 100f))));
                } else {
                    m_ui.GetWidget("type2Price").SetValue(ChineseNumberConvert.ToNumber(m_currentBuildItem.m_gemCost));
                }
                // A gem cost of -1 replaces the number with the "lzl_fl1" text.
                if (m_currentBuildItem.m_gemCost == -1) {
                    m_ui.GetWidget("type2Price").SetValue(Localization.Get("lzl_fl1"));
                }
                m_ui.GetWidget("txtShare").SetValue(Localization.Get("text_26"));
            } else {
                m_ui.GetWidget<UISprite>("type2Icon").spriteName = "icon_money";
                if (discountValue != -99) {
                    m_ui.GetWidget("type2Price").SetValue(ChineseNumberConvert.ToNumber((long)(m_currentBuildItem.m_coinCost * (discountValue / 100f))));
                } else {
                    m_ui.GetWidget("type2Price").SetValue(ChineseNumberConvert.ToNumber(m_currentBuildItem.m_coinCost));
                }
                m_ui.GetWidget("txtShare").SetValue(Localization.Get("lzl_jz"));
            }
        }

        foreach (GameObject item2 in m_currentItemList) {
            item2.GetComponent<BuildItem>().SetSelect2(m_currentBuildItem);
        }

        refreshBackgroundMusic ();
    }


    /// <summary>
    /// Plays the item's own music only while its id is not in m_itemNeedCan; otherwise the saved
    /// background track.
    /// </summary>
    private void refreshBackgroundMusic() {
        if (m_currentBuildItem.m_music != null && !m_buildVO.m_itemNeedCan.Contains(m_currentBuildItem.m_id)) {
            AudioMgr.SharedInstance.PlayMusic(m_currentBuildItem.m_music);
        } else {
            AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
        }
    }

	/// <summary>
	/// Shows the "Main" tab and enables exactly the named sub-panel among the six; a name not in
	/// the list disables them all. Also marks the screen as browsing through m_isNormal.
	/// </summary>
	protected void SetUIType(string uiType) {
		string[] uis = new string[] {"MainUI", "Type1UI", "Type2UI", "Type3UI", "StDetailUI", "Type4UI"};
		m_isNormal = true;
		m_ui.ShowTab("Main");
		for (int i = 0; i < uis.Length; i++) {
			m_ui.GetWidget(uis[i]).SetEnable(uiType == uis[i]);
		}
	}

	#region metedo Statue

	/// <summary>
	/// Shows the statue list and leaves detail mode. With isHalf it only redraws the header for the
	/// current statue. Otherwise it binds Build (reset count, price and preview cell, then
	/// delayBuild), Research (detail page for the selected statue's next level) and the materials
	/// button, loads the list and selects its first entry.
	/// </summary>
	protected void RefreshStatueUI(bool isHalf = false) {
		this.SetUIType("Type3UI");
		m_ui.GetWidget("Level").SetEnable(false);
		m_ui.GetWidget("Title").SetValue(Localization.Get("lzl_jgjz"));
		m_isStatueDetail = false;
		if (isHalf) {
			refreshStatueItem();
			return;
		}
		m_ui.GetWidget("btnBuild3").SetButtonCallback(() => {
			this.m_buildItemNum = 0;
			this.m_price = 0;
			// Clearing the cell keeps BuildStatues from restoring a cell left from an older
			// session.
			m_curBuildingStatueIOG = null;
			GameFacade.Instance.StartCoroutine(delayBuild());
		});
		m_ui.GetWidget("btnResearch3").SetButtonCallback(() => {
			if (!string.IsNullOrEmpty(m_curSelectStatueName)) {
				var item = m_pxStatue.GetNextStatueItemVOByID(m_curSelectStatueName);
				showStatueDetail(item);
			}
		});
		m_ui.GetWidget("btnItem").SetButtonCallback(() => {
			m_isStatueDetail = true;
			RefreshMaterialsUI();
		});

		refreshItemStatues (1);

		// Relies on refreshItemStatues having filled m_garnishList with at least one entry.
		m_currentBuildItem = m_garnishList [0];
		refreshStatueItem();
	}

	/// <summary>
	/// Loads the statue list. The type is stored and the selected name cleared, but the data comes
	/// from GetAvailableItemLis(99) whatever type is passed.
	/// </summary>
	private void refreshItemStatues(int type) {
		this.m_StatueBuildType = type;
		this.m_curSelectStatueName = "";

		var _scrollView = m_ui.GetWidget<Loader>("Scroll View3");

		m_garnishList = m_pxHospital.GetAvailableItemLis(99);
		_scrollView.Load(m_garnishList.Count, new Loader.SET_ITEM(onSetStatueIcon), null, false, true);

		_scrollView.GetComponent<UIScrollView> ().ResetPosition ();
	}

	/// <summary>
	/// Binds one statue row: the first row is drawn in white, the others in the colour the statue
	/// proxy gives for the prefab. Clicks are ignored while the row's lock marker is active.
	/// </summary>
	protected void onSetStatueIcon(GameObject go, int index) {
		if (index == 0) {
			m_currentItemList.Clear();
		}
		m_currentItemList.Add(go);

		var c = index == 0 ? Color.white : m_pxStatue.GetStatueColor(m_garnishList[index].m_prefabName);
		go.GetComponent<BuildItem>().SetStatue(m_garnishList[index], c);
		UIEventTrigger evenT = go.GetComponent<UIEventTrigger>();
		evenT.onClick.Clear();
		evenT.onClick.Add(new EventDelegate(() => {
			if (go.GetComponent<BuildItem>().mlock.gameObject.activeSelf) {
				return;
			}
			AudioMgr.SharedInstance.PlayButtonClickSE();
			m_currentBuildItem = m_garnishList [index];
			refreshStatueItem();
		}));
	}

	/// <summary>
	/// Binds one row of the fixed 21-row materials list: indices 0–5 are blueprint pieces 1–6 and
	/// 6–20 the other dropped materials, each with its owned count, sprite name and description key
	/// rw_060–rw_080. The order matches the id switch in showStatueDetail (60001–60006, then
	/// 61001–61015).
	/// </summary>
	protected void onSetMaterialIcon(GameObject go, int index) {
		if (index == 0) {
			m_currentItemList.Clear();
		}
		m_currentItemList.Add(go);
		var matName = "";
		var matDesc = "";
		var ownnum = 0;
		switch (index) {
			case 0: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece1;
					matName = "buleprint1";
					matDesc = Localization.Get("rw_060");
				}
				break;

			case 1: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece2;
					matName = "buleprint2";
					matDesc = Localization.Get("rw_061");
				}
				break;

			case 2: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece3;
					matName = "buleprint3";
					matDesc = Localization.Get("rw_062");
				}
				break;
			case 3: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece4;
					matName = "buleprint4";
					matDesc = Localization.Get("rw_063");
				}
				break;
			case 4: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece5;
					matName = "buleprint5";
					matDesc = Localization.Get("rw_064");
				}
				break;
			case 5: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece6;
					matName = "buleprint6";
					matDesc = Localization.Get("rw_065");
				}
				break;
			case 6: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialRock;
					matName = "material_rock";
					matDesc = Localization.Get("rw_066");
				}
				break;
			case 7: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialWood;
					matName = "material_wood";
					matDesc = Localization.Get("rw_067");
				}
				break;
			case 8: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialMetal;
					matName = "material_metal";
					matDesc = Localization.Get("rw_068");
				}
				break;
			case 9: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialJade;
					matName = "material_marble";
					matDesc = Localization.Get("rw_069");
				}
				break;
			case 10: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialNanmu;
					matName = "material_nanmu";
					matDesc = Localization.Get("rw_070");
				}
				break;
			case 11: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialJewel;
					matName = "material_jewelry";
					matDesc = Localization.Get("rw_071");
				}
				break;
			case 12: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialSucker;
					matName = "material_tentacle";
					matDesc = Localization.Get("rw_072");
				}
				break;
			case 13: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialHair;
					matName = "material_hair";
					matDesc = Localization.Get("rw_073");
				}
				break;
			case 14: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialFluid;
					matName = "material_mucus";
					matDesc = Localization.Get("rw_074");
				}
				break;
			case 15: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialColorfulGlass;
					matName = "material_glass";
					matDesc = Localization.Get("rw_075");
				}
				break;
			case 16: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintWhite;
					matName = "material_paint1";
					matDesc = Localization.Get("rw_076");
				}
				break;
			case 17: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlack;
					matName = "material_paint2";
					matDesc = Localization.Get("rw_077");
				}
				break;
			case 18: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintRed;
					matName = "material_paint3";
					matDesc = Localization.Get("rw_078");
				}
				break;
			case 19: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintYellow;
					matName = "material_paint4";
					matDesc = Localization.Get("rw_079");
				}
				break;
			case 20: {
					ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlue;
					matName = "material_paint5";
					matDesc = Localization.Get("rw_080");
				}
				break;
		}
		go.GetComponent<BuildItem>().SetStatueMat(matName, matDesc, ownnum);
	}

	/// <summary>
	/// Redraws the statue header for m_currentBuildItem and highlights its row. The "NULL" entry is
	/// free and cannot be researched; a level-0 statue has no price and cannot be built; otherwise
	/// the coin cost is shown, and Build is disabled when an instance is already in the scene.
	/// </summary>
	private void refreshStatueItem() {
		if (m_currentBuildItem == null) {
			return;
		}
		foreach (var item2 in m_currentItemList) {
			item2.GetComponent<BuildItem>().SetSelect2(m_currentBuildItem);
		}
		m_curSelectStatueName = m_currentBuildItem.m_prefabName;

		m_ui.GetWidget<UISprite>("type3Icon").spriteName = "icon_money";

		UIButton buildButton = m_ui.GetWidget<UIButton> ("btnBuild3");
		buildButton.isEnabled = true;
		m_ui.GetWidget ("txtBuild3").SetValue (Localization.Get ("ew_161"));

		UIButton researchButton = m_ui.GetWidget<UIButton> ("btnResearch3");
		researchButton.isEnabled = true;

		// 空的雕像
		if (m_curSelectStatueName == "NULL") {
			this.m_ui.GetWidget("type3Name").SetValue(m_currentBuildItem.m_displayName);
			this.m_ui.GetWidget("type3Price").SetValue(Localization.Get("text_352"));
			m_ui.GetWidget ("txtBuild3").SetValue (m_currentBuildItem.m_displayName);
			researchButton.isEnabled = false;
			return;
		}

		var level = m_pxStatue.GetStatueLevel (m_curSelectStatueName);
		if (level == 0) {
			m_ui.GetWidget("type3Price").SetValue("");
			m_ui.GetWidget<UISprite>("type3Icon").spriteName = "";
			buildButton.isEnabled = false;
		} else {
			
			// Unity names instances "<prefab>(Clone)", so finding one disables Build and relabels
			// it with "ew_175".
			var obj = GameObject.Find(string.Format("{0}(Clone)", m_curSelectStatueName));
			if (obj != null) {
				buildButton.isEnabled = false;
				m_ui.GetWidget("txtBuild3").SetValue(Localization.Get("ew_175"));
			}

			// Format "N0" adds group separators without decimals, e.g. 12000 becomes "12,000" in
			// an English culture.
			m_ui.GetWidget("type3Price").SetValue(m_currentBuildItem.m_coinCost.ToString("N0"));
		}
			
		m_ui.GetWidget ("type3Name").SetValue (string.Format ("{0} [{1}]", m_currentBuildItem.m_displayName, getStatueLevelString (level)));
	}

	/// <summary>
	/// Maps a level to its name: 0–5 index StatueStrings, anything above 5 gives "text_105".
	/// </summary>
	protected string getStatueLevelString(int statueLevel) {
		if (statueLevel > (StatueStrings.Length - 1)) {
			return Localization.Get("text_105");
		}
		return Localization.Get(StatueStrings[statueLevel]);
	}

	/// <summary>
	/// Statue form of InShow case "5": enters the placement bar with type "7" and grid mode
	/// "statue_item", with the same free, paid and unaffordable confirm paths. Because BuildStatues
	/// keeps one recorded cell, a confirm saves at most one statue.
	/// </summary>
	protected void buildStatue() {
		m_isNormal = false;
		m_ui.GetWidget<UILabel>("price").color = Color.white;
		m_ui.GetWidget("txtCoin").SetValue (ChineseNumberConvert.ToNumber (m_pxProfile.PROFILE_VO.m_coin));
		m_ui.GetWidget("txtGem").SetValue (ChineseNumberConvert.ToNumber (m_pxProfile.PROFILE_VO.getGemNum ()));

		m_ui.GetPanel ("DownPanel").gameObject.SetActive (true);
		m_ui.GetPanel ("Main").gameObject.SetActive (false);

		m_ui.GetWidget<UISprite>("btnYes").color = new Color(25f / 255f, 212f / 255f, 65f / 255f);
		m_ui.GetWidget<UIEventTrigger> ("btnYes").GetComponent<BoxCollider2D> ().enabled = true;

		this.m_typeinshow = "7";
		SendNotification("02-13", null, "statue_item");
		m_gtidItemList = new List<GridItemVO>();
		m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Clear ();
		m_ui.GetWidget<UIEventTrigger>("btnNo").onClick.Add(new EventDelegate(() => {
			this.btnNo();
		}));

		m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Clear ();
		m_ui.GetWidget<UIEventTrigger>("btnYes").onClick.Add(new EventDelegate(() => {
			AudioMgr.SharedInstance.PlayButtonClickSE();
			this.SendNotification("11-94", null, "7");
			m_ui.GetComponent<Animator>()?.Play("Open");
			SendNotification("02-14");
			if (m_price == 0) {
				// Same free path as items: only a "NULL" selection is saved, followed by the
				// Concert check.
				if (m_gtidItemList[0].name == "NULL") {
					this.m_buildVO.AddItemLis(m_gtidItemList);
					SendNotification("17-01", new EventsInfo("SetMapGarnish", this.m_gtidItemList[0].name + this.m_price));
					var c = 0;
					foreach (var item in m_buildVO.m_item) {
						if (item.name == "Concert") {
							c++;
						}
					}
					if (c == 0) {
						m_buildVO.m_bgm = "Haywire";
						PlayerPrefs.SetString("LastPlayBGM", m_buildVO.m_bgm);
						AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
						SendNotification("17-01", new EventsInfo("ChangeMusic", this.m_buildVO.m_bgm));
					}
				}
				return;
			} else {
				if (m_canAfferd) {
					Price price = new Price(m_price, m_isCoin ? 0 : 1);
					m_pxProfile.SpendMoney(price);
					this.m_buildVO.AddItemLis(this.m_gtidItemList);
					SendNotification("22-01", new MissionTriggerVO(23, this.m_gtidItemList.Count));
					SendNotification("22-01", new MissionTriggerVO(24, 1, m_currentBuildItem.m_id));
					SendNotification("17-01", new EventsInfo("SetMapGarnish", this.m_gtidItemList[0].name + this.m_price));

					if (m_currentBuildItem.m_music != null) {
						this.m_buildVO.m_bgm = this.m_currentBuildItem.m_music;
						PlayerPrefs.SetString("LastPlayBGM", m_buildVO.m_bgm);
						SendNotification("17-01", new EventsInfo("ChangeMusic", this.m_buildVO.m_bgm));
					}

					var c = 0;
					foreach (var item in m_buildVO.m_item) {
						if (item.name == "Concert") {
							c++;
						}
					}
					if (c == 0) {
						m_buildVO.m_bgm = "Haywire";
						PlayerPrefs.SetString("LastPlayBGM", m_buildVO.m_bgm);
						AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
						SendNotification("17-01", new EventsInfo("ChangeMusic", this.m_buildVO.m_bgm));
					}
				} else {
					foreach (GridItemVO item in m_gtidItemList) {
						m_pxHospital.TILE_MAP.SetDecoration(item.x, item.y, item.prename);
					}
					Price price = new Price(m_price, m_isCoin ? 0 : 1);
					SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), string.Format(Localization.Get("lzl_wfjs"), price.ToString()), null, null, false, false));
				}
			}
			AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
		}));

		m_ui.GetWidget<UISprite>("btnYes").color = Color.gray;
		m_ui.GetWidget<UIEventTrigger>("btnYes").GetComponent<BoxCollider2D>().enabled = false;
		this.m_ui.GetWidget<UILabel>("name").text = m_currentBuildItem.m_displayName + "x0";
		if (m_currentBuildItem.m_coinCost == 0 &&
			m_currentBuildItem.m_gemCost == 0) {

			m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
			m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";

		} else if ((m_currentBuildItem.m_gemCost > 0 && 
			!m_buildVO.m_itemNeedCan.Contains(m_currentBuildItem.m_id))) {

			m_ui.GetWidget<UISprite>("icon").spriteName = "can";
			m_ui.GetWidget<UILabel>("price").text = "0";
		} else if (m_currentBuildItem.m_coinCost > 0) {
			m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
			m_ui.GetWidget<UILabel>("price").text = "0";
		}
	}

	/// <summary>
	/// Handles a tap in a statue session. A cell already showing the statue is ignored. A previous
	/// preview cell gets its old decoration back and the list is cleared before the new cell is
	/// recorded, and the count stays 1. Pricing follows BuildItems with a count of 1.
	/// </summary>
	private void BuildStatues(ItemOnGrid iog) {
		if (iog.m_decoPrefabName != this.m_currentBuildItem.m_prefabName) {
			m_buildItemNum = 1;
		} else {
			return;
		}
		AudioMgr.SharedInstance.PlayButtonClickSE();

		if (m_curBuildingStatueIOG != null) {
			m_gtidItemList.Clear();
			m_pxHospital.TILE_MAP.ChangeDecoration(m_curBuildingStatueIOG, m_curBuildingStatueIOGbefore);
		} 

		m_gtidItemList.Add(new GridItemVO(iog.m_staticItemVO.m_x, iog.m_staticItemVO.m_y, this.m_currentBuildItem.m_prefabName, iog.m_decoPrefabName));
		// The cell's current decoration is kept so the next move can restore it; an empty cell has
		// nothing to restore.
		if (!string.IsNullOrEmpty(iog.m_decoPrefabName)) {
			m_curBuildingStatueIOGbefore = new DecorationVO(iog.m_staticItemVO.m_height, iog.m_staticItemVO.m_width, iog.m_decoPrefabName, false);
		} else {
			m_curBuildingStatueIOGbefore = null;
		}
		m_curBuildingStatueIOG = iog;
		if (this.m_currentBuildItem.m_prefabName == null) {
			m_pxHospital.TILE_MAP.ChangeDecoration(iog, null);
		} else {
			m_pxHospital.TILE_MAP.ChangeDecoration(iog, new DecorationVO(iog.m_staticItemVO.m_height, iog.m_staticItemVO.m_width, this.m_currentBuildItem.m_prefabName, false));
		}
		m_ui.GetWidget<UILabel>("name").text = m_currentBuildItem.m_displayName + "x" + m_buildItemNum;
		if (m_currentBuildItem.m_coinCost == m_currentBuildItem.m_gemCost) {
			m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
			m_ui.GetWidget<UILabel>("price").text = Localization.Get("text_352");
		} else if (m_currentBuildItem.m_coinCost > 0) {
			var discountValue = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + m_currentBuildItem.m_id, -99);
			var realCoinCost = m_currentBuildItem.m_coinCost;
			if (discountValue != -99) {
				realCoinCost = (int)(realCoinCost * (discountValue / 100f));
			}
			m_ui.GetWidget<UISprite>("icon").spriteName = "icon_money";
			m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(realCoinCost * m_buildItemNum);
			if (realCoinCost * m_buildItemNum <= m_pxProfile.PROFILE_VO.m_coin) {
				m_ui.GetWidget<UILabel>("price").color = Color.white;
				m_canAfferd = true;
			} else {
				m_ui.GetWidget<UILabel>("price").color = Color.red;
				m_canAfferd = false;
			}
			m_isCoin = true;
			m_price = realCoinCost * m_buildItemNum;
		} else if (m_currentBuildItem.m_gemCost > 0) {
			var discountValue = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + m_currentBuildItem.m_id, -99);
			var realGemCost = m_currentBuildItem.m_gemCost;
			if (discountValue != -99) {
				realGemCost = (int)(realGemCost * (discountValue / 100f));
			}
			m_ui.GetWidget<UISprite>("icon").spriteName = "can";
			m_ui.GetWidget<UILabel>("price").text = ChineseNumberConvert.ToNumber(realGemCost * m_buildItemNum);
			if (realGemCost * m_buildItemNum <= m_pxProfile.PROFILE_VO.getGemNum()) {
				m_ui.GetWidget<UILabel>("price").color = Color.white;
				m_canAfferd = true;
			} else {
				m_ui.GetWidget<UILabel>("price").color = Color.red;
				m_canAfferd = false;
			}
			m_isCoin = false;
			m_price = realGemCost * m_buildItemNum;
		}
		m_ui.GetWidget<UISprite>("btnYes").color = new Color(25f / 255f, 212f / 255f, 65f / 255f);
		m_ui.GetWidget<UIEventTrigger>("btnYes").GetComponent<BoxCollider2D>().enabled = true;
		if (m_currentBuildItem.m_music != null) {
			AudioMgr.SharedInstance.PlayMusic(m_currentBuildItem.m_music);
		} else {
			AudioMgr.SharedInstance.PlayMusic(m_buildVO.m_bgm);
		}
	}

	/// <summary>
	/// Shows the upgrade page for one statue level: name, level change, description, coin and
	/// second-currency costs, up to five material slots and a model preview. The upgrade button is
	/// enabled only when every cost is covered and the statue is below its maximum level.
	/// </summary>
	protected void showStatueDetail(StatueItemVO statueVO) {
		if (statueVO == null) {
			return;
		}
		var key = statueVO.m_StatueAvatar;
		var statueLevel = m_pxStatue.GetStatueLevel(key);
		m_isStatueDetail = true;

		SetUIType("StDetailUI");

		this.m_ui.GetWidget("StatueName").SetValue(statueVO.m_StatueName);
		// At or above the maximum level shows the level name plus "text_105"; otherwise "previous
		// -> next", e.g. m_Level 3 shows the names of levels 2 and 3.
		if (statueLevel >= statueVO.m_MaxLevel) {
			m_ui.GetWidget("StatueLevel").SetValue(string.Format("{0} {1}", getStatueLevelString(statueVO.m_Level), Localization.Get("text_105")));
		} else {
			m_ui.GetWidget("StatueLevel").SetValue(string.Format("{0} -> {1}", getStatueLevelString(statueVO.m_Level - 1), getStatueLevelString(statueVO.m_Level)));
		}
		this.m_ui.GetWidget("StatueDetail").SetValue(statueVO.m_StatueDesc);
		this.m_ui.GetWidget("matNameTips").SetEnable(false);

		var hasEnough = true;

		// "[FF5555]…[-]" is NGUI colour markup marking a cost the player cannot cover; any
		// shortfall clears hasEnough.
		if (m_pxProfile.PROFILE_VO.m_coin < statueVO.m_CoinCost) {
			hasEnough = false;
			m_ui.GetWidget("StDetailPrice").SetValue(string.Format("[FF5555]{0}[-]", statueVO.m_CoinCost.ToString("N0")));
		} else {
			m_ui.GetWidget("StDetailPrice").SetValue(statueVO.m_CoinCost.ToString("N0"));
		}

		if (m_pxProfile.PROFILE_VO.m_researchPoint < statueVO.m_RpCost) {
			hasEnough = false;
			m_ui.GetWidget("StDetailButter").SetValue(string.Format("[FF5555]{0}[-]", statueVO.m_RpCost.ToString("N0")));
		} else {
			m_ui.GetWidget("StDetailButter").SetValue(statueVO.m_RpCost.ToString("N0"));
		}

		// Materials are "id:count" pairs separated by commas, e.g. "60001:2,61003:5" fills slots 1
		// and 2 and hides slots 3–5.
		var matSTR = statueVO.m_Materials.Split(',');

		for (int i = 0; i < 5; i++) {
			var li = i + 1;
			var show = i < matSTR.Length;
			m_ui.GetWidget("matIcon" + li).SetEnable(show);
			if (!show) {
				continue;
			}

			var m = matSTR[i].Split(':');
			var matID = int.Parse(m[0]);
			var matNum = int.Parse(m[1]);
			var ownnum = 0;
			var matStrName = "";
			var matName = "";
			// Ids 60001–60006 are blueprint pieces 1–6 and 61001–61015 the other materials; an
			// unknown id leaves an empty sprite and 0 owned.
			switch (matID) {
				case 60001: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece1;
						matStrName = "buleprint1";
						matName = "rw_060";
					}
					break;

				case 60002: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece2;
						matStrName = "buleprint2";
						matName = "rw_061";
					}
					break;

				case 60003: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece3;
						matStrName = "buleprint3";
						matName = "rw_062";
					}
					break;
				case 60004: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece4;
						matStrName = "buleprint4";
						matName = "rw_063";
					}
					break;
				case 60005: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece5;
						matStrName = "buleprint5";
						matName = "rw_064";
					}
					break;
				case 60006: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece6;
						matStrName = "buleprint6";
						matName = "rw_065";
					}
					break;
				case 61001: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialRock;
						matStrName = "material_rock";
						matName = "rw_066";
					}
					break;
				case 61002: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialWood;
						matStrName = "material_wood";
						matName = "rw_067";
					}
					break;
				case 61003: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialMetal;
						matStrName = "material_metal";
						matName = "rw_068";
					}
					break;
				case 61004: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialJade;
						matStrName = "material_marble";
						matName = "rw_069";
					}
					break;
				case 61005: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialNanmu;
						matStrName = "material_nanmu";
						matName = "rw_070";
					}
					break;
				case 61006: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialJewel;
						matStrName = "material_jewelry";
						matName = "rw_071";
					}
					break;
				case 61007: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialSucker;
						matStrName = "material_tentacle";
						matName = "rw_072";
					}
					break;
				case 61008: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialHair;
						matStrName = "material_hair";
						matName = "rw_073";
					}
					break;
				case 61009: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialFluid;
						matStrName = "material_mucus";
						matName = "rw_074";
					}
					break;
				case 61010: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialColorfulGlass;
						matStrName = "material_glass";
						matName = "rw_075";
					}
					break;
				case 61011: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintWhite;
						matStrName = "material_paint1";
						matName = "rw_076";
					}
					break;
				case 61012: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlack;
						matStrName = "material_paint2";
						matName = "rw_077";
					}
					break;
				case 61013: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintRed;
						matStrName = "material_paint3";
						matName = "rw_078";
					}
					break;
				case 61014: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintYellow;
						matStrName = "material_paint4";
						matName = "rw_079";
					}
					break;
				case 61015: {
						ownnum = this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlue;
						matStrName = "material_paint5";
						matName = "rw_080";
					}
					break;
			}
			var icon = this.m_ui.GetWidget<UISprite>("matIcon" + li);
			icon.spriteName = matStrName;
			icon.MakePixelPerfect();
			// Example: owning 1 of 2 needed shows "[FF5555]1[-]/2" and keeps the upgrade button
			// disabled.
			if (ownnum < matNum) {
				hasEnough = false;
				m_ui.GetWidget("matNum" + li).SetValue(string.Format("[FF5555]{0}[-]/{1}", ownnum, matNum));
			} else {
				m_ui.GetWidget("matNum" + li).SetValue(string.Format("{0}/{1}", ownnum, matNum));
			}

			var evntigger = this.m_ui.GetWidget<UIEventTrigger>("matIcon" + li);
			evntigger.onPress.Clear();
			// Holding a material icon shows its name in the tooltip; releasing hides it.
			evntigger.onPress.Add(new EventDelegate(() => {
				m_ui.GetWidget("matNameTips").SetEnable(true);
				this.m_ui.GetWidget("matNameLabel").SetValue(Localization.Get(matName));
			}));
			evntigger.onRelease.Clear();
			evntigger.onRelease.Add(new EventDelegate(() => {
				m_ui.GetWidget("matNameTips").SetEnable(false);
				this.m_ui.GetWidget("matNameLabel").SetValue(Localization.Get(matName));
			}));
		}

		// Back returns to the statue list.
		m_ui.GetWidget("btnDBack").SetButtonCallback(() => {
			RefreshStatueUI(false);
		});
		m_ui.GetWidget("btnD1txt").SetValue(statueLevel == 0 ? Localization.Get("ew_160")
			: Localization.Get("ew_163"));
		m_ui.GetWidget<UIButton>("btnD1").isEnabled = hasEnough;

		// At exactly the maximum level the button is disabled and labelled "text_105" whatever
		// hasEnough says.
		if (statueLevel == statueVO.m_MaxLevel) {
			m_ui.GetWidget<UIButton>("btnD1").isEnabled = false;
			m_ui.GetWidget("btnD1txt").SetValue(Localization.Get("text_105"));
		}

		// Upgrade: deducts coins, the second currency and every listed material, then asks the
		// statue proxy to upgrade. On success the page moves to the next level; otherwise the
		// guard is lifted and the statue list is shown.
		m_ui.GetWidget("btnD1").SetButtonCallback(() => {

			// 防连点
			if (!bDetailUpdated) {
				return;
			}
			bDetailUpdated = false;

			m_pxProfile.UpdateCoin(-statueVO.m_CoinCost);
			m_pxProfile.UpdateButter(-statueVO.m_RpCost);
			for (int i = 0; i < matSTR.Length; i++) {
				var m = matSTR[i].Split(':');
				var matID = int.Parse(m[0]);
				var matNum = int.Parse(m[1]);
				// Same id-to-counter mapping as the display loop; unknown ids are skipped.
				switch (matID) {
					case 60001: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece1 -= matNum;
						}
						break;

					case 60002: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece2 -= matNum;
						}
						break;

					case 60003: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece3 -= matNum;
						}
						break;
					case 60004: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece4 -= matNum;
						}
						break;
					case 60005: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece5 -= matNum;
						}
						break;
					case 60006: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece6 -= matNum;
						}
						break;
					case 61001: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialRock -= matNum;
						}
						break;
					case 61002: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialWood -= matNum;
						}
						break;
					case 61003: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialMetal -= matNum;
						}
						break;
					case 61004: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialJade -= matNum;
						}
						break;
					case 61005: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialNanmu -= matNum;
						}
						break;
					case 61006: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialJewel -= matNum;
						}
						break;
					case 61007: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialSucker -= matNum;
						}
						break;
					case 61008: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialHair -= matNum;
						}
						break;
					case 61009: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialFluid -= matNum;
						}
						break;
					case 61010: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialColorfulGlass -= matNum;
						}
						break;
					case 61011: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintWhite -= matNum;
						}
						break;
					case 61012: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlack -= matNum;
						}
						break;
					case 61013: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintRed -= matNum;	
						}
						break;
					case 61014: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintYellow -= matNum;
						}
						break;
					case 61015: {
							this.m_pxEastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlue -= matNum;
						}
						break;
					default:
						break;
				}
			}
			if (m_pxStatue.UpgradeStatue(statueVO.m_StatueAvatar)) {
				var item = m_pxStatue.GetNextStatueItemVOByID(statueVO.m_StatueAvatar);
				showStatueDetail(item);
				// The scene refresh is deferred 0.05 s through "01-07"; every StatueControl then
				// updates and only then is the guard lifted, so clicks before that are dropped.
				SendNotification("01-07", new DelayActionInfo(() => {
					// 响应立刻刷新
					foreach (var s in GameObject.FindObjectsOfType<StatueControl>()) {
						var c = s.GetComponent<StatueControl>();
						if (c != null) {
							c.UpdateStatue();
						}
					}
					bDetailUpdated = true;

				}, 0.05f));

			} else {
				bDetailUpdated = true;
				RefreshStatueUI(false);
			}
		});

		// show detail
		if (statuePrefab != null) {
			GameObject.Destroy (statuePrefab);
		}

		var prefabName = string.Format("Prefabs/StaticItem/{0}", statueVO.m_StatueAvatar);
		statuePrefab = GameObject.Instantiate(Resources.Load<GameObject>(prefabName));
		statuePrefab.GetComponent<StatueControl>().SetAsUIMode();
		statuePrefab.transform.parent = m_ui.GetWidget<Transform>("StDetailUI");
		// Placed under StDetailUI at (-550, 0) plus an optional "x,y" offset, at half scale.
		// Example: m_UIOffset "30,-20" puts it at (-520, -20).
		var offsetPos = new Vector3(-550, 0);
		if (!string.IsNullOrEmpty(statueVO.m_UIOffset)) {
			var offsetArr = statueVO.m_UIOffset.Split(',');
			var offsetX = int.Parse(offsetArr[0]);
			var offsetY = int.Parse(offsetArr[1]);
			offsetPos += new Vector3(offsetX, offsetY);
		}
		statuePrefab.transform.localPosition = offsetPos;
		statuePrefab.transform.localScale = new Vector3(0.5f, 0.5f);
	}

	/// <summary>
	/// Shows the materials page with the 21 rows bound by onSetMaterialIcon.
	/// </summary>
	protected void RefreshMaterialsUI() {
		this.SetUIType("Type4UI");
		m_ui.GetWidget("Level").SetEnable(false);
		m_ui.GetWidget("Title").SetValue(Localization.Get("ew_173"));

		var _scrollView = m_ui.GetWidget<Loader>("Scroll View4");
		_scrollView.Load(21, new Loader.SET_ITEM(onSetMaterialIcon), null, false, true);
		_scrollView.GetComponent<UIScrollView> ().ResetPosition ();
	}
	#endregion
}
