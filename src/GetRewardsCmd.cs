/*
 * Applies a batch of rewards to game state and reports them to the player. Execute walks the
 * RewardVO array from the notification body, changes the matching profile or proxy data for each
 * reward type, and collects one localized line per granted reward. After the loop it saves once
 * and shows every line in a single message box. The box's close callback sends a save notification
 * and, if a locked sickroom was opened, starts that room's talk. addSpecialDoctor and
 * getScannerUpgradeText serve the special-doctor and scanner cases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class GetRewardsCmd : PureMVC.Patterns.SimpleCommand
{
	public override void Execute (PureMVC.Interfaces.INotification notification)
	{
		// The body must be a RewardVO array; notification.Type is reused as the gem source tag and
		// as the message box type.
		RewardVO[] vos = notification.Body as RewardVO[];
		// An empty array, or a single TYPE_NA reward, ends the command before any proxy lookup,
		// save or message box. Two TYPE_NA entries still go through the loop, the save and an
		// almost empty box.
		if (vos.Length == 0 || (vos.Length == 1 && vos [0].m_rewardType == RewardVO.TYPE_NA)) {
			return;
		}

		ProfileProxy profileProxy = Facade.RetrieveProxy (ProfileProxy.NAME) as ProfileProxy;
		SickroomProxy sickroomProxy = Facade.RetrieveProxy (SickroomProxy.NAME) as SickroomProxy;
		DoctorProxy doctorProxy = Facade.RetrieveProxy (DoctorProxy.NAME) as DoctorProxy;
		RecruitProxy recruitProxy = Facade.RetrieveProxy (RecruitProxy.NAME) as RecruitProxy;
		MissionProxy missionProxy = Facade.RetrieveProxy (MissionProxy.NAME) as MissionProxy;
		DealProxy dealProxy = Facade.RetrieveProxy (DealProxy.NAME) as DealProxy;
		SpyProxy spyProxy = Facade.RetrieveProxy (SpyProxy.NAME) as SpyProxy;
		TimelineProxy timelineProxy = Facade.RetrieveProxy (TimelineProxy.NAME) as TimelineProxy;
		MapRegionProxy mapRegionProxy = Facade.RetrieveProxy (MapRegionProxy.NAME) as MapRegionProxy;
		EventProxy eventPorxy = Facade.RetrieveProxy (EventProxy.NAME) as EventProxy;
		SaveDataProxy saveDataProxy = Facade.RetrieveProxy (SaveDataProxy.NAME) as SaveDataProxy;
		IAPProxy iapProxy = Facade.RetrieveProxy (IAPProxy.NAME) as IAPProxy;
		HospitalProxy hospitalProxy = Facade.RetrieveProxy (HospitalProxy.NAME) as HospitalProxy;
		EastWorldMissionProxy eastWorldMissionProxy = Facade.RetrieveProxy (EastWorldMissionProxy.NAME) as EastWorldMissionProxy;

		StringBuilder detailsDatas = new StringBuilder ();

		// The text opens with a fixed prefix tag, followed by one line per reward that actually
		// changed something.
		detailsDatas.Append ("[FFF7D0]");

		// Holds the last sickroom unlocked in this batch. The close callback reads it to start
		// that room's talk, so with several unlocked rooms only the last one talks.
		SickroomVO releatedSickroom = null;

		// Set by the doctor-granting cases; when several such rewards come in one batch, it holds
		// the last doctor created.
		DoctorVO releatedDoctor = null;

		// Cleared by any IAP pack other than the one named below, which hides the whole message
		// box for the batch even though every reward was applied and saved.
		bool shouldShowReward = true;

		// Rewards are applied in array order. A case that leaves early through break or continue
		// appends no text for that reward.
		for (int i = 0; i < vos.Length; i++) {
			RewardVO rv = vos [i];
			switch (rv.m_rewardType) {
			case RewardVO.TYPE_NA:
				break;
			case RewardVO.TYPE_COIN:
				// Coin and butter also raise a mission trigger carrying the same count.
				profileProxy.UpdateCoin (rv.m_count);
				detailsDatas.AppendLine (string.Format (Localization.Get ("leo_051"), rv.m_count));

				SendNotification (NotifysConst.ANNOUNCE_MISSION_TRIGGER, new MissionTriggerVO(MissionTriggerVO.TRIGGER_COIN, rv.m_count));
				break;
			case RewardVO.TYPE_GEM:
				// A negative count spends gems instead: for example -5 calls ReduceGem(5), and the
				// text line still shows -5. The source tag falls back to REWARDS when
				// notification.Type is empty.
				if (rv.m_count >= 0) {
					profileProxy.AddGem (rv.m_count, string.IsNullOrEmpty (notification.Type) ? "REWARDS" : notification.Type);
				} else {
					profileProxy.ReduceGem (-rv.m_count);
				}

				// A count of exactly 1 uses a separate singular text key; every other value,
				// including 0 and negatives, goes through the formatted key.
				if (rv.m_count == 1) {
					detailsDatas.AppendLine (Localization.Get ("leo_053_ODD"));
				} else {
					detailsDatas.AppendLine (string.Format (Localization.Get ("leo_053"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_BUTTER:
				profileProxy.UpdateButter (rv.m_count);
				detailsDatas.AppendLine (string.Format (Localization.Get ("leo_052"), rv.m_count));

				SendNotification (NotifysConst.ANNOUNCE_MISSION_TRIGGER, new MissionTriggerVO(MissionTriggerVO.TRIGGER_BUTTER, rv.m_count));
				break;
			case RewardVO.TYPE_SICKROOM:
				{
					// Only a locked sickroom is changed. Any other status breaks out with no text,
					// no spawn notification and no related room.
					string _sickroomId = rv.m_target.GetOriginalString ();
					SickroomStatusVO _ss = sickroomProxy.GetSickroomStatusById (_sickroomId);
					if (_ss.m_status != Constances.SICK_ROOM_STATUS_LOCKED) {
						break;
					}
					sickroomProxy.ChangeSickroomStatus (_sickroomId, Constances.SICK_ROOM_STATUS_IDLE);
					releatedSickroom = sickroomProxy.GetSickroomById (_sickroomId);

					SendNotification (NotifysConst.ANNOUNCE_CRECAR_SPAWN);

					detailsDatas.AppendLine (Localization.Get ("text_154"));

					// Unlocking this specific room also sets the profile's misdiagnosis factor to
					// 1.
					if (_sickroomId == "Sickroom4") {
						profileProxy.PROFILE_VO.m_misdiagnosisRateFactor = 1f;
					}
				}
				break;
			case RewardVO.TYPE_TRAINING:
				{
					string _trainingId = rv.m_target.GetOriginalString ();
					// UnlockTraining returning false, for example when the training is already
					// unlocked or unknown, skips the display line.
					bool _r = doctorProxy.UnlockTraining (_trainingId);
					if (_r == false) {
						break;
					}
					TrainingVO _tv = doctorProxy.GetTrainById (_trainingId);

					detailsDatas.AppendLine (string.Format (Localization.Get ("text_155"), _tv.m_displayName));
				}
				break;
			case RewardVO.TYPE_DOCTOR_ID:
				// Only shows m_target converted to a string; no state is changed for this type.
				detailsDatas.AppendLine ((string)rv.m_target);
				break;
			case RewardVO.TYPE_DOCTOR_SLOT:
				{
					// Changes the doctor limit by the count and shows that count.
					profileProxy.UpdateDoctorLimitation (rv.m_count);
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_156"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_RECRUIT_TYPE:
				{
					string _hiredId = rv.m_target.GetOriginalString ();
					// When the hire type cannot be unlocked, continue moves to the next reward;
					// nothing follows the switch, so this acts like the break in the other cases.
					bool _unlockRecruit = recruitProxy.UnlockHireType (_hiredId);
					if (!_unlockRecruit) {
						continue;
					}
					detailsDatas.AppendLine (Localization.Get ("text_405"));
				}
				break;
			case RewardVO.TYPE_RECRUIT_TICKET:
				{
					// The ticket cases from here on share one pattern: add the count to a profile
					// counter and show a localized line formatted with that count.
					profileProxy.PROFILE_VO.m_recruitTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_521"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_SHORT_SLEEP_TICKET:
				{
					profileProxy.PROFILE_VO.m_shortSleepTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_525"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_LONG_SLEEP_TICKET:
				{
					profileProxy.PROFILE_VO.m_longSleepTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_526"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_SHORT_HARVEST_TICKET:
				{
					profileProxy.PROFILE_VO.m_shortHarvestTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_527"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_LONG_HARVEST_TICKET:
				{
					profileProxy.PROFILE_VO.m_longHarvestTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_528"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_EXP_DOC_LIMIT_TICKET:
				{
					profileProxy.PROFILE_VO.m_expandDoctorLimitTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_530"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_BEGGAR_TICKET:
				{
					profileProxy.PROFILE_VO.m_beggarTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_533"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_DOCTOR_RESEET:
				{
					profileProxy.PROFILE_VO.m_resetDoctorTiekct += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_634"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_DOCTOR_REANME:
				{
					profileProxy.PROFILE_VO.m_renameDoctorTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_635"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_NO_AD:
				{
					// A flag, not a counter, so receiving this reward twice changes nothing more.
					profileProxy.PROFILE_VO.m_noAd = true;
					detailsDatas.AppendLine (Localization.Get ("text_543"));
				}
				break;
			case RewardVO.TYPE_SPECIAL_DOC:
				{
					// addSpecialDoctor adds the matching doctor from the special settings file and
					// returns null when no entry has this uid.
					string docUID = rv.m_target.GetOriginalString ();
					releatedDoctor = addSpecialDoctor (docUID);
					// A non-empty hire id replaces the origin that addSpecialDoctor set with the
					// hire origin and that id.
					string _hID = recruitProxy.GetDoctorSystemHireID (releatedDoctor);
					if (!string.IsNullOrEmpty (_hID)) {
						releatedDoctor.m_comeFrom = Constances.DOCTOR_COME_FROM_HIRE;
						releatedDoctor.m_comeFromID = _hID;
					}

					// Rarity is shown one higher than m_rare, so an m_rare of 2 is displayed as 3.
					detailsDatas.AppendLine (string.Format (Localization.Get ("leo_274"), 
						releatedDoctor.GetDisplayName (), releatedDoctor.m_rare + 1));
				}
				break;
			case RewardVO.TYPE_UNLOCK_DEAL:
				// Unlocking and then starting with true makes the first deal available at once;
				// the spy dog case does the same with its restart.
				dealProxy.UnlockDeal ();
				dealProxy.StartNewDeal (true);
				detailsDatas.AppendLine (Localization.Get ("leo_152"));
				break;
			case RewardVO.TYPE_UNLOCK_SPYDOG:
				spyProxy.UnlockSpyDog ();
				spyProxy.RestartSpyDog (true);
				detailsDatas.AppendLine (Localization.Get ("leo_151"));
				break;
			case RewardVO.TYPE_UNLOCK_TIMELINE:
				timelineProxy.UnlockTimeline ();
				detailsDatas.AppendLine (Localization.Get ("leo_150"));
				break;
			case RewardVO.TYPE_UNLOCK_URGENCYMISSION:
				missionProxy.UnlockUrgencyMission ();
				detailsDatas.AppendLine (Localization.Get ("leo_149"));
				break;
			case RewardVO.TYPE_UPGRADE_AREA:
				{
					// The area index is one less than the count: a count of 2 unlocks area 1. The
					// upgrade event still receives the string "2".
					mapRegionProxy.UnlockArea (rv.m_count - 1);
					SendNotification (NotifysConst.ANNOUNCE_HTAR_NOTIFY_UPGRADE);
					eventPorxy.TriggerEvent (EventsConstances.HOSPITAL_UPGRADE, rv.m_count.ToString ());
					detailsDatas.AppendLine (Localization.Get ("leo_147"));
				}
				break;
			case RewardVO.TYPE_UPGRADE_SCANNER:
				// Only text: a count of 2 asks for index 3, which getScannerUpgradeText turns into
				// the area_003 name key.
				detailsDatas.AppendLine (getScannerUpgradeText (rv.m_count + 1));
				break;
			case RewardVO.TYPE_DOCTOR_GEN_LEVEL_DOC:
				{
					// The count is passed to the random generator; the doctor is marked as
					// system-given and added as idle.
					releatedDoctor = GameUtils.CreateRandomDoctor (rv.m_count, "", "");
					releatedDoctor.m_comeFrom = Constances.DOCTOR_COME_FROM_SYSTEM;
					releatedDoctor.m_comeFromID = "";
					doctorProxy.AddIdleDoctor (releatedDoctor, null, true, true);

					detailsDatas.AppendLine (string.Format (Localization.Get ("leo_274"), 
						releatedDoctor.GetDisplayName (), releatedDoctor.m_rare + 1));
				}
				break;
			case RewardVO.TYPE_IAP_PACK:
				{
					// The pack is processed as if purchased. Only the one pack id compared below
					// adds a text line; any other id suppresses the message box.
					string iapId = rv.m_target.GetOriginalString ();
					iapProxy.ProcessPurchasedItem (iapId);
				
					if (iapId == "com.peltaro.ch.giftpack3") {
						detailsDatas.AppendLine (Localization.Get ("text_649"));
					} else {
						shouldShowReward = false;
					}
				}
				break;
			case RewardVO.TYPE_UNLOCK_CLOTHING_GROUP:
				{
					string ccID = rv.m_target.GetOriginalString ();
					// The id is added only if absent, so a duplicate reward skips the rebuild of
					// static data but still shows its line. The face and item cases follow the
					// same rule.
					if (!doctorProxy.UNLOCKED_CLOTHING_LIST.Contains (ccID)) {
						doctorProxy.UNLOCKED_CLOTHING_LIST.Add (ccID);
						doctorProxy.BuildStaticData (true);
					}

					detailsDatas.AppendLine (
						string.Format (Localization.Get ("leo_315"), doctorProxy.GetClothingGroupByID (ccID).m_displayName)
					);
				}
				break;
			case RewardVO.TYPE_UNLOCK_FACE_CONFIG:
				{
					string ccID = rv.m_target.GetOriginalString ();
					if (!doctorProxy.UNLOCKED_FACE_LIST.Contains (ccID)) {
						doctorProxy.UNLOCKED_FACE_LIST.Add (ccID);
						doctorProxy.BuildStaticData (true);
					}
				
					detailsDatas.AppendLine (
						string.Format (Localization.Get ("leo_314"), doctorProxy.GetFaceByID (ccID).m_displayName)
					);
				}
				break;
			case RewardVO.TYPE_UNLOCK_ITEM:
				{
					string itemId = rv.m_target.GetOriginalString ();

					// Unlocked items are stored in the saved build data, and the hospital static
					// data is rebuilt from it.
					BuildVO bv = saveDataProxy.m_allSavedata.m_buildVO;
					if (!bv.m_itemNeedCan.Contains (itemId)) {
						bv.m_itemNeedCan.Add (itemId);
						hospitalProxy.BuildStaticData (true);
					}

					ItemGarnishVO igv = hospitalProxy.GetItemGarnishByID (itemId);
					detailsDatas.AppendLine (
							string.Format (Localization.Get ("leo_316"), igv.m_displayName)
						);
				}
				break;
			case RewardVO.TYPE_POPULAR_DOCTOR_GIFT:
				{
					// The first claim always passes 4 to the generator and clears the first-fetch
					// flag. Later claims pick 4 or 3 through GetRandomValue.
					if (profileProxy.PROFILE_VO.m_firstFetchDoctor) {
						releatedDoctor = GameUtils.CreateRandomDoctor (4, "", "");
						releatedDoctor.m_comeFrom = Constances.DOCTOR_COME_FROM_SYSTEM;
						releatedDoctor.m_comeFromID = "";
						doctorProxy.AddIdleDoctor (releatedDoctor, null, true, true);

						profileProxy.PROFILE_VO.m_firstFetchDoctor = false;
					
						detailsDatas.AppendLine (string.Format (Localization.Get ("leo_274"), 
							releatedDoctor.GetDisplayName (), releatedDoctor.m_rare + 1));
					} else {
						releatedDoctor = GameUtils.CreateRandomDoctor (
							GameUtils.GetRandomValue (new int[] {
								4,
								3
							}), "", "");

						releatedDoctor.m_comeFrom = Constances.DOCTOR_COME_FROM_SYSTEM;
						releatedDoctor.m_comeFromID = "";
						doctorProxy.AddIdleDoctor (releatedDoctor, null, true, true);

						detailsDatas.AppendLine (string.Format (Localization.Get ("leo_274"), 
							releatedDoctor.GetDisplayName (), releatedDoctor.m_rare + 1));
					}

					// Refreshes the idle doctor list after either branch has added a doctor.
					SendNotification (DoctorSlotMediator.LIST_IDLE_DOCTORS);
				}
				break;
			case RewardVO.TYPE_TICKET_STUB:
				{
					// The stub count is also sent to the gacha view so it can update its display.
					profileProxy.PROFILE_VO.m_ticketStub += rv.m_count;
					SendNotification (GachaMediator.UPDATE_STUB_TICKET, rv.m_count);
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_670"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_CHRISTMAS_SOCK:
				{
					profileProxy.PROFILE_VO.m_christmasSock += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("text_678"), rv.m_count));
				}
				break;
			case RewardVO.TYPE_POPULAR_BOOK_S:
				{
					profileProxy.PROFILE_VO.m_popularBookSmall += rv.m_count;
					// For these items GetNameString itself is the format string, and the count
					// fills its placeholder.
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_POPULAR_BOOK_M:
				{
					profileProxy.PROFILE_VO.m_popularBookMid += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_POPULAR_BOOK_L:
				{
					profileProxy.PROFILE_VO.m_popularBookBig += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_POPULAR_FRUIT:
				{
					profileProxy.PROFILE_VO.m_popularFruit += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;

			case RewardVO.TYPE_INTELLECT_BOOK_S:
				{
					profileProxy.PROFILE_VO.m_intellectBookSmall += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_INTELLECT_BOOK_M:
				{
					profileProxy.PROFILE_VO.m_intellectBookMid += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_INTELLECT_BOOK_L:
				{
					profileProxy.PROFILE_VO.m_intellectBookBig += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_INTELLECT_FRUIT:
				{
					profileProxy.PROFILE_VO.m_intellectFruit += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;

			case RewardVO.TYPE_STRENGTH_BOOK_S:
				{
					profileProxy.PROFILE_VO.m_strengthBookSmall += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_STRENGTH_BOOK_M:
				{
					profileProxy.PROFILE_VO.m_strengthBookMid += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_STRENGTH_BOOK_L:
				{
					profileProxy.PROFILE_VO.m_strengthBookBig += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_STRENGTH_FRUIT:
				{
					profileProxy.PROFILE_VO.m_strengthFruit += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_POPULAR_MOONCAKE:
				{
					profileProxy.PROFILE_VO.m_popularMooncake += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_INTELLECT_MOONCAKE:
				{
					profileProxy.PROFILE_VO.m_intellectMooncake += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_STRENGTH_MOONCAKE:
				{
					profileProxy.PROFILE_VO.m_strengthMooncake += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
				//圣诞的特殊材料
			case RewardVO.TYPE_POPULAR_CHRISTMAS:
				{
					profileProxy.PROFILE_VO.m_popularChristmas += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_INTELLECT_CHRISTMAS:
				{
					profileProxy.PROFILE_VO.m_intellectChristmas += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_STRENGTH_CHRISTMAS:
				{
					profileProxy.PROFILE_VO.m_strengthChristmas += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
				//华伦天伦节
			case RewardVO.TYPE_POPULAR_CHOCOLATE:
				{
					profileProxy.PROFILE_VO.m_popularChocolate += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_CLOTHING_DOCTOR_TICKET:
				{
					profileProxy.PROFILE_VO.m_clothingDoctorTicket += rv.m_count;
					detailsDatas.AppendLine (string.Format (Localization.Get ("yemi_ct"), rv.m_count));
				}
				break;
			//病人礼物
			case RewardVO.TYPE_PATIENT_GIFT:
				{
					PatientGiftProxy pgp = GameFacade.Instance.RetrieveProxy (PatientGiftProxy.NAME) as PatientGiftProxy;
					pgp.AddGift (rv.m_target.GetOriginalString (), false); //收集礼物本身不产生 new novel 标记
					pgp.GetCollectibleGiftById (rv.m_target.GetOriginalString ()); //检查故事解锁
					// The line is formatted with 1 whatever the count, since one gift id is added
					// per reward.
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), 1));
				}
				break;
			//流浪者故事碎片
			case RewardVO.TYPE_UNLOCK_BEGGAR_PIECE:
				{
					Debug.Log (timelineProxy.AVAILABLE_BEGGAR_STORY_NODE.Count);
					// The node is chosen at random from the currently available beggar story
					// nodes; Random.Range with ints excludes the upper bound, so every index is
					// valid.
					List<StoryNodeVO> availableBeggarsNodes = timelineProxy.AVAILABLE_BEGGAR_STORY_NODE;
					if (availableBeggarsNodes.Count > 0) {
						int rdm = UnityEngine.Random.Range (0, availableBeggarsNodes.Count);
						string nodeId = availableBeggarsNodes [rdm].m_id;
						timelineProxy.UnlockStoryNode (nodeId);
						detailsDatas.AppendLine (
							string.Format (Localization.Get ("leo_339"), availableBeggarsNodes [rdm].m_displayName)
						); 			
					
						// Unlocking a node raises both a mission trigger and a tap-point event
						// with that node id.
						SendNotification (NotifysConst.ANNOUNCE_MISSION_TRIGGER, new MissionTriggerVO (MissionTriggerVO.TRIGGER_UNLOCK_BEGGAR_NOVEL, nodeId));
						SendNotification (NotifysConst.ANNOUNCE_TAPPOINT_CHECK, new EventsInfo ("UnlockStoryNode", nodeId));
					} else {
						// With no node left, only a fixed message line is shown, and nothing is
						// unlocked or triggered.
						detailsDatas.AppendLine ("已经没有新的故事碎片啦"); 
					}
				}
				break;
			case RewardVO.TYPE_CITY_PUZZLE_PIECE:
				{
					int cityId = rv.m_count;
					// cityId is both input and out parameter, so after the call it holds the city
					// the generator chose. A result of -1 means no new piece, and nothing is
					// collected.
					int newPieceId = eastWorldMissionProxy.GeneratePuzzlePiece (cityId, out cityId);
					if (newPieceId != -1) {
						eastWorldMissionProxy.CollectNewPuzzlePiece (cityId, newPieceId);
						detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count)); 
					} else {
						// This fixed message shows the city id returned by the generator, while
						// the success line shows the original count.
						detailsDatas.AppendLine (string.Format ("你找到一块已有拼图 {0}", cityId)); 
					}
				}
				break;
			case RewardVO.TYPE_CITY_PUZZLE_PIECE_ALTER:
				{
					int cityId = 0;
					int pieceId = 0;
					// Counts above 100 pack the city and the piece: 305 gives city 3 and piece 5.
					// A count of 100 or less is the city itself, and the piece number is parsed
					// from m_target.
					if (rv.m_count > 100) {
						cityId = rv.m_count / 100;
						pieceId = rv.m_count % 100;
					} else {
						cityId = rv.m_count;
						pieceId = int.Parse (rv.m_target.STRING);
					}
					// Piece numbers here are 1-based and are stored 0-based, so piece 5 is
					// collected as index 4.
					eastWorldMissionProxy.CollectNewPuzzlePiece (cityId, pieceId - 1);
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count)); 
				}
				break;
			case RewardVO.TYPE_CITY_UNLOCK:
				{
					int cityId = rv.m_count;
					eastWorldMissionProxy.AddCityUnlock (cityId.ToString ());
					// The line shows the reward name followed by the city's name in brackets.
					string name = string.Format ("{0}[{1}]", rv.GetNameString (), eastWorldMissionProxy.GetCityById (cityId.ToString ()).m_Name);
					detailsDatas.AppendLine (name); 
				}
				break;
			//收集特工
			case RewardVO.TYPE_CITY_UNLOCK_DOCTOR:
				{
					int doctorId = rv.m_count;
					// The count here is a doctor id, which is unlocked in the recruit proxy.
					recruitProxy.UnlockDoctor (doctorId);
					string name = rv.GetNameString ();
					detailsDatas.AppendLine (name); 
				}
				break;
			//演唱会的特殊材料
			case RewardVO.TYPE_VOLUNTEER_TICKET_SMALL:
				{
					// The volunteer tickets and the material counters below follow the plain
					// add-and-show pattern, using the reward's own name format.
					profileProxy.PROFILE_VO.m_volunteerTicketSmall += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_VOLUNTEER_TICKET_MIDDLE:
				{
					profileProxy.PROFILE_VO.m_volunteerTicketMiddle += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_VOLUNTEER_TICKET_BIG:
				{
					profileProxy.PROFILE_VO.m_volunteerTicketBig += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_BLUEPRINTPIECE1:
				{
					// Materials are added to the east-world drop counters, not to the profile.
					eastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece1 += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_BLUEPRINTPIECE2:
				{
					eastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece2 += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_BLUEPRINTPIECE3:
				{
					eastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece3 += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_BLUEPRINTPIECE4:
				{
					eastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece4 += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_BLUEPRINTPIECE5:
				{
					eastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece5 += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_BLUEPRINTPIECE6:
				{
					eastWorldMissionProxy.MaterialDropped.m_numBlueprintPiece6 += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_ROCK:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialRock += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;

			case RewardVO.TYPE_MATERIAL_NUM_WOOD:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialWood += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_METAL:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialMetal += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_JADE:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialJade += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_NANMU:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialNanmu += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_JEWEL:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialJewel += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_SUCKER:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialSucker += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_HAIR:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialHair += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_FLUID:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialFluid += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_COLORFULGLASS:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialColorfulGlass += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_PAINTWHITE:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialPaintWhite += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_PAINTBLACK:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlack += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_PAINTRED:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialPaintRed += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_PAINTYELLOW:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialPaintYellow += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			case RewardVO.TYPE_MATERIAL_NUM_PAINTBLUE:
				{
					eastWorldMissionProxy.MaterialDropped.m_numMaterialPaintBlue += rv.m_count;
					detailsDatas.AppendLine (string.Format (rv.GetNameString (), rv.m_count));
				}
				break;
			}		
		}

		// Saves once after the whole batch, before the box is shown, so state persists even when
		// the box is suppressed.
		saveDataProxy.Save ();

		if (shouldShowReward) {
			// The box text holds every line collected above. Closing it sends the proxy save
			// notification and then the related sickroom talk; the box type is missp only when the
			// notification type was missp, otherwise null.
			SendNotification (NotifysConst.ANNOUNCE_SHOW_MSGBOX_VIEW, 
				new MsgBoxInfo ("", detailsDatas.ToString (), delegate() {
					SendNotification (NotifysConst.ANNOUNCE_PROXY_SAVE);
					if (releatedSickroom != null) {
						SendNotification (NotifysConst.ANNOUNCE_DO_SICROOM_TALK, null, releatedSickroom.m_id);
					}
				}, null, false, false), notification.Type == "missp" ? "missp" : null
			);
		}
	}

	/// <summary>
	/// Finds the doctor with this uid in the special settings file and adds it as an idle doctor
	/// under its own unique id, returning it. It returns null when no entry matches.
	/// </summary>
	protected DoctorVO addSpecialDoctor (string uid)
	{
		List<DoctorVO> unUnlockedDoc = (Facade.RetrieveProxy (GameDataProxy.NAME) as GameDataProxy).LoadSettingFile ("Settings/DefaultDoctors_Sprcial", typeof(List<DoctorVO>)) as List<DoctorVO>;

		foreach (DoctorVO dvo in unUnlockedDoc) {	
			if (dvo.m_uniqueID == uid) {
				DoctorProxy doctorProxy = Facade.RetrieveProxy (DoctorProxy.NAME) as DoctorProxy;
				// Sets the origin to 1; the special-doctor case in Execute can then replace it
				// with the hire origin.
				dvo.m_comeFrom = 1;
				dvo.m_comeFromID = "";

				// Doctors of SP rarity are added locked.
				if (dvo.m_rare == Constances.DOCTOR_RARE_SP) {
					dvo.m_isLock = true;
				}

				doctorProxy.AddIdleDoctor (dvo, dvo.m_uniqueID, true, false);			

				SendNotification (DoctorSlotMediator.LIST_IDLE_DOCTORS);

				return dvo;

			}
		}

		return null;
	}

	/// <summary>
	/// Formats the scanner upgrade line with an area name key built from the index padded to three
	/// digits, for example 3 becomes area_003.
	/// </summary>
	protected string getScannerUpgradeText (int index)
	{
		return string.Format (Localization.Get ("leo_148"), Localization.Get ("area_" + index.ToString ("000")));
	}
}
