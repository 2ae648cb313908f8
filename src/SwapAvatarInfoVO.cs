/*
 * Packs a doctor's stats, appearance, skills, a device id and an expiry time into an encrypted
 * share string, and unpacks such strings into a new doctor. ToText writes the "CA2" layout: fields
 * joined by carriage returns, numbers in base 62 through NumberConvert, and appearance names
 * shortened through static lookup tables. It then encrypts the result with EncryptTool.
 * CreateFromText tries three known layouts in turn, CA2, CA1 and an older '&'-separated one, and
 * returns the first result that is not null. The tables are static and refilled by Init, which
 * ToText and CreateFromText both call before using them.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System;

[System.Serializable]
public class SwapAvatarInfoVO
{
    /// <summary>
    /// Must be set before ToText, which reads every field from it; the decoders create a fresh
    /// DoctorVO.
    /// </summary>
    public DoctorVO m_doctor;
    public string   m_deviceId;
    public DateTime m_expireTime;


    /// <summary>
    /// Set by the first Init and never cleared. findValueInDict returns "" while it is false, so
    /// calling CreateFromText_CA1 or CreateFromText_CA2 directly before any Init yields empty
    /// pattern names.
    /// </summary>
    static bool m_hasInit = false;
    /// <summary>
    /// Each table maps a full pattern name to a short code, and each also maps "" to "X". The codes
    /// within one table are distinct, so findValueInDict's reverse lookup finds at most one name
    /// per code.
    /// </summary>
    static Dictionary<string, string> m_darkPatterns = new Dictionary<string, string>();
    static Dictionary<string, string> m_whitePatterns = new Dictionary<string, string>();
    static Dictionary<string, string> m_tailPatterns = new Dictionary<string, string>();
    static Dictionary<string, string> m_earPatterns = new Dictionary<string, string>();
    static Dictionary<string, string> m_facePatterns = new Dictionary<string, string>();

    /// <summary>
    /// Written as field 0 by ToText; CreateFromText_CA2 accepts only text whose first field equals
    /// it.
    /// </summary>
    private const string DOCTOR_INFO_VERSION_1 = "CA2";

    /// <summary>
    /// Clears and refills every table on each call, whatever m_hasInit says, so repeated calls
    /// leave the same contents.
    /// </summary>
    private static void Init()
    {
        if (!m_hasInit)
        {
            m_hasInit = true;
        }

        m_darkPatterns.Clear();
        for (int i = 0; i <= 100; i++)
        {
            // Two-digit padding: 5 gives "DeepColour_05" -> "5", while 100 gives "DeepColour_100"
            // -> "100".
            m_darkPatterns[string.Format("DeepColour_{0:00}", i)] = i.ToString();
        }
        // Letter codes keep these names apart from the numeric ones.
        m_darkPatterns["SP_DeepColor1"] = "A";
        m_darkPatterns["SP_DeepColor2"] = "B";
        m_darkPatterns[""] = "X";

        m_whitePatterns.Clear();
        for (int i = 0; i <= 100; i++)
        {
            // No padding here: 5 gives "lightcolour_5" -> "5". The extra "DeepColour_00" entry
            // gets code "A", unlike the dark table's "0" for the same name.
            m_whitePatterns[string.Format("lightcolour_{0}", i)] = i.ToString();
        }
        m_whitePatterns["DeepColour_00"] = "A";
        m_whitePatterns[""] = "X";

        m_tailPatterns.Clear();
        // The bare name "tail" takes code "0"; numbered names start at 1, so "tail_1" -> "1".
        m_tailPatterns["tail"] = "0";
        for (int i = 1; i <= 100; i++)
        {
            m_tailPatterns[string.Format("tail_{0}", i)] = i.ToString();
        }
        m_tailPatterns[""] = "X";

        m_earPatterns.Clear();
        for (int i = 1; i <= 100; i++)
        {
            // Padded and starting at 1: 7 gives "ear_07" -> "7", and there is no code "0".
            m_earPatterns[string.Format("ear_{0:00}", i)] = i.ToString();
        }
        m_earPatterns[""] = "X";

        m_facePatterns.Clear();
        // Keyed by the avatar names of face records, not by the doctor's m_face value, which
        // ToText looks up first. Codes run 0 to 9, then A to C.
        m_facePatterns["平凡"] = "0";
        m_facePatterns["衰"] = "1";
        m_facePatterns["碌碌无为_2"] = "2";
        m_facePatterns["全能"] = "3";
        m_facePatterns["小有名气"] = "4";
        m_facePatterns["臭名"] = "5";
        m_facePatterns["声名远播"] = "6";
        m_facePatterns["天才"] = "7";
        m_facePatterns["机灵"] = "8";
        m_facePatterns["笨"] = "9";
        m_facePatterns["碌碌无为"] = "A";
        m_facePatterns["嗜睡"] = "B";
        m_facePatterns["亢奋"] = "C";
        m_facePatterns[""] = "X";
    }

    /// <summary>
    /// Field order must stay in step with CreateFromText_CA2's indexes: 0 tag, 1–2 constellation
    /// and tendency, 3–14 four values each for popular, intellect and strength, 15 rare, 16 an
    /// empty slot read back as m_introduce, 17 face, 18–20 layer flags, 21–23 patterns, 24–28
    /// colors, 29 clothing group, 30 ear, 31 device id, 32–37 three skill pairs, 38 expiry, 39
    /// name. That makes 40 fields in all.
    /// </summary>
    public string ToText()
    {
        // DEV-17186 将玩家创建头像的时机移至分享时 (只有该时机获取到的头像编码(拼接在分享出去的字符串中)是正确的)
        // 为的是分享后若修改头像，被分享出去的信息不会变
        Init();
        // Run before any field is read, so whatever these checks adjust is what gets encoded.
        m_doctor.CheckDoctorProperty();
        m_doctor.CheckDoctorClothing();

        DoctorProxy doctorProxy = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
        StringBuilder info = new StringBuilder();
        info.Append(DOCTOR_INFO_VERSION_1);
        info.Append((char)13);
        // The decoders rebuild the full names by prefixing "Constellation" and "Tendency" to these
        // two fields.
        info.Append(NumberConvert.FindInt(m_doctor.m_constellation));
        info.Append((char)13);
        info.Append(NumberConvert.FindInt(m_doctor.m_tendency));
        info.Append((char)13);
        // Base-62 text that decoders read with Convert62toNumber and narrow with decimal.ToInt32;
        // a value that doesn't fit an int makes the decode fail.
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_popular, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_popularMaturity, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_popularSlationary, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_popularAdd, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_intellect, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_intellectMaturity, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_intellectSlationary, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_intellectAdd, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_strength, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_strengthMaturity, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_strengthSlationary, 0));
        info.Append((char)13);
        info.Append(NumberConvert.ConvertTo62(m_doctor.m_strengthAdd, 0));
        info.Append((char)13);
        info.Append(m_doctor.m_rare);
        info.Append((char)13);
        info.Append("");
        info.Append((char)13);
        // The face is resolved through the doctor proxy in three steps. It finds the record for
        // the m_face string, takes its numeric id, then fetches the record named "FaceAvatar" plus
        // that id, whose m_avatar is shortened via m_facePatterns. The decoder turns the code back
        // into that avatar name and stores it as m_face.
        int faceID = NumberConvert.FindInt(doctorProxy.GetFaceByString(m_doctor.m_face).m_id);
        FaceAvatarVO faceVO = doctorProxy.GetFaceByID("FaceAvatar" + faceID);
        info.Append(GetPatternShotName(m_facePatterns, faceVO.m_avatar));
        info.Append((char)13);
        // Flags are "1" or "0"; decoders treat anything but "1" as false.
        info.Append(m_doctor.m_showLightLayer ? "1" : "0");
        info.Append((char)13);
        info.Append(m_doctor.m_showDarkLayer ? "1" : "0");
        info.Append((char)13);
        info.Append(m_doctor.m_showWhiteLayer ? "1" : "0");
        info.Append((char)13);
        // An empty or unknown pattern name is written as "X", which the decoders turn back into ""
        // and may then replace with defaults.
        info.Append(GetPatternShotName(m_darkPatterns, m_doctor.m_darkPattern));
        info.Append((char)13);
        info.Append(GetPatternShotName(m_whitePatterns, m_doctor.m_whitePattern));
        info.Append((char)13);
        info.Append(GetPatternShotName(m_tailPatterns, m_doctor.m_tailPattern));
        info.Append((char)13);
        // Colors are written as stored; an empty one decodes as "FFFFFF".
        info.Append(m_doctor.m_lightColor);
        info.Append((char)13);
        info.Append(m_doctor.m_darkColor);
        info.Append((char)13);
        info.Append(m_doctor.m_whiteColor);
        info.Append((char)13);
        info.Append(m_doctor.m_tailBgColor);
        info.Append((char)13);
        info.Append(m_doctor.m_tailColor);
        info.Append((char)13);
        // Only the group number is stored, not the five avatar parts. Decoding copies body, arm,
        // foot and both ornaments from that group, or from ClothingGroup1 when the group is
        // unknown, so ornaments are not kept independently.
        int clothingGroup = NumberConvert.FindInt(doctorProxy.GetClothingGroupByAvatar(
            m_doctor.m_avatarBody, 
            m_doctor.m_avatarArm, 
            m_doctor.m_avatarFoot));
        info.Append(clothingGroup);
        info.Append((char)13);

        info.Append(GetPatternShotName(m_earPatterns, m_doctor.m_ear));
        info.Append((char)13);
        info.Append(m_deviceId);
        info.Append((char)13);
        // Always three name/experience pairs, so the later indexes stay fixed. Unused slots hold
        // "null" and "0", and the decoders stop at the first "null". Each listed skill must have
        // an m_sickExp entry, or the dictionary lookup throws.
        for (int i = 0; i < 3; i++)
        {
            if (i < m_doctor.m_skilledSick.Count)
            {
                info.Append(NumberConvert.FindInt(m_doctor.m_skilledSick[i]));
                info.Append((char)13);
                info.Append(NumberConvert.ConvertTo62(m_doctor.m_sickExp[m_doctor.m_skilledSick[i]], 0));
                info.Append((char)13);
            }
            else
            {
                info.Append("null");
                info.Append((char)13);
                info.Append("0");
                info.Append((char)13);
            }
        }
        // Expiry is a base-62 tick count; the decoders rebuild it as a UTC DateTime whatever Kind
        // it had here.
        info.Append(NumberConvert.ConvertTo62(m_expireTime.Ticks, 0));
        info.Append((char)13);
        // Name comes last, first and last joined by a tab; decoders split at the first tab.
        info.Append(m_doctor.m_firstName + '\t' + m_doctor.m_lastName);

        // Returns the encrypted text, not the joined fields; CreateFromText reverses it with
        // EncryptTool.Decryptor.
        string md5 = EncryptTool.Encryptor(info.ToString());
        return md5;
    }

    /// <summary>
    /// Null, empty or unknown keys become "X": with m_tailPatterns, "tail_3" -&gt; "3" but
    /// "tail_999" -&gt; "X".
    /// </summary>
    private string GetPatternShotName(Dictionary<string, string> patterns, string patternKey)
    {
        if (string.IsNullOrEmpty(patternKey))
            return "X";

        string patternShotKey = "";
        if (patterns.TryGetValue(patternKey, out patternShotKey))
            return patternShotKey;

        return "X";
    }

    /// <summary>
    /// Init runs first so the tables are filled and m_hasInit is true for findValueInDict. Each
    /// decoder catches its own exceptions and returns null, which moves on to the next layout. Null
    /// comes back only when all three fail.
    /// </summary>
    public static SwapAvatarInfoVO CreateFromText(string text)
    {
        Init();

        SwapAvatarInfoVO result = CreateFromText_CA2(text);

        if (result == null) {
            result = CreateFromText_CA1(text);
        }
        if (result == null) {
            result = CreateFromText_old(text);
        }
        return result;
    }

    /// <summary>
    /// Oldest layout: fields split on '&amp;' with full names stored, and at least 40 parts
    /// required. Values are parsed directly with int.Parse, bool.Parse and DateTime.Parse, and the
    /// avatar parts are kept one by one. The "Add" stats aren't read, and unlike the newer decoders
    /// no Check calls run at the end.
    /// </summary>
    public static SwapAvatarInfoVO CreateFromText_old(string text) // 之前的版本默认不带\r
    {
        SwapAvatarInfoVO result = null;
        try
        {
            string[] infos = EncryptTool.Decryptor(text).Split('&');
            if (infos.Length < 40) 
            {
                return null;
            }
            result = new SwapAvatarInfoVO();
            result.m_doctor = new DoctorVO();
            result.m_doctor.m_id = "";
            result.m_doctor.m_uniqueID = "";
            result.m_doctor.m_constellation = infos[0];
            result.m_doctor.m_tendency = infos[1];
            result.m_doctor.m_popular = int.Parse(infos[2]);
            result.m_doctor.m_popularMaturity = int.Parse(infos[3]);
            result.m_doctor.m_popularSlationary = int.Parse(infos[4]);
            result.m_doctor.m_intellect = int.Parse(infos[5]);
            result.m_doctor.m_intellectMaturity = int.Parse(infos[6]);
            result.m_doctor.m_intellectSlationary = int.Parse(infos[7]);
            result.m_doctor.m_strength = int.Parse(infos[8]);
            result.m_doctor.m_strengthMaturity = int.Parse(infos[9]);
            result.m_doctor.m_strengthSlationary = int.Parse(infos[10]);
            result.m_doctor.m_rare = int.Parse(infos[11]);
            result.m_doctor.m_introduce = infos[12];
            result.m_doctor.m_hirePrice = 0;
            result.m_doctor.m_face = infos[13];
            result.m_doctor.m_showLightLayer = bool.Parse(infos[14]);
            result.m_doctor.m_showDarkLayer = bool.Parse(infos[15]);
            result.m_doctor.m_showWhiteLayer = bool.Parse(infos[16]);
            result.m_doctor.m_darkPattern = infos[17];
            result.m_doctor.m_whitePattern = infos[18];
            result.m_doctor.m_tailPattern = infos[19];
            result.m_doctor.m_lightColor = infos[20];
            result.m_doctor.m_darkColor = infos[21];
            result.m_doctor.m_whiteColor = infos[22];
            result.m_doctor.m_tailBgColor = infos[23];
            result.m_doctor.m_tailColor = infos[24];
            result.m_doctor.m_avatarBody = infos[25];
            result.m_doctor.m_avatarArm = infos[26];
            result.m_doctor.m_avatarFoot = infos[27];
            result.m_doctor.m_avatarHeadOrnaments = infos[28];
            result.m_doctor.m_avatarBodyOrnaments = infos[29];
            result.m_doctor.m_ear = infos[30];
            result.m_deviceId = infos[31];
            result.m_doctor.m_sickExp = new SerializableDictionary<string, int>();
            result.m_doctor.m_skilledSick = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                // Pairs sit at 32–37 and reading stops at the first "null". A repeated skill name
                // makes Add throw, which is caught and discards the whole result.
                string sick = infos[32 + i * 2];
                if (sick == "null")
                    break;
                int exp = int.Parse(infos[32 + i * 2 + 1]);
                result.m_doctor.m_sickExp.Add(sick, exp);
                result.m_doctor.m_skilledSick.Add(sick);
            }
            result.m_expireTime = DateTime.Parse(infos[38]);
            int index = infos[39].IndexOf('\t');
            // Without a tab the first character becomes the last name and the rest the first name:
            // "ABC" gives last "A", first "BC". An empty field throws in Substring(1) and the
            // decode returns null.
            result.m_doctor.m_firstName = index == -1 ? infos[39].Substring(1) : infos[39].Substring(0, index);
            result.m_doctor.m_lastName = index == -1 ? infos[39].Substring(0, 1) : infos[39].Substring(index + 1);

            // Decoded doctors start fresh: empty ids, zero hire price and training time, and
            // marked new.
            result.m_doctor.m_lastTrainingTime = 0;
            result.m_doctor.m_newDoctor = true;
        }
        catch (Exception)
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Same carriage-return layout as CA2 without the three "Add" stats, so from rare onward every
    /// index is three lower: rare 12, name 36, 37 fields needed.
    /// </summary>
    public static SwapAvatarInfoVO CreateFromText_CA1(string text)
    {
        SwapAvatarInfoVO result = null;
        try
        {
            // Splits on "\r", matching the char 13 that ToText puts between fields; the tag must
            // read "CA1".
            string[] infos = FastSplit.StringSplit(EncryptTool.Decryptor(text), "\r");
            if (infos[0] != "CA1")
                return null;
            if (infos.Length < 37)
            {
                return null;
            }
            result = new SwapAvatarInfoVO();
            result.m_doctor = new DoctorVO();
            result.m_doctor.m_id = "";
            result.m_doctor.m_uniqueID = "";
            // Short numbers get their prefixes back: field "3" gives "Constellation3".
            result.m_doctor.m_constellation = "Constellation" + infos[1];
            result.m_doctor.m_tendency = "Tendency" + infos[2];
            result.m_doctor.m_popular = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[3]));
            result.m_doctor.m_popularMaturity = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[4]));
            result.m_doctor.m_popularSlationary = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[5]));
            result.m_doctor.m_intellect = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[6]));
            result.m_doctor.m_intellectMaturity = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[7]));
            result.m_doctor.m_intellectSlationary = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[8]));
            result.m_doctor.m_strength = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[9]));
            result.m_doctor.m_strengthMaturity = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[10]));
            result.m_doctor.m_strengthSlationary = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[11]));
            result.m_doctor.m_rare = int.Parse(infos[12]);
            result.m_doctor.m_introduce = infos[13];
            result.m_doctor.m_hirePrice = 0;
            // Codes map back to full names through findValueInDict; "X" and unknown codes give "".
            result.m_doctor.m_face = findValueInDict(m_facePatterns, infos[14]);
            result.m_doctor.m_showLightLayer = infos[15] == "1";
            result.m_doctor.m_showDarkLayer = infos[16] == "1";
            result.m_doctor.m_showWhiteLayer = infos[17] == "1";
            result.m_doctor.m_darkPattern = findValueInDict(m_darkPatterns, infos[18]);
            result.m_doctor.m_whitePattern = findValueInDict(m_whitePatterns, infos[19]);
            result.m_doctor.m_tailPattern = findValueInDict(m_tailPatterns, infos[20]);
            // Fallbacks for missing appearance: a shown dark or white layer without a pattern gets
            // "DeepColour_00", and an empty tail pattern always gets "tail_2". Empty colors below
            // become "FFFFFF".
            if (result.m_doctor.m_showDarkLayer && string.IsNullOrEmpty(result.m_doctor.m_darkPattern))
            {
                result.m_doctor.m_darkPattern = "DeepColour_00";
            }
            if (result.m_doctor.m_showWhiteLayer && string.IsNullOrEmpty(result.m_doctor.m_whitePattern))
            {
                result.m_doctor.m_whitePattern = "DeepColour_00";
            }
            if (string.IsNullOrEmpty(result.m_doctor.m_tailPattern))
            {
                result.m_doctor.m_tailPattern = "tail_2";
            }
            result.m_doctor.m_lightColor = string.IsNullOrEmpty(infos[21]) ? "FFFFFF" : infos[21];
            result.m_doctor.m_darkColor = string.IsNullOrEmpty(infos[22]) ? "FFFFFF" : infos[22];
            result.m_doctor.m_whiteColor = string.IsNullOrEmpty(infos[23]) ? "FFFFFF" : infos[23];
            result.m_doctor.m_tailBgColor = string.IsNullOrEmpty(infos[24]) ? "FFFFFF" : infos[24];
            result.m_doctor.m_tailColor = string.IsNullOrEmpty(infos[25]) ? "FFFFFF" : infos[25];
            DoctorProxy doctorProxy = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
            // The doctor proxy must be available. If neither the named group nor ClothingGroup1
            // exists, the null dereference is caught and the decode returns null.
            ClothingGroupVO clothingGroup = doctorProxy.GetClothingGroupByID("ClothingGroup" + infos[26]);
            if (clothingGroup == null) // 该ID的着装组不存在，使用默认着装组
                clothingGroup = doctorProxy.GetClothingGroupByID("ClothingGroup1");
            result.m_doctor.m_avatarBody = clothingGroup.m_avatarBody;
            result.m_doctor.m_avatarArm = clothingGroup.m_avatarArm;
            result.m_doctor.m_avatarFoot = clothingGroup.m_avatarFoot;
            result.m_doctor.m_avatarHeadOrnaments = clothingGroup.m_avatarHeadOrnaments;
            result.m_doctor.m_avatarBodyOrnaments = clothingGroup.m_avatarBodyOrnaments;
            result.m_doctor.m_ear = findValueInDict(m_earPatterns, infos[27]);
            result.m_deviceId = infos[28];
            result.m_doctor.m_sickExp = new SerializableDictionary<string, int>();
            result.m_doctor.m_skilledSick = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                string sick = infos[29 + i * 2];
                if (sick == "null")
                    break;
                // Skill names regain their "Sick" prefix; the (int) cast from decimal throws on
                // overflow, ending in null.
                sick = "Sick" + sick;
                int exp = (int)NumberConvert.Convert62toNumber(infos[29 + i * 2 + 1]);
                result.m_doctor.m_sickExp.Add(sick, exp);
                result.m_doctor.m_skilledSick.Add(sick);
            }
            // Tick count restored as UTC; a count outside DateTime's range throws and yields null.
            result.m_expireTime = new DateTime((long)NumberConvert.Convert62toNumber(infos[35]), DateTimeKind.Utc);
            int index = infos[36].IndexOf('\t');
            result.m_doctor.m_firstName = index == -1 ? infos[36].Substring(1) : infos[36].Substring(0, index);
            result.m_doctor.m_lastName = index == -1 ? infos[36].Substring(0, 1) : infos[36].Substring(index + 1);

            result.m_doctor.m_lastTrainingTime = 0;
            result.m_doctor.m_newDoctor = true;
            // The checks run only once every field, skills and name included, has been filled.
            result.m_doctor.CheckDoctorProperty();
            result.m_doctor.CheckDoctorClothing();
        }
        catch (Exception)
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Inverse of ToText and the first layout CreateFromText tries. It differs from CA1 only by the
    /// "Add" stats at 6, 10 and 14, which shift later fields by three. Indexes up to 39 are read,
    /// and any out of range throws and is caught.
    /// </summary>
    public static SwapAvatarInfoVO CreateFromText_CA2(string text)
    {
        SwapAvatarInfoVO result = null;
        try
        {
            string[] infos = FastSplit.StringSplit(EncryptTool.Decryptor(text), "\r");
            // A different tag returns null at once, so CreateFromText falls back to CA1.
            if (infos[0] != DOCTOR_INFO_VERSION_1)
                return null;
            if (infos.Length < 37)
            {
                return null;
            }
            result = new SwapAvatarInfoVO();
            result.m_doctor = new DoctorVO();
            result.m_doctor.m_id = "";
            result.m_doctor.m_uniqueID = "";
            result.m_doctor.m_constellation = "Constellation" + infos[1];
            result.m_doctor.m_tendency = "Tendency" + infos[2];
            result.m_doctor.m_popular = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[3]));
            result.m_doctor.m_popularMaturity = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[4]));
            result.m_doctor.m_popularSlationary = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[5]));
            // The "Add" values exist only in this layout; the other decoders leave them at
            // whatever a new DoctorVO holds.
            result.m_doctor.m_popularAdd = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[6]));
            result.m_doctor.m_intellect = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[7]));
            result.m_doctor.m_intellectMaturity = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[8]));
            result.m_doctor.m_intellectSlationary = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[9]));
            result.m_doctor.m_intellectAdd = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[10]));
            result.m_doctor.m_strength = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[11]));
            result.m_doctor.m_strengthMaturity = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[12]));
            result.m_doctor.m_strengthSlationary = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[13]));
            result.m_doctor.m_strengthAdd = decimal.ToInt32(NumberConvert.Convert62toNumber(infos[14]));
            result.m_doctor.m_rare = int.Parse(infos[15]);
            // Field 16 is the placeholder ToText writes as empty.
            result.m_doctor.m_introduce = infos[16];
            result.m_doctor.m_hirePrice = 0;
            // Reverse of the face step in ToText: the code becomes the face avatar name, or "" for
            // "X".
            result.m_doctor.m_face = findValueInDict(m_facePatterns, infos[17]);
            result.m_doctor.m_showLightLayer = infos[18] == "1";
            result.m_doctor.m_showDarkLayer = infos[19] == "1";
            result.m_doctor.m_showWhiteLayer = infos[20] == "1";
            result.m_doctor.m_darkPattern = findValueInDict(m_darkPatterns, infos[21]);
            result.m_doctor.m_whitePattern = findValueInDict(m_whitePatterns, infos[22]);
            result.m_doctor.m_tailPattern = findValueInDict(m_tailPatterns, infos[23]);
            if (result.m_doctor.m_showDarkLayer && string.IsNullOrEmpty(result.m_doctor.m_darkPattern))
            {
                result.m_doctor.m_darkPattern = "DeepColour_00";
            }
            if (result.m_doctor.m_showWhiteLayer && string.IsNullOrEmpty(result.m_doctor.m_whitePattern))
            {
                result.m_doctor.m_whitePattern = "DeepColour_00";
            }
            if (string.IsNullOrEmpty(result.m_doctor.m_tailPattern))
            {
                result.m_doctor.m_tailPattern = "tail_2";
            }
            result.m_doctor.m_lightColor = string.IsNullOrEmpty(infos[24]) ? "FFFFFF" : infos[24];
            result.m_doctor.m_darkColor = string.IsNullOrEmpty(infos[25]) ? "FFFFFF" : infos[25];
            result.m_doctor.m_whiteColor = string.IsNullOrEmpty(infos[26]) ? "FFFFFF" : infos[26];
            result.m_doctor.m_tailBgColor = string.IsNullOrEmpty(infos[27]) ? "FFFFFF" : infos[27];
            result.m_doctor.m_tailColor = string.IsNullOrEmpty(infos[28]) ? "FFFFFF" : infos[28];
            DoctorProxy doctorProxy = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
            // Field 29 is the clothing group number that ToText derived from body, arm and foot.
            ClothingGroupVO clothingGroup = doctorProxy.GetClothingGroupByID("ClothingGroup" + infos[29]);
            if (clothingGroup == null) // 该ID的着装组不存在，使用默认着装组
                clothingGroup = doctorProxy.GetClothingGroupByID("ClothingGroup1");
            result.m_doctor.m_avatarBody = clothingGroup.m_avatarBody;
            result.m_doctor.m_avatarArm = clothingGroup.m_avatarArm;
            result.m_doctor.m_avatarFoot = clothingGroup.m_avatarFoot;
            result.m_doctor.m_avatarHeadOrnaments = clothingGroup.m_avatarHeadOrnaments;
            result.m_doctor.m_avatarBodyOrnaments = clothingGroup.m_avatarBodyOrnaments;
            result.m_doctor.m_ear = findValueInDict(m_earPatterns, infos[30]);
            result.m_deviceId = infos[31];
            result.m_doctor.m_sickExp = new SerializableDictionary<string, int>();
            result.m_doctor.m_skilledSick = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                // Same "null"-terminated skill pairs that ToText writes at 32–37.
                string sick = infos[32 + i * 2];
                if (sick == "null")
                    break;
                sick = "Sick" + sick;
                int exp = (int)NumberConvert.Convert62toNumber(infos[32 + i * 2 + 1]);
                result.m_doctor.m_sickExp.Add(sick, exp);
                result.m_doctor.m_skilledSick.Add(sick);
            }
            // Field 38 holds the base-62 tick count from ToText.
            result.m_expireTime = new DateTime((long)NumberConvert.Convert62toNumber(infos[38]), DateTimeKind.Utc);
            int index = infos[39].IndexOf('\t');
            result.m_doctor.m_firstName = index == -1 ? infos[39].Substring(1) : infos[39].Substring(0, index);
            result.m_doctor.m_lastName = index == -1 ? infos[39].Substring(0, 1) : infos[39].Substring(index + 1);
            
            result.m_doctor.m_lastTrainingTime = 0;
            result.m_doctor.m_newDoctor = true;
            result.m_doctor.CheckDoctorProperty();
            result.m_doctor.CheckDoctorClothing();
        }
        catch (Exception)
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Reverse lookup returning the first key whose code equals value, or "" if none matches or
    /// Init hasn't run. With m_tailPatterns, "0" gives "tail" and "5" gives "tail_5". "X" always
    /// ends as "", since the only key coded "X" is "" itself.
    /// </summary>
    private static string findValueInDict(Dictionary<string, string> dict, string value)
    {
        if (!m_hasInit)
            return "";
        foreach (string key in dict.Keys)
        {
            if (dict[key] == value)
                return key;
            if (value == "X")
                return "";
        }
        return "";
    }
}
