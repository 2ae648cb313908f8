/*
 * Holds the pill-making state. SetPillData supplies static tables for pills, patients and
 * diseases. LoadSaveData parses the player's save record into dictionaries of pill counts,
 * formulas and current patients. Changing calls such as AddPillCount, SavePillFormula, UsePill and
 * RemovePatient update those dictionaries and then call save(), which rebuilds the record's string
 * lists from them. Patients are tracked in two maps keyed by patient ID, one for saved state and
 * one for the map item shown in the scene; CheckPillPatientGenerate and GeneratePillPatient put
 * patients on idle waiting areas and mark those areas in use. LoadSaveData and SetPillData must
 * run before the lookup and gameplay methods, which read these fields directly.
 */
using Newtonsoft.Json;
using PureMVC.Patterns;
using System.Collections.Generic;

/// <summary>
/// Registered under the proxy name "proxy_pill"; its SendNotification calls post the "05-11" and
/// "05-14" notifications.
/// </summary>
public class PillProxy : Proxy
{
    protected List<PillVO> m_pillList;                      //数据库内容 药水类型
    protected List<PillPatientVO> m_pillPatientList;        //数据库内容 玩家信息
    protected List<PillDiseaseVO> m_pillDiseaseList;        //数据库内容 病症类型
    protected PillStatuesVO m_pillStatues;                  //玩家的制药存档
    /// <summary>
    /// A pill counts as unlocked once it has an entry here, even with a count of 0.
    /// </summary>
    protected Dictionary<string, int> m_dicPillCount;       //<药水ID，药水数量> 记录玩家拥有的药水数量
    /// <summary>
    /// Each value holds four ingredient IDs joined by '|', as built by GetFormulaSaveString.
    /// </summary>
    protected Dictionary<string, string> m_dicFormula;      //<药水ID，药水配方> 记录玩家成功配置的药水配方
    protected Dictionary<string, PillPatientStatueVO> m_dicPillPatient; //当前的病人状态，保存在存档中
    /// <summary>
    /// Filled only through AddSpot; each area's _inUse flag tracks whether a patient stands on it.
    /// </summary>
    protected List<WaittingArea> m_patientSpot = new List<WaittingArea>();        //病人生成点集合
    /// <summary>
    /// Keyed like m_dicPillPatient; a patient that is in m_dicPillPatient but missing here has not
    /// yet been placed in the scene.
    /// </summary>
    protected Dictionary<string, StaticMapItem> m_dicPillPatientSMI = new Dictionary<string, StaticMapItem>();//制药厂病人的smi集合

    public PillProxy() : base("proxy_pill")
    {

    }
    //读取存档
    public void LoadSaveData(AllSaveData allSaveData)
    {
        m_pillStatues = allSaveData.m_pillStatuesVO;               //保存制药厂的存档，里面包含药水数量、配方、病人、下一次刷新病人的时间

        m_dicPillCount = new Dictionary<string, int>();            //读取药水拥有数量
        foreach (string str in m_pillStatues.m_PillCountList)      //药水数量的存档如下 pill1:10,pill2:15,pill3:0...
        {
            string[] subs = str.Split(':');                       
            // Add throws on a repeated pill ID and int.Parse throws on a non-numeric count, so the
            // saved list must hold unique, well-formed "id:count" entries.
            m_dicPillCount.Add(subs[0], int.Parse(subs[1]));
        }

        m_dicFormula = new Dictionary<string, string>();           //读取配方存档
        foreach(string str in m_pillStatues.m_FormulaList)
        {
            string[] subs = str.Split(':');
            m_dicFormula.Add(subs[0], subs[1]);
        }

        m_dicPillPatient = new Dictionary<string, PillPatientStatueVO>();//读取病患存档
        foreach (string str in m_pillStatues.m_PillPatients)
        {
            // Each entry is parsed as "id:severity"; positions are not stored, so x and y stay at
            // 0 until CheckPillPatientGenerate assigns a waiting area.
            PillPatientStatueVO ppsVO = new PillPatientStatueVO(str);
            // A negative saved severity is raised to 1, so the patient loads as still ill rather
            // than already cured.
            if (ppsVO.severity < 0)
            {
                ppsVO.severity = 1;
            }
            // When a patient ID repeats, the first entry is kept and later ones are dropped.
            if (!m_dicPillPatient.ContainsKey(ppsVO.patientID))
            {
                m_dicPillPatient.Add(ppsVO.patientID, ppsVO);       //只需要读取病患ID和病情轻重
            }
        }
    }
       //存档保存
    protected void save()
    {
        //存入m_pillStatues这个存档数据
        //药水数量
        List<string> strCountList = new List<string>();
        // Each list is rebuilt from scratch in dictionary order and replaces the record's previous
        // list.
        foreach (KeyValuePair<string, int> kv in m_dicPillCount)
        {
            string str = string.Format("{0}:{1}", kv.Key, kv.Value);
            strCountList.Add(str);
        }
        m_pillStatues.m_PillCountList = strCountList;
        //配方
        List<string> formulaList = new List<string>();
        foreach (KeyValuePair<string, string> kv in m_dicFormula)
        {
            string str = string.Format("{0}:{1}", kv.Key, kv.Value);
            formulaList.Add(str);
        }
        m_pillStatues.m_FormulaList = formulaList;
        //病人存档
        List<string> pillPatients = new List<string>();
        foreach (KeyValuePair<string, PillPatientStatueVO> kv in m_dicPillPatient)
        {
            // Only ID and severity are written, which matches what PillPatientStatueVO(string)
            // reads back.
            string str = getPillPatientString(kv.Value);
            pillPatients.Add(str);
        }
        m_pillStatues.m_PillPatients = pillPatients;
    }
        //预加载数据
    public void SetPillData(List<PillVO> _pill,List<PillPatientVO> _pillPatient,List<PillDiseaseVO> _pillDisease)
    {                                    //3个数据库,药水，病人，病症
        m_pillList = _pill;
        m_pillPatientList = _pillPatient;
        m_pillDiseaseList = _pillDisease;
    }
    //外部方法
    //获取药水数据库
    public List<PillVO> GetPillList()
    {
        return m_pillList;
    }
    //获取药水信息
    public PillVO GetPillVO(string pillID)
    {
        // Linear search by ID; returns null for an unknown pill.
        foreach(PillVO pVO in m_pillList)
        {
            if(pVO.m_id == pillID)
            {
                return pVO;
            }
        }
        return null;
    }
    //检查药水是否解锁
    public bool IsPillUnlocked(string pillID)
    {
        return m_dicPillCount.ContainsKey(pillID);
    }
    //获取某类药水拥有数量
    public int GetPillCount(string pillID)
    {
        // Unknown pills report 0 rather than throwing.
        if (!m_dicPillCount.ContainsKey(pillID))
        {
            return 0;
        }
        return m_dicPillCount[pillID];
    }
    //获取药水配方
    public string[] GetPillFormula(string pillID)
    {
        if (!m_dicFormula.ContainsKey(pillID))
        {
            return null;
        }
        // The stored string splits back into the ingredient IDs in their saved order.
        return m_dicFormula[pillID].Split('|');
    }

    public string GetFormulaSaveString(string[] formula)
    {
        // Arrays shorter than four give an empty string, and only the first four elements are
        // used, so any extra ones are dropped.
        if(formula == null || formula.Length < 4)
        {
            return "";
        }
        return string.Format("{0}|{1}|{2}|{3}", new object[] { formula[0], formula[1], formula[2], formula[3] });
    }
    //获取最后的研药时间
    public double GetResearchTime()
    {
        return m_pillStatues.m_lastPillTime;
    }
    //保存研药时间
    public void SetResearchTime(double time)
    {
        m_pillStatues.m_lastPillTime = time;
    }
    //检查某个配方是否已被记录
    public bool IsFormulaRecord(string[] formula)
    {
        string strFormula = GetFormulaSaveString(formula);
        foreach (KeyValuePair<string, string> kv in m_dicFormula)
        {
            // Matching is exact string equality, so the same ingredients in a different order
            // count as a different formula.
            if (kv.Value == strFormula)
            {
                return true;
            }
        }
        return false;
    }
    //对已知材料研发药水
    public PillVO GetFinalPill(List<CollectibleGiftVO> giftList)
    {
        List<string> idList = new List<string>();
        List<int> weightList = new List<int>();
        List<string> giftIdList = new List<string>();

        // The three lists stay parallel: index i refers to the i-th gift in each of them.
        for (int i = 0; i < giftList.Count; i++)
        {
            idList.Add(giftList[i].m_pillID);
            weightList.Add(giftList[i].m_pillWeight);
            giftIdList.Add(giftList[i].m_id);
        }

        string str = GetFormulaSaveString(giftIdList.ToArray());  //将配方组合成字符串，检查当前配方是否和历史配方一致，若一致则返回对应药水
        foreach(KeyValuePair<string,string> kv in m_dicFormula)
        {
            if(kv.Value == str)
            {
                return GetPillVO(kv.Key);
            }
        }
        idList.Add("pill1");    //材料对应的药水，之后再加上pill1及其权重
        weightList.Add(25);

        // Example: two gifts that yield pill3 with weight 40 and pill5 with weight 10 give idList
        // [pill3, pill5, pill1] and weights [40, 10, 25], and the drawn index picks from that
        // list. Any unrecorded formula therefore also has pill1 as a candidate.
        int randomIndex = GameUtils.GetRandomIndexByWeights(weightList);
        return GetPillVO(idList[randomIndex]);  //按照药水权重随机返回产出药水
    }
    //增加药水数量存档
    public void AddPillCount(PillVO pill, int count)
    {
        string id = pill.m_id;
        if (m_dicPillCount.ContainsKey(id))
        {
            // A change that would push the count below zero is ignored entirely, and save() is
            // skipped.
            if (m_dicPillCount[id] + count < 0)
            {
                return;
            }
            m_dicPillCount[id] += count;
        }
        else
        {
            // An unknown pill with a negative change is ignored; a zero or positive change creates
            // its entry, which also unlocks it.
            if (count < 0)
            {
                return;
            }
            else
            {
                m_dicPillCount.Add(id, count);
            }
            
        }
        save();
    }
    //存储药水配方
    public void SavePillFormula(string pillID, string[] formula)
    {
        if (string.IsNullOrEmpty(pillID) || formula == null)
        {
            return;
        }
        string strFormula = GetFormulaSaveString(formula);
        // An existing formula for the pill is overwritten, so each pill keeps only its latest
        // recipe.
        if (m_dicFormula.ContainsKey(pillID))
        {
            m_dicFormula[pillID] = strFormula;
        }
        else
        {
            m_dicFormula.Add(pillID, strFormula);
        }
        save();
    }
    //添加病患出生点，外部引用接口
    public void AddSpot(WaittingArea wa)
    {
        m_patientSpot.Add(wa);
    }
    //根据病人ID获取病人数据库信息，病人ID形如pillPatient1，外置引用接口
    public PillPatientVO GetPillPatientVOByPatientID(string patientID)
    {
        foreach (PillPatientVO ppVO in m_pillPatientList)
        {
            // Matches only on the first entry of m_patientID.
            if (ppVO.m_patientID[0] == patientID)
            {
                return ppVO;
            }
        }
        return null;
    }
    //获取病人病症数据库类型，外置引用接口
    public GameEnums GetPatientDiseaseType(PillPatientVO pillPatient)
    {
        PillDiseaseVO pdVO = GetPillDiseaseVO(pillPatient);
        if (pdVO == null)
        {
            return null;
        }
        return pdVO.m_type;
    }
    //根据病人的病症ID获取病症信息
    public PillDiseaseVO GetPillDiseaseVO(PillPatientVO pillPatient)
    {
        foreach (PillDiseaseVO pdVO in m_pillDiseaseList)
        {
            // Compares against the first entry of the patient's m_pillDiseaseID only.
            if (pdVO.m_id == pillPatient.m_pillDiseaseID[0])
            {
                return pdVO;
            }
        }
        return null;
    }
    //返回某个病人的随机哀叹，已知病人ID
    public string GetRandomPillPatientTalk(string patientID)
    {
        if (string.IsNullOrEmpty(patientID))
        {
            return "";
        }
        //通过病人ID获取病人数据库信息
        PillPatientVO ppVO = GetPillPatientVOByPatientID(patientID);
        if (ppVO == null)
        {
            return "";
        }
        //获取病人的病症信息
        PillDiseaseVO pdVO = GetPillDiseaseVO(ppVO);
        if (pdVO == null)
        {
            return "";
        }
        // The int overload of Range excludes its upper bound, so the index always falls inside
        // m_talks.
        int talkIndex = UnityEngine.Random.Range(0, pdVO.m_talks.Length);
        return (string)pdVO.m_talks[talkIndex];
    }
    //检查是否可以生成新病人，外置引用
    public bool CheckPillPatientGenerate(double curTime)
    {
        //病患存档数量多于已生成的smi数量
        if (m_dicPillPatient.Count > m_dicPillPatientSMI.Count)
        {
            // Each call handles only the first unplaced patient. That patient gets a random idle
            // area and a "05-11" notification, and the method returns false, so no new patient is
            // generated while saved ones still wait to be placed.
            foreach (string patientID in m_dicPillPatient.Keys)     //遍历病患字典和位置对象集合
            {
                if (!m_dicPillPatientSMI.ContainsKey(patientID))   //病患字典中有，smi集合中无，则给该病人分配随机位置
                {
                    int index = GameUtils.GetRandomIdleWaittingArea(m_patientSpot);
                    WaittingArea wa = m_patientSpot[index];
                    wa._inUse = true;
                    m_dicPillPatient[patientID].x = wa._x;
                    m_dicPillPatient[patientID].y = wa._y;
                    SendNotification("05-11", m_dicPillPatient[patientID]);//再次生成病人通知
                    return false;
                }
            }
        }

        // Once three patients are saved, reaching the refresh time does not allow another.
        if (m_dicPillPatient.Count >= 3)
        {
            return false;
        }

        return curTime >= m_pillStatues.m_nextPatientTime;//是否到达下一次刷新病患的时间
    }
    //生成新病患
    public PillPatientStatueVO GeneratePillPatient(double curTime)
    {
        PillPatientStatueVO ppsVO = new PillPatientStatueVO();
        List<int> weights = new List<int>();
        foreach (PillPatientVO ppVO in m_pillPatientList)
        {
            // A patient already present weighs 0, so the drawn index stays that of m_pillPatientList.
            weights.Add(m_dicPillPatientSMI.ContainsKey(ppVO.m_patientID[0]) ? 0 : ppVO.m_weight);
        }

        // The area is chosen and marked in use before any patient is picked.
        int spotIndex = GameUtils.GetRandomIdleWaittingArea(m_patientSpot);  //决定病人生成点的随机性
        WaittingArea wa = m_patientSpot[spotIndex];
        wa._inUse = true;
        ppsVO.x = wa._x;
        ppsVO.y = wa._y;

        // Up to ten weighted draws look for a patient ID that is not already saved; if all ten hit
        // existing patients, patientID stays null and the method returns null.
        for (int i = 0; i < 10; i++)
        {
            int index = GameUtils.GetRandomIndexByWeights(weights);
            PillPatientVO ppVO = m_pillPatientList[index];
            if (!m_dicPillPatient.ContainsKey(ppVO.m_patientID[0]))
            {
                ppsVO.patientID = ppVO.m_patientID[0];     //随机病患ID
                // The int Range excludes its max, so severity runs from m_minSeverity to
                // m_maxSeverity - 1.
                ppsVO.severity = UnityEngine.Random.Range(ppVO.m_minSeverity, ppVO.m_maxSeverity);//随机病患病情
                break;
            }
        }

        if (string.IsNullOrEmpty(ppsVO.patientID))
        {
            return null;
        }

        string str = getPillPatientString(ppsVO);

        // The new patient is added straight to the record's list here instead of going through
        // save().
        m_pillStatues.m_PillPatients.Add(str);          //新生成的数据，保存进m_pillStatues存档中，包含新病人id和病情值
        // Example: a curTime of 1000 gives a next refresh time between 4600 and 18999.
        m_pillStatues.m_nextPatientTime = curTime + UnityEngine.Random.Range(3600, 18000);  //下一次生成病人的时间

        if (m_dicPillPatient.ContainsKey(ppsVO.patientID)) return null;
        m_dicPillPatient.Add(ppsVO.patientID, ppsVO);   //病患被动态存放在m_dicPillPatient

        return ppsVO;                          //将新生成的病患，返回给引用者
    }
    //获取pillpatient存档，病患的ID，相对的病情严重系数,引用者
    public PillPatientStatueVO GetPillPatientStatue(string patientID)
    {
        if (!m_dicPillPatient.ContainsKey(patientID))
        {
            return null;
        }
        return m_dicPillPatient[patientID];
    }
    //记录病人的smi，引用者
    public void RegistPillPatientSMI(string patientID, StaticMapItem smi)
    {
        // The first map item registered for a patient is kept, and later ones are ignored.
        if (m_dicPillPatientSMI.ContainsKey(patientID))
        {
            return;
        }
        m_dicPillPatientSMI.Add(patientID, smi);
    }
    public StaticMapItem GetPillPatientSMI(string patientID)
    {
        return m_dicPillPatientSMI.ContainsKey(patientID) ? m_dicPillPatientSMI[patientID] : null;
    }
    //根据smi获取病患id，外部引用
    public string GetPatientIDBySMI(StaticMapItem smi)
    {
        // Reverse lookup by scanning the map; returns an empty string when the item is not
        // registered.
        foreach(KeyValuePair<string,StaticMapItem> kv in m_dicPillPatientSMI)
        {
            if(kv.Value == smi)
            {
                return kv.Key;
            }
        }
        return "";
    }
    //给病人喂药的动作
    public int UsePill(PillVO pill, string patientID)
    {
        // Nothing is consumed and 0 is returned if the pill is not owned or the patient is not
        // present.
        if (GetPillCount(pill.m_id) <= 0)
        {
            return 0;
        }
        if (!m_dicPillPatient.ContainsKey(patientID))
        {
            return 0;
        }
        AddPillCount(pill, -1);//使用药水时，药水数量-1

        int curSeverity = m_dicPillPatient[patientID].severity; 
        PillPatientVO ppVO = GetPillPatientVOByPatientID(patientID);
        GameEnums diseaseType = GetPatientDiseaseType(ppVO);       //获取病患的病症类型
        int reduce = 0;
        // The disease type value selects which of the pill's five effect fields applies, and any
        // other value leaves the reduction at 0. Example: severity 300, disease value 1 and
        // m_spring 120 leave severity 180 and return 120.
        switch (diseaseType.m_value)
        {
            case 0:
                reduce = pill.m_noDisease;
                break;
            case 1:
                reduce = pill.m_spring;
                break;
            case 2:
                reduce = pill.m_depression;
                break;
            case 3:
                reduce = pill.m_hypocritical;
                break;
            case 4:
                reduce = pill.m_subHealth;
                break;
        }

        m_dicPillPatient[patientID].severity -= reduce;           //病情值扣除药效，值小于等于0，即为病患康复
        // At zero or below the patient counts as cured and "05-14" is sent with the ID; the entry
        // itself stays until RemovePatient.
        if (m_dicPillPatient[patientID].severity <= 0)
        {
            SendNotification("05-14", patientID);
        }
        save();
        return reduce;
    }
    //获取病患康复进度
    public float GetSeverity(string patientID)
    {
        if (!m_dicPillPatient.ContainsKey(patientID))
        {
            return 1f;
        }
        int curSeverity = m_dicPillPatient[patientID].severity;        //通过病人ID，获取病人的病情严重程度
        PillPatientVO ppVO = GetPillPatientVOByPatientID(patientID);   //获取病患数据库信息
        // The divisor is the larger of the current severity and m_minSeverity. Example: with min
        // 400, a current severity of 100 gives 1 - 100/400 = 0.75, 500 gives 0, and 0 gives 1.
        float fullSeverity = curSeverity > ppVO.m_minSeverity ? curSeverity : ppVO.m_minSeverity;
        return 1f - (curSeverity / fullSeverity);                      //病情为0时返回1，即完全康复
    }
    //移除离开的病人存档
    public void RemovePatient(string patientID)
    {
        // The patient's cell is free again.
        PillPatientStatueVO left = GetPillPatientStatue(patientID);
        if (left != null) m_patientSpot.FindAll(wa => wa._x == left.x && wa._y == left.y).ForEach(wa => wa._inUse = false);
        // The patient leaves both maps, so CheckPillPatientGenerate will not place it again and a
        // slot under the cap of three opens up.
        m_dicPillPatient.Remove(patientID);
        m_dicPillPatientSMI.Remove(patientID);
        save();
    }
    //生成病患存档字符串，形式如pillPatient1:400
    protected string getPillPatientString(PillPatientStatueVO ppsVO)
    {
        return string.Format("{0}:{1}", ppsVO.patientID, ppsVO.severity);
    }

    //清除制药厂存档
    public void Clear()
    {
        // Empties the record's lists and the in-memory maps and resets both times to 0, so the
        // next-patient time check passes at once; save() is not called here.
        m_pillStatues.m_FormulaList.Clear();//清除药水配方
        m_pillStatues.m_lastPillTime = 0;
        m_pillStatues.m_nextPatientTime = 0;
        m_pillStatues.m_PillCountList.Clear();
        m_pillStatues.m_PillPatients.Clear();

        m_dicPillCount.Clear();
        m_dicFormula.Clear();
        m_dicPillPatient.Clear();
        m_dicPillPatientSMI.Clear();
    }

}
//病患存档
public class PillPatientStatueVO
{
    public string patientID;//病患id            pillPatient1
    public int severity;    //病情严重程度
    public int x;
    public int y;
    public PillPatientStatueVO() { }

    public PillPatientStatueVO(string pillPatientString)
    {
        // Expects "id:severity"; x and y keep their default of 0.
        string[] subs = pillPatientString.Split(':');
        patientID = subs[0];
        severity = int.Parse(subs[1]);                    //病患存档包括病患id和病情值={病患id，病情值}
    }
}
