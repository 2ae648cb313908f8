/*
 * Holds the doctor data as a PureMVC proxy: static tables passed in by SetDoctorDatas, the
 * player's saved doctors and unlock lists taken by reference from AllSaveData in LoadSaveData, and
 * the lookups, random picks, sorting and cooldown maths built on them. SetDoctorDatas must run
 * before LoadSaveData, because loading seeds the bought face and clothing lists from the static
 * tables. LoadSaveData must run before many other members, which read m_doctorDic, m_doctorList or
 * m_profileVO. Lists are paired with dictionaries or hash sets for lookups, and addDoctor,
 * RemoveDoctor and UnlockTraining update both sides together. Other proxies are fetched from the
 * facade by name, and changes are announced with SendNotification.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class DoctorProxy : PureMVC.Patterns.Proxy {
    /// <summary>
    /// Hides the base proxy's NAME with the same string the constructor passes to base, so lookups
    /// by DoctorProxy.NAME and by the literal find the same registered proxy.
    /// </summary>
    public new const string NAME = "proxy_doctor";

    #region Data Members
    /// <summary>
    /// Remote-config timestamp last used by BuildStaticData, which rebuilds only when this differs
    /// from RemoteConfigProxy.UPDATE_TIME. The first call therefore rebuilds unless UPDATE_TIME
    /// happens to equal this starting value.
    /// </summary>
    private DateTime m_staticDataUpdateTime = new DateTime(1, 1, 2);
    /// <summary>
    /// Static tables from SetDoctorDatas, stored by reference rather than copied, so the caller's
    /// lists and these fields are the same objects.
    /// </summary>
    protected List<ConstellationVO> m_constellations;
    protected List<TendencyVO> m_tendencives;
    protected List<TrainingVO> m_trainings;

    protected List<CatPatternVO> m_catPatterns;

    protected List<ClothingGroupVO> m_clothingGroups;

    protected List<FaceAvatarVO> m_faceAvatars;

    /// <summary>
    /// Filtered subsets of m_clothingGroups and m_faceAvatars built by BuildStaticData. Read them
    /// through AVAILABLE_CLOTHING_GROUP_LIST and AVAILABLE_FACE_LIST so that they are refreshed
    /// first.
    /// </summary>
    protected List<ClothingGroupVO> m_availableClothingGroups;
    protected List<FaceAvatarVO> m_availableFaceAvatars;

    protected List<DesignerVO> m_designers;

    protected List<ColorGroupVO> m_colorGroups;

    /// <summary>
    /// Filled by OnRegister and read by position in GetHireLimitPrice, so valid indices run from 0
    /// to 9.
    /// </summary>
    protected List<Price> m_unlockHireLimitPrice;

    /// <summary>
    /// Full catalogue set from outside through ALL_HIRED_UNHIRED_DOCTORS. The two lists below are
    /// its orange and purple subsets, built once on first read and not rebuilt afterwards.
    /// </summary>
    protected List<DoctorVO> m_allDoctorList;
    protected List<DoctorVO> m_allDoctor4List;
    protected List<DoctorVO> m_allDoctor5List;

    /// <summary>
    /// Player profile taken from the save. Its m_time is the clock that the cooldowns and upload
    /// throttles here compare against.
    /// </summary>
    protected ProfileVO m_profileVO;
    /// <summary>
    /// Hired doctors, the same list object as saveData.m_doctors. m_doctorDic indexes it by m_id
    /// and must be kept in step with it.
    /// </summary>
    protected List<DoctorVO> m_doctorList;
    //Save Data
    protected List<string> m_unlockedTraining;
    /// <summary>
    /// Saved ids of newly unlocked trainings. m_newTrainingSet mirrors it for lookups, and
    /// CleanNewTrainFlag empties both.
    /// </summary>
    protected List<string> m_newTraining;
    /// <summary>
    /// Not part of the save. It is a cached, reorderable list of hired doctor ids that
    /// HIRED_DOCTORS returns and SortDoctors reorders.
    /// </summary>
    protected List<string> m_sortedDoctor;

    /// <summary>
    /// After LoadSaveData these lists alias the matching AllSaveData lists, so adding to them
    /// changes the save data itself.
    /// </summary>
    protected List<string> m_doctorHaveSee;
    protected List<string> m_handbookDoctors;
    protected List<string> m_handbookNewDoctors;
    /// <summary>
    /// m_handbookDoctors holds doctor m_id values, while AddHandbookDoctor stores m_uniqueID values
    /// in m_handbookNewDoctors.
    /// </summary>
    protected List<string> m_handbookDisDoctors;
    protected List<string> m_boughtFace;
    protected List<string> m_boughtClothing;

    //Pooled Data
    protected Dictionary<string, DoctorVO> m_doctorDic;
    /// <summary>
    /// Id lookups built by SetDoctorDatas from the static lists. The Get...ById methods that index
    /// them throw KeyNotFoundException for unknown ids.
    /// </summary>
    protected Dictionary<string, TendencyVO> m_tendenciviesDic;
    protected Dictionary<string, ConstellationVO> m_constellationsDic;
    protected Dictionary<string, TrainingVO> m_trainingDic;

    /// <summary>
    /// Hash-set mirrors of m_unlockedTraining and m_newTraining for constant-time checks.
    /// UnlockTraining and CleanNewTrainFlag change each list and its set together.
    /// </summary>
    protected HashSet<string> m_unlockedTrainingSet;
    protected HashSet<string> m_newTrainingSet;
    /// <summary>
    /// Stored number exposed only through HANDBOOKNUM. Nothing else in this proxy reads or sets it.
    /// </summary>
    protected int handbooknum;
    #endregion

    #region Internal Function
    /// <summary>
    /// Registers under the same name as NAME. The data fields stay null until SetDoctorDatas and
    /// LoadSaveData run.
    /// </summary>
    public DoctorProxy()
        : base("proxy_doctor") {
    }

    /// <summary>
    /// Fills the hire-limit price table once, on registration. Indices 0 and 1 hold Price(0, 0) and
    /// index 2 costs 1 diamond. From index 3 each diamond price doubles: 10, 20, 40, and so on up
    /// to 640 at index 9.
    /// </summary>
    public override void OnRegister() {
        
        this.m_unlockHireLimitPrice = new List<Price>();
        this.m_unlockHireLimitPrice.Add(new Price(0, 0));
        this.m_unlockHireLimitPrice.Add(new Price(0, 0));
        this.m_unlockHireLimitPrice.Add(new Price(1, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(10, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(20, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(40, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(80, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(160, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(320, PriceType.DIAMOND));
        this.m_unlockHireLimitPrice.Add(new Price(640, PriceType.DIAMOND));
    }

    /// <summary>
    /// Stores the static tables and builds id dictionaries for constellations, tendencies and
    /// trainings. Calling it again replaces all of them. A repeated m_id within one table makes
    /// Dictionary.Add throw, which leaves the rest of that table unindexed.
    /// </summary>
    public void SetDoctorDatas(List<ConstellationVO> constellations,
      List<TendencyVO> tendencives,
      List<TrainingVO> trainings,
      List<CatPatternVO> catPatterns,
      List<ColorGroupVO> colorGroups,
      List<ClothingGroupVO> clothingGroups,
      List<FaceAvatarVO> faceAvatars,
      List<DesignerVO> designers) {
        this.m_constellations = constellations;
        this.m_tendencives = tendencives;
        this.m_trainings = trainings;
        this.m_catPatterns = catPatterns;
        this.m_colorGroups = colorGroups;
        this.m_clothingGroups = clothingGroups;
        this.m_faceAvatars = faceAvatars;
        this.m_designers = designers;

        // New dictionaries are made on every call, so ids from an earlier call do not survive.
        this.m_constellationsDic = new Dictionary<string, ConstellationVO>();
        this.m_tendenciviesDic = new Dictionary<string, TendencyVO>();
        this.m_trainingDic = new Dictionary<string, TrainingVO>();

        for (int i = 0; i < this.m_constellations.Count; ++i) {
            this.m_constellationsDic.Add(this.m_constellations[i].m_id, this.m_constellations[i]);
        }

        for (int i = 0; i < this.m_tendencives.Count; ++i) {
            this.m_tendenciviesDic.Add(this.m_tendencives[i].m_id, this.m_tendencives[i]);
        }

        for (int i = 0; i < this.m_trainings.Count; ++i) {
            this.m_trainingDic.Add(this.m_trainings[i].m_id, this.m_trainings[i]);
        }
    }

    /// <summary>
    /// Adopts the save's lists by reference, first replacing null lists with empty ones so the code
    /// below can read them without null checks; the profile and doctor list are taken as they are.
    /// It then indexes doctors by id, seeds the handbook and the free faces and clothing when those
    /// lists are empty, fills the training hash sets, and prunes the new-handbook entries.
    /// </summary>
    public void LoadSaveData(AllSaveData saveData) {
        if (saveData.m_doctors == null) {
            saveData.m_doctors = new List<DoctorVO>();
        }
        if (saveData.m_storedDoctors == null) {
            saveData.m_storedDoctors = new List<string>();
        }

        if (saveData.m_workdingDoctors == null) {
            saveData.m_workdingDoctors = new List<string>();
        }
        if (saveData.m_unlockedTraining == null) {
            saveData.m_unlockedTraining = new List<string>();
        }
        if (saveData.m_newTraining == null) {
            saveData.m_newTraining = new List<string>();
        }

        if (saveData.m_doctorHaveSee == null) {
            saveData.m_doctorHaveSee = new List<string>();
        }
        if (saveData.m_handbookDoctors == null) {
            saveData.m_handbookDoctors = new List<string>();
        }
        if (saveData.m_handbookNewDoctors == null) {
            saveData.m_handbookNewDoctors = new List<string>();
        }
        if (saveData.m_handbookDisDoctors == null) {
            saveData.m_handbookDisDoctors = new List<string>();
        }
        if (saveData.m_faceihave == null) {
            saveData.m_faceihave = new List<string>();
        }
        if (saveData.m_bodyihave == null) {
            saveData.m_bodyihave = new List<string>();
        }
        // These two id lists are emptied on every load, and this proxy puts nothing back into
        // them.
        saveData.m_storedDoctors.Clear();
        saveData.m_workdingDoctors.Clear();

        this.m_profileVO = saveData.m_profileVO;
        this.m_doctorList = saveData.m_doctors;
        this.m_unlockedTraining = saveData.m_unlockedTraining;
        this.m_newTraining = saveData.m_newTraining;
        this.m_doctorHaveSee = saveData.m_doctorHaveSee;
        this.m_handbookDoctors = saveData.m_handbookDoctors;

        // Fresh lookups on each load, so doctors from an earlier save do not linger.
        this.m_doctorDic = new Dictionary<string, DoctorVO>();
        this.m_newTrainingSet = new HashSet<string>();
        this.m_unlockedTrainingSet = new HashSet<string>();

        // A duplicate id in the save is logged, and that doctor gets a fresh id from
        // getNewDoctorId written back into the object, so the dictionary holds each doctor.
        // Example: two doctors both stored as "abc" leave the first under "abc" and re-key the
        // second to a new 16-character id.
        for (int i = 0; i < this.m_doctorList.Count; ++i) {
            string doctorId = this.m_doctorList[i].m_id;
            if (this.m_doctorDic.ContainsKey(doctorId)) {
                Debug.LogWarning("The doctor's id has already exist: " + doctorId);
                doctorId = this.getNewDoctorId();
                this.m_doctorList[i].m_id = doctorId;
            }
            this.m_doctorDic.Add(doctorId, this.m_doctorList[i]);
        }
       
        // An empty handbook is seeded with the ids of the hired doctors, which HIRED_DOCTORS reads
        // from the freshly filled m_doctorDic. m_handbookDoctors and saveData.m_handbookDoctors
        // are one list, so adding to the save list fills the field too.
        if (this.m_handbookDoctors.Count<=0) {
            for (int i = 0; i < HIRED_DOCTORS.Count; i++) {
                saveData.m_handbookDoctors.Add(HIRED_DOCTORS[i]);
            }
        }
        // A save with no bought faces gets every face whose m_price is exactly 0, and clothing
        // gets the same treatment below. Items with a negative price are not added here.
        this.m_boughtFace = saveData.m_faceihave;
        if (this.m_boughtFace.Count <= 0) {
            foreach (FaceAvatarVO item in m_faceAvatars) {
                if (item.m_price == 0) {
                    this.m_boughtFace.Add(item.m_id);
                }
            }
        }
        this.m_boughtClothing = saveData.m_bodyihave;
        if (this.m_boughtClothing.Count <= 0) {
            foreach (ClothingGroupVO item in m_clothingGroups) {
                if (item.m_price == 0) {
                    this.m_boughtClothing.Add(item.m_id);
                }
            }
        }
        this.m_handbookNewDoctors = saveData.m_handbookNewDoctors;
        this.m_handbookDisDoctors = saveData.m_handbookDisDoctors;
        // Runs CheckDoctorProperty on each loaded doctor. IsTrainingFinished calls it again before
        // comparing stats.
        for (int i = 0; i < this.m_doctorList.Count; ++i) {
            this.m_doctorList[i].CheckDoctorProperty();
        }

        foreach (string item in this.m_unlockedTraining) {
            this.m_unlockedTrainingSet.Add(item);
        }

        foreach (string item in this.m_newTraining) {
            this.m_newTrainingSet.Add(item);
        }

        // Matching entries are gathered first and removed afterwards, because removing by index
        // inside the loop would skip the item that slides into the freed slot. An entry is dropped
        // when GetDoctorById finds a hired doctor with that id whose m_rare is below 3. Entries
        // that match no hired doctor stay.
        List<string> temp = new List<string>();
        for (int i = 0; i < this.m_handbookNewDoctors.Count; i++) {
            if (GetDoctorById(this.m_handbookNewDoctors[i]) != null
                && GetDoctorById(this.m_handbookNewDoctors[i]).m_rare < 3) {
                temp.Add(this.m_handbookNewDoctors[i]);
            }
        }
        for (int i = 0; i < temp.Count; i++) {
            this.m_handbookNewDoctors.Remove(temp[i]);
        }
        temp.Clear();

        // Resetting the throttle lets the first SyncSelfAvatarDoctor call after a load upload at
        // once, as long as the profile clock reads at least 60.
        m_lastUploadDoctorTime = 0;
    }

    /// <summary>
    /// Rolls a doctor's working statistics over when the profile clock falls on today but the
    /// doctor's last update does not, passing the profile clock as the new time. It also raises
    /// m_showDoctorStarFlag on the first play of a day that is not the player's very first play.
    /// Nothing here lowers that flag.
    /// </summary>
    public void RefreshDoctorStatisticInfos() {
        foreach (DoctorVO item in this.m_doctorList) {
            if (GameUtils.IsToday(this.m_profileVO.m_time) && !GameUtils.IsToday(item.m_updateWorkingInfoTime)) {
                item.RefreshWorkingInfos(this.m_profileVO.m_time);
            }
        }
        BridgeProxy mBridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        if (mBridgeProxy.IS_TODAY_FIRST_PLAY && !mBridgeProxy.IS_FIRST_PLAY) {
            m_profileVO.m_showDoctorStarFlag = true;
        }
    }

    /// <summary>
    /// Drops skills naming an illness that SickProxy does not know. The ids are collected first
    /// because removing from m_skilledSick inside its own foreach would throw
    /// InvalidOperationException.
    /// </summary>
    public void CheckAndFixDoctorInfo(DoctorVO doctorVO) {
        SickProxy mSickProxy = Facade.RetrieveProxy("proxy_sick") as SickProxy;
        List<string> invalidSickList = new List<string>();
        foreach (string sickId in doctorVO.m_skilledSick) {
            if (!mSickProxy.HasSick(sickId)) {
                invalidSickList.Add(sickId);
            }
        }
        foreach (string sickId in invalidSickList) {
            doctorVO.m_skilledSick.Remove(sickId);
        }
    }

    public ConstellationVO GetRandomConstellation() {
        // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
        // Count-1. An empty table gives index 0, which throws.
        return this.m_constellations[UnityEngine.Random.Range(0, this.m_constellations.Count)];
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unknown id throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public TendencyVO GetTendencyById(string id) {
        return this.m_tendenciviesDic[id];
    }

    public ConstellationVO GetConstellationById(string id) {
        return this.m_constellationsDic[id];
    }

    /// <summary>
    /// Builds a weight list parallel to m_catPatterns, so the index GameUtils picks maps straight
    /// back to the pattern at the same position.
    /// </summary>
    public CatPatternVO GetRandomCatPattern() {
        List<int> weights = new List<int>();
        for (int i = 0; i < this.m_catPatterns.Count; ++i) {
            weights.Add(this.m_catPatterns[i].m_weight);
        }
        int index = GameUtils.GetRandomIndexByWeights(weights);
        return this.m_catPatterns[index];
    }

    /// <summary>
    /// Same weighted pick as GetRandomCatPattern, using colour-group weights.
    /// </summary>
    public ColorGroupVO GetRandomColorGroup() {
        List<int> weights = new List<int>();
        for (int i = 0; i < this.m_colorGroups.Count; ++i) {
            weights.Add(this.m_colorGroups[i].m_weight);
        }
        int index = GameUtils.GetRandomIndexByWeights(weights);
        return this.m_colorGroups[index];
    }

    /// <summary>
    /// Weighted pick over the available subset only. Each AVAILABLE_CLOTHING_GROUP_LIST read first
    /// passes through BuildStaticData.
    /// </summary>
    public ClothingGroupVO GetRandomClothingGroup() {
        List<int> temp = new List<int>();
        for (int i = 0; i < AVAILABLE_CLOTHING_GROUP_LIST.Count; ++i) {
            temp.Add(AVAILABLE_CLOTHING_GROUP_LIST[i].m_weight);
        }
        int index = GameUtils.GetRandomIndexByWeights(temp);
        return AVAILABLE_CLOTHING_GROUP_LIST[index];
    }

    /// <summary>
    /// Uniform pick among the available groups that ignores m_weight. The face version below works
    /// the same way.
    /// </summary>
    public ClothingGroupVO GetRandomClothingGroupWithoutWeight() {
        return AVAILABLE_CLOTHING_GROUP_LIST[UnityEngine.Random.Range(0, AVAILABLE_CLOTHING_GROUP_LIST.Count)];
    }

    public FaceAvatarVO GetRandomFaceWithoutWeight() {
        return AVAILABLE_FACE_LIST[UnityEngine.Random.Range(0, AVAILABLE_FACE_LIST.Count)];
    }

    /// <summary>
    /// Each read calls BuildStaticData, which returns at once unless the remote config's
    /// UPDATE_TIME has changed, so callers always see the list filtered for the current config.
    /// </summary>
    public List<FaceAvatarVO> AVAILABLE_FACE_LIST {
        get {
            BuildStaticData();
            return this.m_availableFaceAvatars;
        }
    }

    /// <summary>
    /// Unfiltered table, including faces that BuildStaticData leaves out.
    /// </summary>
    public List<FaceAvatarVO> ALL_FACE_LIST {
        get {
            return this.m_faceAvatars;
        }
    }

    public List<ClothingGroupVO> AVAILABLE_CLOTHING_GROUP_LIST {
        get {
            BuildStaticData();
            return this.m_availableClothingGroups;
        }
    }

    /// <summary>
    /// Unfiltered table, including groups that BuildStaticData leaves out. The lookups below search
    /// this table, not the available subset.
    /// </summary>
    public List<ClothingGroupVO> ALL_CLOTHING_GROUP_LIST {
        get {
            return this.m_clothingGroups;
        }
    }

    /// <summary>
    /// Same list object as saveData.m_bodyihave, so adding an id here records a purchase in the
    /// save. UNLOCKED_FACE_LIST likewise aliases m_faceihave.
    /// </summary>
    public List<string> UNLOCKED_CLOTHING_LIST {
        get {
            return m_boughtClothing;
        }
    }

    public List<string> UNLOCKED_FACE_LIST {
        get {
            return m_boughtFace;
        }
    }

    /// <summary>
    /// Matches all three avatar parts exactly against the full table. With no match it falls back
    /// to the first available group, so callers always get a real group id. An empty available list
    /// makes that fallback throw.
    /// </summary>
    public string GetClothingGroupByAvatar(string body, string arm, string foot) {
        foreach (ClothingGroupVO item in this.ALL_CLOTHING_GROUP_LIST) {
            if (item.m_avatarBody == body
                && item.m_avatarArm == arm
                && item.m_avatarFoot == foot) {
                return item.m_id;
            }
        }
        return AVAILABLE_CLOTHING_GROUP_LIST[0].m_id;
    }

    /// <summary>
    /// Same three-part match as GetClothingGroupByAvatar but with no fallback, so callers can tell
    /// whether a combination exists in the table.
    /// </summary>
    public bool IsClothingGroupExist(string body, string arm, string foot) {
        foreach (ClothingGroupVO item in this.ALL_CLOTHING_GROUP_LIST) {
            if (item.m_avatarBody == body
                && item.m_avatarArm == arm
                && item.m_avatarFoot == foot) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Linear scan that returns null on no match, unlike the dictionary-backed lookups, which
    /// throw.
    /// </summary>
    public ClothingGroupVO GetClothingGroupByID(string clothingGroupId) {
        foreach (ClothingGroupVO item in this.ALL_CLOTHING_GROUP_LIST) {
            if (item.m_id == clothingGroupId) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the m_avatar string, not on m_id. GetFaceByID does the id match.
    /// </summary>
    public FaceAvatarVO GetFaceByString(string s) {
        foreach (FaceAvatarVO item in this.ALL_FACE_LIST) {
            if (item.m_avatar == s) {
                return item;
            }
        }
        return null;
    }

    public FaceAvatarVO GetFaceByID(string id) {
        foreach (FaceAvatarVO item in this.ALL_FACE_LIST) {
            if (item.m_id == id) {
                return item;
            }
        }
        return null;
    }

    public DesignerVO GetDesignerByID(string id) {
        foreach (DesignerVO item in this.m_designers) {
            if (item.m_id == id) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The index must be 0 to 9, as OnRegister fills the table. Any other index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public Price GetHireLimitPrice(int index) {
        return this.m_unlockHireLimitPrice[index];
    }

    /// <summary>
    /// Returns a code for the first check that fails, in this order. It returns 1 when doctors with
    /// m_comeFrom == 2 already reach the cap, 2 when a scan already happened today, and 3 when the
    /// hired count has reached m_maxDoctor. Otherwise it returns 0.
    /// </summary>
    public int CheckIfCanScanFriendsDoctor() {

        SickroomProxy m_sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;

        int num = 0;
        foreach (DoctorVO item in this.m_doctorList) {
            if (item.m_comeFrom == 2)
                ++num;
        }
        // The cap is one per four unlocked sickrooms, rounded up, with a floor of 3. Example: 14
        // rooms give ceil(3.5) = 4, while 8 rooms give 2, which is raised to 3.
        int num2 = Mathf.CeilToInt((float)m_sickroomProxy.UNLOCKED_SICKROOMS.Count / 4f);
        if (num2 < 3) {
            num2 = 3;
        }
        if (num >= num2) {
            return 1;
        }
        if (GameUtils.IsToday(this.m_profileVO.m_lastScanAvatarTime)) {
            return 2;
        }
        if (HIRED_DOCTORS.Count >= this.m_profileVO.m_maxDoctor) {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// Hires a doctor as idle. It sets status 0 and lets addDoctor choose the id (a new one when
    /// doctorId is null or empty). It then handles the handbook, an optional notification, and the
    /// mission and achievement refreshes.
    /// </summary>
    public void AddIdleDoctor(DoctorVO doctorVO, string doctorId = null, bool hasNotify = true, bool isRandomDoctor = false) {
        doctorVO.m_workingStatues = 0;
        // His day's statistics count from today (RefreshDoctorStatisticInfos rolls them over the next day).
        doctorVO.m_updateWorkingInfoTime = this.m_profileVO.m_time;
        this.addDoctor(doctorVO, doctorId);

        // Only non-random hires at ORANGE rarity or above enter the handbook here.
        // AddHandbookDoctor further requires the doctor's m_uniqueID to be in the full catalogue.
        if (!isRandomDoctor && doctorVO.m_rare >= Constant.DOCTOR_RARE.ORANGE)
            AddHandbookDoctor(doctorVO);

        if (hasNotify) {

            this.SendNotification("09-18", doctorVO);
        }
        // The mission and achievement checks run whether or not hasNotify is set.
        MissionProxy mMissionProxy = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
        mMissionProxy.RefreshMissionStatus();
        (Facade.RetrieveProxy("proxy_achievement") as AchievementProxy).CheckAchievementData();
    }

    /// <summary>
    /// Regenerates the doctor in place with GameUtils.CreateRandomDoctor, so the same object and id
    /// stay in m_doctorList and m_doctorDic, then restores the first and last names. The id must
    /// belong to a hired doctor, since GetDoctorById returns null otherwise and the next line
    /// dereferences the result.
    /// </summary>
    public void ResetDoctor(string doctorId) {
        DoctorVO doctorVO = this.GetDoctorById(doctorId);
        var saveFirstName = doctorVO.m_firstName;
        var saveLastName = doctorVO.m_lastName;
        GameUtils.CreateRandomDoctor(doctorVO, GameUtils.GetRandomValue(new int[] { 4, 3, 3 }), "", "");
        doctorVO.m_firstName = saveFirstName;
        doctorVO.m_lastName = saveLastName;
        this.SendNotification("09-20", null, doctorId);
    }

    /// <summary>
    /// Profile-clock time of the last avatar upload, reset to 0 by LoadSaveData.
    /// </summary>
    protected double m_lastUploadDoctorTime;
    /// <summary>
    /// Uploads the player's chosen avatar doctor at most once per 60 units of the profile clock.
    /// forceSync marks the profile as needing an upload even when this call is throttled, so a
    /// later unthrottled call still sends it. m_needUploadAvatar is not cleared here. Example: with
    /// the last upload at 1000, a call at 1030 is skipped and one at 1060 sends.
    /// </summary>
    public void SyncSelfAvatarDoctor(bool forceSync = false) {
        if (forceSync) {
            this.m_profileVO.m_needUploadAvatar = true;
        }
        if (this.m_profileVO.m_time - m_lastUploadDoctorTime < 60) {
            return;
        }
        if (this.m_profileVO.m_needUploadAvatar && !string.IsNullOrEmpty(this.m_profileVO.m_avatarDoctor)) {
            // m_avatarDoctor must name a hired doctor, because GetDoctorById returns null for
            // unknown ids.
            DoctorVO doctorVO = this.GetDoctorById(this.m_profileVO.m_avatarDoctor);
            UploadAvatarVO uav = this.GetDoctorAppearance(doctorVO);
            String info = JsonTool.Serialize(uav);
            // The appearance is sent as JSON from JsonTool, with the doctor's display name as the
            // notification body.
            this.SendNotification("09-24", doctorVO.GetDisplayName(), info);
            m_lastUploadDoctorTime = this.m_profileVO.m_time;
        }
    }

    /// <summary>
    /// Requests a sync of friends' avatars at most once per 15*60 = 900 units of the profile clock
    /// unless force is set. The timestamp lives in the profile rather than in this proxy.
    /// </summary>
    public void SyncFriendsAvatarDoctors(string doctorId = null, bool force = false) {
        if (!force && this.m_profileVO.m_time - this.m_profileVO.m_lastSyncPlayersAvatarTime < 15 * 60) {
            return;
        }
        this.SendNotification("09-25");
        this.m_profileVO.m_lastSyncPlayersAvatarTime = this.m_profileVO.m_time;
    }

    /// <summary>
    /// Runs CheckDoctorClothing on the doctor first. It then copies face, layer flags, patterns,
    /// colours and clothing parts field by field into a new UploadAvatarVO.
    /// </summary>
    public UploadAvatarVO GetDoctorAppearance(DoctorVO dv) {
        UploadAvatarVO uav = new UploadAvatarVO();
        dv.CheckDoctorClothing();
        uav.m_face = dv.m_face;

        uav.m_showLightLayer = dv.m_showLightLayer;
        uav.m_showDarkLayer = dv.m_showDarkLayer;
        uav.m_showWhiteLayer = dv.m_showWhiteLayer;
        uav.m_darkPattern = dv.m_darkPattern;
        uav.m_whitePattern = dv.m_whitePattern;
        uav.m_tailPattern = dv.m_tailPattern;
        uav.m_lightColor = dv.m_lightColor;
        uav.m_darkColor = dv.m_darkColor;
        uav.m_whiteColor = dv.m_whiteColor;
        uav.m_tailBgColor = dv.m_tailBgColor;
        uav.m_tailColor = dv.m_tailColor;

        uav.m_avatarBody = dv.m_avatarBody;
        uav.m_avatarArm = dv.m_avatarArm;
        uav.m_avatarFoot = dv.m_avatarFoot;
        uav.m_avatarHeadOrnaments = dv.m_avatarHeadOrnaments;
        uav.m_avatarBodyOrnaments = dv.m_avatarBodyOrnaments;
        return uav;
    }

    /// <summary>
    /// Reverses GetDoctorAppearance, except that body, arm and foot are not copied as given. They
    /// are resolved to a matching clothing group, or to the first available one, and taken from
    /// that group, so the three parts always belong to one group.
    /// </summary>
    public void ApplyAppearanceToDoctor(UploadAvatarVO uav, DoctorVO dv) {
        dv.m_face = uav.m_face;

        dv.m_showLightLayer = uav.m_showLightLayer;
        dv.m_showDarkLayer = uav.m_showDarkLayer;
        dv.m_showWhiteLayer = uav.m_showWhiteLayer;
        dv.m_darkPattern = uav.m_darkPattern;
        dv.m_whitePattern = uav.m_whitePattern;
        dv.m_tailPattern = uav.m_tailPattern;
        dv.m_lightColor = uav.m_lightColor;
        dv.m_darkColor = uav.m_darkColor;
        dv.m_whiteColor = uav.m_whiteColor;
        dv.m_tailBgColor = uav.m_tailBgColor;
        dv.m_tailColor = uav.m_tailColor;

        string catGroupId = this.GetClothingGroupByAvatar(uav.m_avatarBody, uav.m_avatarArm, uav.m_avatarFoot);
        // GetClothingGroupByAvatar returns only ids taken from the table, so this lookup finds a
        // group as long as that call did not throw.
        ClothingGroupVO catGroup = this.GetClothingGroupByID(catGroupId);
        dv.m_avatarBody = catGroup.m_avatarBody;
        dv.m_avatarArm = catGroup.m_avatarArm;
        dv.m_avatarFoot = catGroup.m_avatarFoot;
        dv.m_avatarHeadOrnaments = uav.m_avatarHeadOrnaments;
        dv.m_avatarBodyOrnaments = uav.m_avatarBodyOrnaments;
        dv.CheckDoctorClothing();
    }

    /// <summary>
    /// Lookup that does not throw: a null id and an unknown id both return null.
    /// </summary>
    public DoctorVO GetDoctorById(string id) {
        if (id == null) {
            return null;
        }
        DoctorVO result = null;
        if (this.m_doctorDic.TryGetValue(id, out result)) {
            return result;
        }
        return null;
    }

    public bool HasHiredDoctor(string id) {
        // A null id (a room without a doctor) is no hired doctor, as in GetDoctorById.
        return id != null && this.m_doctorDic.ContainsKey(id);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown training id.
    /// </summary>
    public TrainingVO GetTrainById(string id) {
        return this.m_trainingDic[id];
    }

    /// <summary>
    /// The getter creates an empty list when none was set, so callers never get null. The setter
    /// replaces the list with value and does not clear the orange and purple caches.
    /// </summary>
    public List<DoctorVO> ALL_HIRED_UNHIRED_DOCTORS {
        get {
            if (this.m_allDoctorList == null) {
                this.m_allDoctorList = new List<DoctorVO>();
            }
            return this.m_allDoctorList;
        }
        set {
            if (this.m_allDoctorList == null) {
                this.m_allDoctorList = new List<DoctorVO>();
            }
            m_allDoctorList = value;
        }
    }

    /// <summary>
    /// Filtered once from m_allDoctorList on first read and then cached, so later changes to the
    /// catalogue do not reach it. Reading it before the catalogue is set throws, because this
    /// iterates m_allDoctorList directly.
    /// </summary>
    public List<DoctorVO> ALL_HIRED_UNHIRED_ORANGE_DOCTORS {
        get {
            if (this.m_allDoctor4List == null) {
                this.m_allDoctor4List = new List<DoctorVO>();
                foreach (DoctorVO item in this.m_allDoctorList) {
                    if (item.m_rare == Constant.DOCTOR_RARE.ORANGE) {
                        this.m_allDoctor4List.Add(item);
                    }
                }
            }

            return this.m_allDoctor4List;
        }
    }
    public List<DoctorVO> ALL_HIRED_UNHIRED_PURPLE_DOCTORS {
        get {
            if (this.m_allDoctor5List == null) {
                this.m_allDoctor5List = new List<DoctorVO>();
                foreach (DoctorVO item in this.m_allDoctorList) {
                    if (item.m_rare == Constant.DOCTOR_RARE.PURPLE) {
                        this.m_allDoctor5List.Add(item);
                    }
                }
            }
            return this.m_allDoctor5List;
        }
    }

    /// <summary>
    /// Counts hired ORANGE doctors with a full scan on every read. PURPLE_DOCTORS_COUNT below does
    /// the same for PURPLE.
    /// </summary>
    public int ORANGE_DOCTORS_COUNT {
        get {
            int result = 0;
            foreach (DoctorVO item in this.m_doctorList) {
                if (item.m_rare == Constant.DOCTOR_RARE.ORANGE) {
                    ++result;
                }
            }
            return result;
        }
    }

    public int PURPLE_DOCTORS_COUNT {
        get {
            int result = 0;
            foreach (DoctorVO item in this.m_doctorList) {
                if (item.m_rare == Constant.DOCTOR_RARE.PURPLE) {
                    ++result;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Cached list of hired ids, rebuilt from m_doctorDic only when its count differs from
    /// m_doctorList's. Between rebuilds it keeps whatever order SortDoctors gave it. Callers
    /// receive the cached object itself, so a later sort or rebuild also changes lists they already
    /// hold.
    /// </summary>
    public List<string> HIRED_DOCTORS {
        get {
            if (this.m_sortedDoctor == null || this.m_sortedDoctor.Count != this.m_doctorList.Count) {
                if (this.m_sortedDoctor == null) {
                    this.m_sortedDoctor = new List<string>();
                } else {
                    this.m_sortedDoctor.Clear();
                }
                this.m_sortedDoctor.AddRange(this.m_doctorDic.Keys);
            }
            return this.m_sortedDoctor;
        }
    }

    public List<string> HANDBOOK_DOCTORS {
        get {
            return this.m_handbookDoctors;
        }
    }

    /// <summary>
    /// Records a doctor in the handbook only if its m_uniqueID appears in the full catalogue. The
    /// handbook list is keyed by m_id and the new-doctor list by m_uniqueID, and each id is added
    /// only once.
    /// </summary>
    public void AddHandbookDoctor(DoctorVO _doctor) {
        if (this.ALL_HIRED_UNHIRED_DOCTORS == null || this.ALL_HIRED_UNHIRED_DOCTORS.Count == 0) {
            Debug.Log("The list \"ALL_DOCTORS\" is null or empty");
            return;
        }

        bool isNormal = false;
        foreach (DoctorVO doctor in ALL_HIRED_UNHIRED_DOCTORS) {
            if (doctor.m_uniqueID == _doctor.m_uniqueID) {
                isNormal = true;
                break;
            }
        }

        if (!isNormal) {
            return;
        }

        if (!m_handbookDoctors.Contains(_doctor.m_id))
            this.m_handbookDoctors.Add(_doctor.m_id);

        if (!this.m_handbookNewDoctors.Contains(_doctor.m_uniqueID)) {
            this.m_handbookNewDoctors.Add(_doctor.m_uniqueID);
        }
    }

    public List<string> HANDBOOK_NEWDOCTORS {
        get {
            return this.m_handbookNewDoctors;
        }
    }

    public List<string> HANDBOOK_DISDOCTORS {
        get {
            return this.m_handbookDisDoctors;
        }
    }

    public int HANDBOOKNUM {
        get {
            return this.handbooknum;
        }
        set { handbooknum = value; }
    }
    // -1 for use default.
    public void SortDoctors(int sortType, string sickID, double needTime = -1) {
        // Refills the cache from m_doctorDic and sorts it with ComparerDoctors, so HIRED_DOCTORS
        // returns this order until the hired count changes. A null or empty sickID skips skill
        // ordering, and a needTime of -1 skips cooldown ordering.
        if (this.m_sortedDoctor == null) {
            this.m_sortedDoctor = new List<string>();
        }
        this.m_sortedDoctor.Clear();

        this.m_sortedDoctor.AddRange(this.m_doctorDic.Keys);

        this.m_sortedDoctor.Sort(delegate (string left, string right) {
            return ComparerDoctors(sortType, sickID, needTime, left, right);
        });
    }
    // -1 for use default.
    private int ComparerDoctors(int sortType, string sickID, double needTime, string left, string right) {
        DoctorVO leftDoctor = this.GetDoctorById(left);
        DoctorVO rightDoctor = this.GetDoctorById(right);
        int result = 0;
        switch (sortType) {
            case Constant.SORT_INDEX.RARE:
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.ABILITY:
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                break;
            case Constant.SORT_INDEX.SKILL:
            case Constant.SORT_INDEX.FREE:
                // SKILL and FREE share one chain. Without a sickID, neither skill nor idle status
                // is compared.
                if (!string.IsNullOrEmpty(sickID)) {
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                    result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.POPULAR:
                result = this.ComparerDoctorByPopular(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.INTELLECT:
                result = this.ComparerDoctorByIntellect(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.STRENGTH:
                result = this.ComparerDoctorByStrength(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.TIRED:
                result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            // STAR puts idle doctors first. For a mission id it then favours doctors whose
            // constellation matches the mission's third, second and first entries, in that order.
            // After that come cooldown, constellation number, rarity and ability.
            case Constant.SORT_INDEX.STAR:
                result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID)) {
                    EastWorldMissionProxy mEastWorldMissionProxy = Facade.RetrieveProxy("proxy_eastworld_mission") as EastWorldMissionProxy;
                    // The mission entry is prefixed with "Constellation" to form an id comparable
                    // with m_constellation. The mission is looked up again for each of the three
                    // entries.
                    result = this.ComparerDoctorByConstellation("Constellation" + mEastWorldMissionProxy.GetMissionInfoById(sickID).m_Constellation[2], leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }

                    result = this.ComparerDoctorByConstellation("Constellation" + mEastWorldMissionProxy.GetMissionInfoById(sickID).m_Constellation[1], leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }

                    result = this.ComparerDoctorByConstellation("Constellation" + mEastWorldMissionProxy.GetMissionInfoById(sickID).m_Constellation[0], leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByConstellation(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.RARE_FREE:
                result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.POPULAR_FREE:
                result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByPopular(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.INTELLECT_FREE:
                result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByIntellect(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
            case Constant.SORT_INDEX.STRENGTH_FREE:
                result = this.ComparerDoctorByIdel(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByStrength(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                result = this.ComparerDoctorByRare(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (!string.IsNullOrEmpty(sickID))
                    result = this.ComparerDoctorBySkill(sickID, leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                if (needTime != -1) {
                    result = this.ComparerDoctorByTired(needTime, leftDoctor, rightDoctor);
                    if (result != 0) {
                        return result;
                    }
                }
                result = this.ComparerDoctorByAbility(leftDoctor, rightDoctor);
                if (result != 0) {
                    return result;
                }
                break;
        }

        return this.ComparerDoctorByName(leftDoctor, rightDoctor);
    }

    /// <summary>
    /// Subtracting from a constant reverses the order, so higher rarity sorts first. Example:
    /// rarity 4 against 2 gives 1 against 3, CompareTo returns -1, and the rarity-4 doctor comes
    /// first.
    /// </summary>
    private int ComparerDoctorByRare(DoctorVO left, DoctorVO right) {
        return (5 - left.m_rare).CompareTo(5 - right.m_rare);
    }

    /// <summary>
    /// Sums popular, intellect and strength and puts the higher total first, using the same
    /// reversing subtraction. Example: totals 300 and 250 give 1200 and 1250, so the 300 doctor
    /// comes first.
    /// </summary>
    private int ComparerDoctorByAbility(DoctorVO left, DoctorVO right) {
        int leftAbility = left.m_popular + left.m_intellect + left.m_strength;
        int rightAbility = right.m_popular + right.m_intellect + right.m_strength;
        return (1500 - leftAbility).CompareTo(1500 - rightAbility);
    }

    /// <summary>
    /// Puts higher popularity first. The intellect and strength comparers below work the same way.
    /// </summary>
    private int ComparerDoctorByPopular(DoctorVO left, DoctorVO right) {
        return (500 - left.m_popular).CompareTo(500 - right.m_popular);
    }

    private int ComparerDoctorByIntellect(DoctorVO left, DoctorVO right) {
        return (500 - left.m_intellect).CompareTo(500 - right.m_intellect);
    }

    private int ComparerDoctorByStrength(DoctorVO left, DoctorVO right) {
        return (500 - left.m_strength).CompareTo(500 - right.m_strength);
    }

    /// <summary>
    /// Doctors skilled in sickId come first, and between two skilled doctors the one with more
    /// m_sickExp for it wins. When neither is skilled, a doctor with any skill beats one with none.
    /// Both skilled doctors need an m_sickExp entry for sickId, or the indexer throws. Example:
    /// experience 120 against 80 returns -1.
    /// </summary>
    private int ComparerDoctorBySkill(string sickId, DoctorVO left, DoctorVO right) {
        bool leftSkill = left.m_skilledSick.Contains(sickId);
        bool rigthtSkill = right.m_skilledSick.Contains(sickId);
        if (leftSkill && rigthtSkill) {
            int leftExp = left.m_sickExp[sickId];
            int rightExp = right.m_sickExp[sickId];
            if (leftExp > rightExp) {
                return -1;
            } else if (leftExp < rightExp) {
                return 1;
            } else {
                return 0;
            }
        } else {
            if (leftSkill && !rigthtSkill) {
                return -1;
            } else if (!leftSkill && rigthtSkill) {
                return 1;
            } else {
                if (left.m_skilledSick.Count > 0 && right.m_skilledSick.Count == 0) {
                    return -1;
                } else if (left.m_skilledSick.Count == 0 && right.m_skilledSick.Count > 0) {
                    return 1;
                } else {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// A doctor counts as busy when all three stats have reached their final values, or when less
    /// than its training cooldown has passed since m_lastTrainingTime at the given time. Busy
    /// doctors sort after available ones. Example: a BLUE doctor (cooldown 1800) trained at 1000 is
    /// still busy at time 2500, because 1500 &lt; 1800.
    /// </summary>
    private int ComparerDoctorByTired(double time, DoctorVO left, DoctorVO right) {
        bool leftTraining = true;
        bool rightTraining = true;
        if (left.m_popular >= left.GetFinalPopular() && left.m_intellect >= left.GetFinalIntellect() && left.m_strength >= left.GetFinalStrength()) {
            leftTraining = true;
        } else {
            leftTraining = (time - left.m_lastTrainingTime < GetTrainingCooldown(left.m_id)) ? true : false;
        }

        if (right.m_popular >= right.GetFinalPopular() && right.m_intellect >= right.GetFinalIntellect() && right.m_strength >= right.GetFinalStrength()) {
            rightTraining = true;
        } else {
            rightTraining = (time - right.m_lastTrainingTime < GetTrainingCooldown(right.m_id)) ? true : false;
        }

        if (leftTraining && !rightTraining) {
            return 1;
        } else if (!leftTraining && rightTraining) {
            return -1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Lower m_workingStatues sorts first, so the status 0 set by AddIdleDoctor comes ahead of any
    /// higher status.
    /// </summary>
    private int ComparerDoctorByIdel(DoctorVO left, DoctorVO right) {
        return left.m_workingStatues.CompareTo(right.m_workingStatues);
    }

    /// <summary>
    /// Final tie-breaker using string.CompareTo, which is culture-sensitive.
    /// </summary>
    private int ComparerDoctorByName(DoctorVO left, DoctorVO right) {
        return left.GetDisplayName().CompareTo(right.GetDisplayName());
    }

    /// <summary>
    /// A doctor whose constellation id equals the given one comes first. Otherwise the two tie.
    /// </summary>
    private int ComparerDoctorByConstellation(string constellationId, DoctorVO left, DoctorVO right) {
        bool leftConstellation = constellationId == left.m_constellation;
        bool rightConstellation = constellationId == right.m_constellation;
        if (leftConstellation && !rightConstellation)
            return -1;
        else if (!leftConstellation && rightConstellation)
            return 1;
        else return 0;
    }

    /// <summary>
    /// Parses the number after the first 13 characters, the length of "Constellation", and sorts
    /// ascending. Example: "Constellation3" comes before "Constellation11" because 3 &lt; 11,
    /// whereas plain string order would reverse them. An id without a numeric tail makes int.Parse
    /// throw.
    /// </summary>
    private int ComparerDoctorByConstellation(DoctorVO left, DoctorVO right) {
        int leftConstellation = int.Parse(left.m_constellation.Substring(13));
        int rightConstellation = int.Parse(right.m_constellation.Substring(13));
        if (leftConstellation > rightConstellation)
            return 1;
        else if (leftConstellation < rightConstellation)
            return -1;
        else return 0;
    }
    #endregion
    #region External Function
    public List<DoctorVO> DOCTOR_LIST {
        get {
            return this.m_doctorList;
        }
    }

    public List<TrainingVO> TRAINING_LIST {
        get {
            return this.m_trainings;
        }
    }

    public List<string> DOCTOR_HAVE_SEE {
        get {
            return this.m_doctorHaveSee;
        }
    }

    /// <summary>
    /// Returns true as soon as one hired doctor still has m_newDoctor set.
    /// </summary>
    public bool HasNewDoctor() {
        foreach (DoctorVO item in this.m_doctorList) {
            if (item.m_newDoctor) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the flag on every hired doctor, then sends a single notification.
    /// </summary>
    public void CleanNewDoctorFlag() {
        foreach (DoctorVO item in this.m_doctorList) {
            item.m_newDoctor = false;
        }

        this.SendNotification("10-14");
    }

    /// <summary>
    /// Empties the saved list and its hash set together, so IsNewTraining and the save agree.
    /// </summary>
    public void CleanNewTrainFlag() {
        this.m_newTraining.Clear();
        this.m_newTrainingSet.Clear();
    }

    public bool IsNewTraining(string train) {
        return this.m_newTrainingSet.Contains(train);
    }

    /// <summary>
    /// Initial trainings count as unlocked without being stored. An unknown id throws from
    /// GetTrainById.
    /// </summary>
    public bool IsTrainingUnlock(string trainingId) {
        if (this.GetTrainById(trainingId).m_initial) {
            return true;
        }
        return this.m_unlockedTrainingSet.Contains(trainingId);
    }

    /// <summary>
    /// Requires a hired id, since the dictionary indexer throws otherwise. It refreshes the
    /// doctor's properties first, then reports finished only when popular, intellect and strength
    /// each reach their final values.
    /// </summary>
    public bool IsTrainingFinished(string doctorId) {
        DoctorVO doctor = this.m_doctorDic[doctorId];
        doctor.CheckDoctorProperty();
        if (doctor.m_popular < doctor.GetFinalPopular()) {
            return false;
        }
        if (doctor.m_intellect < doctor.GetFinalIntellect()) {
            return false;
        }
        if (doctor.m_strength < doctor.GetFinalStrength()) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false for a training that is already unlocked or is initial, so only real unlocks
    /// are saved, marked new and announced. An unknown id throws from the dictionary indexer.
    /// </summary>
    public bool UnlockTraining(string trainId) {
        if (this.m_unlockedTrainingSet.Contains(trainId)) {
            return false;
        }
        if (this.m_trainingDic[trainId].m_initial) {
            return false;
        }
        this.m_unlockedTraining.Add(trainId);
        this.m_unlockedTrainingSet.Add(trainId);
        this.m_newTraining.Add(trainId);
        this.m_newTrainingSet.Add(trainId);
        this.SendNotification("09-08", null, trainId);
        return true;
    }

    /// <summary>
    /// Removes the id from the dictionary and the first list entry with that id. Returning right
    /// after Remove also avoids continuing a foreach over a changed list. HIRED_DOCTORS then sees a
    /// count different from its cache and rebuilds.
    /// </summary>
    public void RemoveDoctor(string doctorId) {
        if (this.m_doctorDic.ContainsKey(doctorId)) {
            this.m_doctorDic.Remove(doctorId);
        }
        foreach (DoctorVO item in this.m_doctorList) {
            if (item.m_id == doctorId) {
                this.m_doctorList.Remove(item);
                return;
            }
        }
    }

    #endregion

    #region Private Function
    protected string getNewDoctorId() {
        // Guid text without hyphens is 32 hex digits, and the first 16 become the id.
        return Guid.NewGuid().ToString().Replace("-", "").Substring(0, 16);
    }

    /// <summary>
    /// Uses doctorId when one is given, otherwise a fresh id. When the id is already in m_doctorDic
    /// the doctor is not stored, but its m_id has already been set, and the id is returned either
    /// way.
    /// </summary>
    protected string addDoctor(DoctorVO doctorVO, string doctorId) {
        if (string.IsNullOrEmpty(doctorId)) {
            doctorVO.m_id = this.getNewDoctorId();
        } else {
            doctorVO.m_id = doctorId;
        }
        if (this.m_doctorDic.ContainsKey(doctorVO.m_id)) {
            return doctorVO.m_id;
        }
        this.m_doctorList.Add(doctorVO);
        this.m_doctorDic.Add(doctorVO.m_id, doctorVO);
        return doctorVO.m_id;
    }

    /// <summary>
    /// Cooldown by rarity, in profile-clock units: WHITE 600, BLUE 1800, YELLOW 3600, ORANGE 10800,
    /// and PURPLE or any other rarity 28800. An unknown doctor id also gets 28800.
    /// </summary>
    public float GetTrainingCooldown(string doctorId) {
        DoctorVO m_doctorVO = this.GetDoctorById(doctorId);
        if (m_doctorVO == null) {
            return 28800f;
        }

        float time = 0;
        switch (m_doctorVO.m_rare) {
            case Constant.DOCTOR_RARE.WHITE:
                time = 600;
                break;
            case Constant.DOCTOR_RARE.BLUE:
                time = 1800;
                break;
            case Constant.DOCTOR_RARE.YELLOW:
                time = 3600;
                break;
            case Constant.DOCTOR_RARE.ORANGE:
                time = 3600 * 3;
                break;
            case Constant.DOCTOR_RARE.PURPLE:
                time = 3600 * 8;
                break;
            default:
                time = 3600 * 8;
                break;
        }
        return time;
    }

    /// <summary>
    /// Remaining cooldown, computed as the cooldown minus the time since the last training. It goes
    /// negative once the cooldown has passed. Example: a BLUE doctor (1800) trained 600 ago has
    /// 1200 left. The id must be hired, as the doctor is dereferenced without a null check.
    /// </summary>
    public float GetRestTrainingCooldownTime(string doctorId) {
        DoctorVO doctor = this.GetDoctorById(doctorId);
        float passTime = (float)(this.m_profileVO.m_time - doctor.m_lastTrainingTime);
        return this.GetTrainingCooldown(doctorId) - passTime;
    }

    /// <summary>
    /// Rebuilds the available clothing and face lists when the remote config's UPDATE_TIME differs
    /// from the stored one, or when force is set. It needs the bought lists from LoadSaveData. A
    /// purchase made between config changes does not trigger a rebuild by itself, so pass force to
    /// pick it up.
    /// </summary>
    public void BuildStaticData(bool force = false) {
        RemoteConfigProxy mRemoteConfigProxy = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
        if (!force && this.m_staticDataUpdateTime == mRemoteConfigProxy.UPDATE_TIME) {
            return;
        }

		this.m_availableClothingGroups = new List<ClothingGroupVO>();
        foreach (ClothingGroupVO clothingGroup in this.m_clothingGroups) {
            // Net effect of the two tests: an item priced above 0 is kept when bought, when it has
            // no unlock switch, or when IsEnable reports its switch on. An item priced exactly 0
            // is kept only with no switch or an enabled switch, even if bought. A negative price
            // always passes. Example: price 50, bought, switch off is kept, while price 0 with its
            // switch off is dropped.
            if (clothingGroup.m_price <= 0 || m_boughtClothing.Contains(clothingGroup.m_id) || string.IsNullOrEmpty(clothingGroup.m_unlockSwitch) || mRemoteConfigProxy.IsEnable(clothingGroup.m_unlockSwitch)) {
                if (clothingGroup.m_price != 0 || string.IsNullOrEmpty(clothingGroup.m_unlockSwitch) || mRemoteConfigProxy.IsEnable(clothingGroup.m_unlockSwitch))
                    this.m_availableClothingGroups.Add(clothingGroup);
            }
        }

        this.m_availableFaceAvatars = new List<FaceAvatarVO>();
        foreach (FaceAvatarVO faceAvatar in this.m_faceAvatars) {
            // Faces use the same two-test filter as clothing above.
            if (faceAvatar.m_price <= 0 || m_boughtFace.Contains(faceAvatar.m_id) || string.IsNullOrEmpty(faceAvatar.m_unlockSwitch) ||mRemoteConfigProxy.IsEnable(faceAvatar.m_unlockSwitch)) {
                if (faceAvatar.m_price != 0 || string.IsNullOrEmpty(faceAvatar.m_unlockSwitch) ||mRemoteConfigProxy.IsEnable(faceAvatar.m_unlockSwitch))
                    this.m_availableFaceAvatars.Add(faceAvatar);
            }
        }
        // Recorded only after both lists are rebuilt, so repeat calls return early until the
        // config changes.
        this.m_staticDataUpdateTime = mRemoteConfigProxy.UPDATE_TIME;
    }
    #endregion
}
