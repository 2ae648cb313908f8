/*
 * Static helpers gathered on one MonoBehaviour-derived class. They turn one region of a tile map
 * into z-ordered virtual tiles, walls and map items, and generate randomized doctor records from
 * proxy data. They also turn rewards, money types and durations into localized text, convert
 * pixels into a high-contrast grayscale copy, and compare dotted version strings. Map building
 * runs from BuildRegion through gridToCoordinate for isometric positions, GetTileZ, GetItemZOrder
 * and AddStaticItem for draw depth, and createStaticItem for created objects. Doctor creation runs
 * from CreateRandomDoctor through GetRandomIndexByWeights and createDoctorSickSkill, reading
 * shared state from GameFacade proxies and UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Every member is static. Deriving from MonoBehaviour lets createStaticItem, createMapWall and
/// createMapTile call Unity's Instantiate without qualifying it.
/// </summary>
public class GameUtils : MonoBehaviour
{
    /// <summary>
    /// Returns true for null, empty or whitespace-only strings. Trim removes leading and trailing
    /// white space, so "  " counts as blank while " a " does not.
    /// </summary>
    public static bool IsBlankString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return true;
        }
        return string.IsNullOrEmpty(str.Trim());
    }

    public static void CleanIosNotification()
    {
    }

    /// <summary>
    /// Only traditional Chinese, simplified Chinese and Japanese get their own codes. Every other
    /// system language, including Unity's plain SystemLanguage.Chinese, falls back to "English".
    /// </summary>
    public static string GetSystemLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return "ROC";
        }
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            return "PRC";
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return "JP";
        }
        return "English";
    }

    /// <summary>
    /// Builds a new opaque grayscale copy in two passes. The first pass converts each pixel and
    /// records the darkest and brightest gray. The second stretches contrast over that range, then
    /// darkens every value at or below 166 by 30 percent. Returns null for null or empty input, and
    /// the input array is not written to.
    /// </summary>
    public static Color32[] Convert2QrTexture(Color32[] pixels)
    {
        if (pixels == null || pixels.Length == 0)
        {
            return null;
        }

        // The first pass stores the gray value in the red channel only. Green, blue and alpha stay
        // zero until the second pass writes all four channels.
        Color32[] grayPixels = new Color32[pixels.Length];
        byte min = 255;
        byte max = 0;
        for (int i = 0; i < pixels.Length; ++i)
        {
            byte gray = convert2Grayscale(pixels[i].r, pixels[i].g, pixels[i].b);
            min = Math.Min(min, gray);
            max = Math.Max(max, gray);
            grayPixels[i].r = gray;
        }

        // Example: grays ranging from 40 to 200 give delta 160. A pixel of gray 120 becomes 255 *
        // 80 / 160 = 127.5, truncated to 127, then 127 * 0.7 = 88.9, truncated to 88.
        float delta = max - min;
        // When the image spans fewer than 50 gray levels, delta becomes 255 and strengthenContrast
        // only shifts values down by min without stretching them. For example, min 100 and max 130
        // map gray 130 to 30.
        if (delta < 50)
        {
            delta = 255;
        }

        for (int i = 0; i < grayPixels.Length; ++i)
        {
            byte gray = grayPixels[i].r;
            gray = strengthenContrast(gray, delta, min);
            gray = enhanceDeepColor(gray, 166, 0.7f);
            grayPixels[i].r = gray;
            grayPixels[i].g = gray;
            grayPixels[i].b = gray;
            grayPixels[i].a = 255;
        }
        return grayPixels;
    }

    /// <summary>
    /// Weighted sum with integer weights 30, 59 and 11 that total 100, so the result stays within 0
    /// to 255. For example, r=200, g=100, b=50 gives (6000 + 5900 + 550) / 100 = 124 after integer
    /// truncation.
    /// </summary>
    protected static byte convert2Grayscale(byte r, byte g, byte b)
    {
        return (byte)((r * 30 + g * 59 + b * 11) / 100);
    }

    /// <summary>
    /// Maps minGray to 0 and minGray + originalRange to 255 linearly, and the byte cast drops the
    /// fraction. In Convert2QrTexture, gray is never below minGray because minGray is the image
    /// minimum, so the difference is never negative.
    /// </summary>
    protected static byte strengthenContrast(float gray, float originalRange, byte minGray)
    {
        return (byte)(255 * (gray - minGray) / originalRange);
    }

    /// <summary>
    /// Values above clip pass through unchanged, and values at or below it are multiplied by setup
    /// and truncated. With clip 166 and setup 0.7, 166 becomes 116 while 167 stays 167, widening
    /// the gap between dark and light pixels.
    /// </summary>
    protected static byte enhanceDeepColor(byte color, byte clip = 127, float setup = 0.8f)
    {
        if (color > clip)
        {
            return color;
        }
        return (byte)(color * setup);
    }

    /// <summary>
    /// Parses the text with SwapStoryNodeVO.CreateFromText. The code is accepted only when parsing
    /// yields an object whose m_storyNodeId begins with "StoryItem".
    /// </summary>
    public static bool IsStoryNodeCode(string code)
    {
        SwapStoryNodeVO _StoryNodeCode = SwapStoryNodeVO.CreateFromText(code);
        if (_StoryNodeCode != null && _StoryNodeCode.m_storyNodeId.StartsWith("StoryItem"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// There are three modes. autoRotation enables all four orientations; otherwise forcePortrait
    /// allows upright portrait only; otherwise only the orientation the device currently reports is
    /// allowed. forcePortrait is ignored when autoRotation is true.
    /// </summary>
    public static void RefreshScreenRotation(bool autoRotation, bool forcePortrait = false)
    {
        if (autoRotation)
        {
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
        }
        else if (forcePortrait)
        {
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
        }
        else
        {
            // When the device reports an orientation outside these four, such as face up, face
            // down or unknown, all four flags become false.
            Screen.autorotateToPortrait = Input.deviceOrientation == DeviceOrientation.Portrait;
            Screen.autorotateToPortraitUpsideDown = Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown;
            Screen.autorotateToLandscapeLeft = Input.deviceOrientation == DeviceOrientation.LandscapeLeft;
            Screen.autorotateToLandscapeRight = Input.deviceOrientation == DeviceOrientation.LandscapeRight;
        }
    }

    /// <summary>
    /// Returns 1 for landscape left, 2 for landscape right and 0 for either portrait. Any other
    /// Screen.orientation value, such as AutoRotation, falls through to GetDeviceOrientation, which
    /// returns defaultOrientation unchanged. The initial 1 is overwritten on every path.
    /// </summary>
    public static int GetScreenOrientation(int defaultOrientation)
    {
        int rotation = 1;
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            rotation = 1;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            rotation = 2;
        }
        else if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            rotation = 0;
        }
        else
        {
            rotation = GetDeviceOrientation(defaultOrientation);
        }
        return rotation;
    }
    
    /// <summary>
    /// Returns the caller's fallback as is, with no device query.
    /// </summary>
    public static int GetDeviceOrientation(int defaultOrientation)
    {
        return defaultOrientation;
    }

    /// <summary>
    /// A code counts as a doctor code whenever SwapAvatarInfoVO.CreateFromText parses it into a
    /// non-null object.
    /// </summary>
    public static bool IsDoctorCode(string code)
    {
        if (SwapAvatarInfoVO.CreateFromText(code) != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断当前版本是否比该版本旧
    /// </summary>
    public static bool IsVersionSmaller(string curVersion, string minVersion)
    {
        // Returns true only when curVersion is strictly older than minVersion, and null or empty
        // inputs count as "1.0.0". At most three dot-separated components are compared, and only
        // two when the current major version is above 1; missing components count as 0. So "1.2.3"
        // vs "1.2.4" is true, "2.0.5" vs "2.0.9" is false because the loop stops before the third
        // part, and "1.3" vs "1.2.9" is false. Non-numeric components make int.Parse throw.
        Debug.Log("compare " + curVersion + " " + minVersion);

        if (string.IsNullOrEmpty(curVersion))
        {
            curVersion = "1.0.0";
        }
        if (string.IsNullOrEmpty(minVersion))
        {
            minVersion = "1.0.0";
        }

        string[] curVers = curVersion.Split('.');
        string[] minVers = minVersion.Split('.');
        int len = curVers.Length > minVers.Length ? curVers.Length : minVers.Length;
        for (int i = 0; i < len; i++)
        {
            int v1 = 0;
            int v2 = 0;
            // The cutoff reads curVers[0] on every pass. Split always returns at least one
            // element, so that index always exists.
            if ((i >= 3) || (int.Parse(curVers[0]) > 1 && i >= 2))
            {
                break;
            }
            if (i < curVers.Length)
            {
                v1 = int.Parse(curVers[i]);
            }

            if (i < minVers.Length)
            {
                v2 = int.Parse(minVers[i]);
            }

            if (v1 == v2)
            {
                continue;
            }
            else if (v1 < v2)
            {
                return true;
            }
            else
            {
                // A newer component settles the comparison as not smaller, so the loop exits and
                // false is returned.
                break;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Picks uniformly among areas whose _inUse is false and returns that area's index in the
    /// original list, not in the filtered one. At least one area must be idle: with none,
    /// Random.Range(0, 0) returns 0 and indexing the empty list throws.
    /// </summary>
    public static int GetRandomIdleWaittingArea(List<WaittingArea> areaList)
    {
        List<WaittingArea> idleList = new List<WaittingArea>();
        foreach (WaittingArea area in areaList)
        {
            if (!area._inUse)
            {
                idleList.Add(area);
            }
        }
        WaittingArea idle = idleList[UnityEngine.Random.Range(0, idleList.Count)];
        return areaList.IndexOf(idle);
    }

    /// <summary>
    /// Fills all four outputs for a reward. Listed reward types get a fixed icon in "UIAtlas", a
    /// count and localized text, while any unlisted type falls back to the reward's own icon, atlas
    /// and name format. Types 5 and 17 through 25 report count 0; the others copy m_count.
    /// </summary>
    public static void GetRewardInfo(RewardVO reward, out string iconName, out string atlasName, out string text, out int count)
    {
        // result stays true for every listed case, including 19, whose empty icon and text are
        // returned as they are. Only the default case clears result and triggers the fallback
        // below.
        bool result = true;
        atlasName = "UIAtlas";
        switch (reward.m_rewardType)
        {
            case 1:
                iconName = "icon_money";
                count = reward.m_count;
                text = string.Format(Localization.Get("leo_082"), reward.m_count);
                break;
            case 2:
                iconName = "icon_butter";
                count = reward.m_count;
                text = string.Format(Localization.Get("leo_083"), reward.m_count);
                break;
            case 3:
                iconName = "can";
                count = reward.m_count;
                text = string.Format(Localization.Get("leo_084"), reward.m_count);
                break;
            case 10:
                iconName = "ticket_zpq";
                count = reward.m_count;
                text = Localization.Get("leo_085");
                break;
            case 11:
                iconName = "ticket_xsq";
                count = reward.m_count;
                text = Localization.Get("leo_086");
                break;
            case 12:
                iconName = "ticket_dsq";
                count = reward.m_count;
                text = Localization.Get("leo_087");
                break;
            case 13:
                iconName = "ticket_shq";
                count = reward.m_count;
                text = Localization.Get("leo_088");
                break;
            case 14:
                iconName = "ticket_xsq";
                count = reward.m_count;
                text = Localization.Get("leo_089");
                break;
            case 15:
                iconName = "ticket_meq";
                count = reward.m_count;
                text = Localization.Get("leo_091");
                break;
            case 16:
                iconName = "ticket_qgq";
                count = reward.m_count;
                text = Localization.Get("leo_090");
                break;
            case 27:
                iconName = "ticket_csq";
                count = reward.m_count;
                text = Localization.Get("leo_275");
                break;
            case 28:
                iconName = "ticket_gmq";
                count = reward.m_count;
                text = Localization.Get("leo_276");
                break;
            case 17:
                iconName = "icon_removeAD";
                count = 0;
                text = Localization.Get("leo_092");
                break;
            case 18:
                iconName = "icon_adUp";
                count = 0;
                text = Localization.Get("leo_094");
                break;
            case 8:
                iconName = "icon_doctor_limit";
                count = reward.m_count;
                text = string.Format(Localization.Get("leo_093"), reward.m_count);
                break;
            case 5:
                iconName = "lock2";
                count = 0;
                // Type 5 resolves its text through two lookups. m_target is cast to a string
                // sickroom id, that sickroom's m_sickName gives the sick record, and its
                // m_displayName fills the localized template. Neither lookup result is checked for
                // null, so both must succeed.
                SickroomVO sickroomVO = ((SickroomProxy)GameFacade.Instance.RetrieveProxy("proxy_sickroom")).GetSickroomById((string)reward.m_target);
                SickVO sickVO = ((SickProxy)GameFacade.Instance.RetrieveProxy("proxy_sick")).GetSickById(sickroomVO.m_sickName);
                text = string.Format(Localization.Get("text_599"), sickVO.m_displayName);
                break;
            case 20:
                iconName = "make";
                count = 0;
                text = Localization.Get("text_600");
                break;
            case 21:
                iconName = "lock2";
                count = 0;
                text = Localization.Get("text_601");
                break;
            case 22:
                iconName = "lock2";
                count = 0;
                text = Localization.Get("text_602");
                break;
            case 23:
                iconName = "lock2";
                count = 0;
                text = Localization.Get("text_603");
                break;
            case 24:
                iconName = "lock2";
                count = 0;
                text = Localization.Get("text_604");
                break;
            case 25:
                iconName = "make";
                count = 0;
                text = Localization.Get("text_605");
                break;
            case 19:
                iconName = "";
                count = 0;
                text = "";
                break;
            default:
                iconName = "";
                count = 0;
                text = "";
                result = false;
                break;
        }

        // The fallback overwrites iconName and atlasName from reward.GetIcon and count from
        // m_count. text is replaced only when GetNameString returns a non-empty format; otherwise
        // it stays "" from the default case.
        if (!result)
        {
            reward.GetIcon(out iconName, out atlasName);
            count = reward.m_count;
            string nameString = reward.GetNameString();
            if (!string.IsNullOrEmpty(nameString))
            {
                text = string.Format(nameString, count);
            }
        }
    }

    /// <summary>
    /// Looks up the mediator registered as "mediator_sickroom_" plus the id. When none is
    /// registered, both coordinates are 0 and false is returned; otherwise the mediator's center
    /// coordinates are copied out.
    /// </summary>
    public static bool CalculateSickroomPositioin(string sickroomId, out int x, out int y)
    {
        string id = "mediator_sickroom_" + sickroomId;
        if (!GameFacade.Instance.HasMediator(id))
        {
            x = 0;
            y = 0;
            return false;
        }
        SickroomMediator mediator = GameFacade.Instance.RetrieveMediator(id) as SickroomMediator;
        x = mediator.SICKROOM_CENTER_X;
        y = mediator.SICKROOM_CENTER_Y;
        return true;
    }

    /// <summary>
    /// Returns false only when IsMoneyInsufficient reports 0. Flags 1 and 2 each send their own
    /// notification carrying mbi, and flag 2 also passes the price value as a string. Any other
    /// non-zero flag returns true without sending anything.
    /// </summary>
    public static bool CheckIfMoneyInsufficient(ProfileProxy pxProfile, Price price, MsgBoxInfo mbi)
    {
        int flag = pxProfile.IsMoneyInsufficient(price);
        if (flag == 0)
        {
            return false;
        }
        else
        {
            if (flag == 1)
            {
                GameFacade.Instance.SendNotification("11-17", mbi);
            }
            if (flag == 2)
            {
                GameFacade.Instance.SendNotification("01-12", mbi, price._value.ToString());
            }
            return true;
        }
    }

    /// <summary>
    /// Adds one WaittingArea per grid cell covered by the item's rectangle, column by column. For
    /// example, m_x 3, m_y 5, width 2, height 1 adds (3,5) then (4,5). A zero width or height adds
    /// nothing, and existing entries are kept.
    /// </summary>
    public static void AddWaittingAreas(List<WaittingArea> areaList, StaticItemVO siv)
    {
        for (int i = siv.m_x; i < siv.m_x + siv.m_width; i++)
        {
            for (int j = siv.m_y; j < siv.m_y + siv.m_height; j++)
            {
                areaList.Add(new WaittingArea(i, j, 0));
            }
        }
    }

    /// <summary>
    /// Maps money types 0, 1 and 2 to localized text; any other type returns null.
    /// </summary>
    public static string GetMoneyUnitText(int type)
    {
        string text = null;
        switch (type)
        {
            case 2:
                text = Localization.Get("text_307");
                break;
            case 0:
                text = Localization.Get("text_305");
                break;
            case 1:
                text = Localization.Get("text_306");
                break;
        }
        return text;
    }

    /// <summary>
    /// Type 0 yields an empty name and types 1 and 2 read GameDefines constants. Any other type
    /// returns null rather than an empty string.
    /// </summary>
    public static string GetMoneyUnitName(int type)
    {
        string text = null;
        switch (type)
        {
            case 2:
                text = GameDefines.BUTTER_UNIT_NAME;
                break;
            case 0:
                text = "";
                break;
            case 1:
                text = GameDefines.GEM_UNIT_NAME;
                break;
        }
        return text;
    }

    //将浮点数限制在min-max, 包括on value > mav and value < min cases
    public static float KeepRange(float value, float minVal, float maxVal)
    {
        // If minVal is greater than maxVal, the minVal check runs first, so values below minVal
        // return minVal and all others return maxVal.
        if (value < minVal)
        {
            return minVal;
        }
        if (value > maxVal)
        {
            return maxVal;
        }
        return value;
    }

    /// <summary>
    /// Returns one of the arguments with equal chance, since the int overload of Random.Range
    /// excludes its upper bound. Calling it with no arguments indexes an empty array and throws.
    /// </summary>
    public static int GetRandomValue(params int[] ints)
    {
        return ints[UnityEngine.Random.Range(0, ints.Length)];
    }

    /// <summary>
    /// Overwrites the given DoctorVO in place in a fixed order: constellation, tendency, rarity,
    /// stats, sick skills, names, introduction, hire price, cat look, clothing, face and training
    /// counters. Later steps read earlier results, so rarity must be set before stats, skills and
    /// price. The tendency must also be final before tendencyVO is fetched.
    /// </summary>
    public static void CreateRandomDoctor(DoctorVO doctorVO, int defaultRare = -1, string defaultTendencyId = "", string defaultClothingGroupId = "")
    {
        DoctorProxy pxDoctor = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
        SickProxy pxSick = GameFacade.Instance.RetrieveProxy("proxy_sick") as SickProxy;
        NameProxy pxName = GameFacade.Instance.RetrieveProxy("proxy_name") as NameProxy;
        //星座
        ConstellationVO constellation = pxDoctor.GetRandomConstellation();
        doctorVO.m_constellation = constellation.m_id;

        string tendency;
        // An explicit tendency id is used as given and skips both random paths.
        if (string.IsNullOrEmpty(defaultTendencyId))
        {
            // Profiles flagged by IsCheater draw only from the constellation's own tendency list
            // and never get the two special tendencies below.
            if (((ProfileProxy)GameFacade.Instance.RetrieveProxy("proxy_profile")).IsCheater())
            {
                tendency = constellation.m_tendencyList[UnityEngine.Random.Range(0, constellation.m_tendencyList.Length)];
            }
            else
            {
                // Random.value lies in [0, 1], so about 0.5 percent of rolls give Tendency19 and a
                // further 5 percent (0.005 to 0.055) give Tendency16. The remaining 94.5 percent
                // draw from the constellation list.
                float _tempValue = UnityEngine.Random.value;
                if (_tempValue <= 0.005f)
                {
                    tendency = "Tendency19";
                }
                else if (_tempValue <= 0.055f)
                {
                    tendency = "Tendency16";
                }
                else
                {
                    tendency = constellation.m_tendencyList[UnityEngine.Random.Range(0, constellation.m_tendencyList.Length)];
                }
            }
        }
        else
        {
            tendency = defaultTendencyId;
        }
        //品级
        List<int> weightList = new List<int>();
        for (int i = 0; i < constellation.m_rareList.Length; i++)
        {
            weightList.Add(constellation.m_rareList[i]);
        }
        // Rarity is drawn using the constellation's m_rareList entries as weights unless
        // defaultRare is given. Rarity later indexes the tendency tables, so it must stay within
        // their lengths.
        doctorVO.m_rare = defaultRare == -1 ? GameUtils.GetRandomIndexByWeights(weightList) : defaultRare;
        // This remap also applies to explicit tendency ids, and it happens before tendencyVO is
        // fetched. A rarity-4 doctor therefore always uses Tendency1's tables instead of
        // Tendency2's.
        if (doctorVO.m_rare == 4 && tendency == "Tendency2")
        {
            tendency = "Tendency1";
        }
        doctorVO.m_tendency = tendency;
        TendencyVO tendencyVO = pxDoctor.GetTendencyById(tendency);
        if (tendency == "Tendency19") 
        {
            // Tendency19 ignores the tendency tables. Each stationary value is (int)(284 * z)
            // minus 0 to 19, so 265 to 284 at rarity 4 and 208 to 227 otherwise, since (int)(284 *
            // 0.8) is 227. Each maturity is three quarters of that, truncated (222 gives 166), and
            // each stat draws its own reduction.
            float _tempZ = doctorVO.m_rare == 4 ? 1f : 0.8f;
            //人气
            doctorVO.m_popular = UnityEngine.Random.Range(constellation.m_basePopularityMin, constellation.m_basePopularityMax);
            doctorVO.m_popularSlationary = (int)(284 * _tempZ) - UnityEngine.Random.Range(0, (20));
            doctorVO.m_popularMaturity = (int)(doctorVO.m_popularSlationary * 0.75f);

            //体力
            doctorVO.m_strength = UnityEngine.Random.Range(constellation.m_baseStrengthMin, constellation.m_baseStrengthMax);
            doctorVO.m_strengthSlationary = (int)(284 * _tempZ) - UnityEngine.Random.Range(0, (20));
            doctorVO.m_strengthMaturity = (int)(doctorVO.m_strengthSlationary * 0.75f);

            //智力
            doctorVO.m_intellect = UnityEngine.Random.Range(constellation.m_baseIntellectMin, constellation.m_baseIntellectMax);
            doctorVO.m_intellectSlationary = (int)(284 * _tempZ) - UnityEngine.Random.Range(0, (20));
            doctorVO.m_intellectMaturity = (int)(doctorVO.m_intellectSlationary * 0.75f);
        }
        else if (tendency == "Tendency16") 
        {
            // Tendency16 starts every base stat at 1 and gives all three stats the same stationary
            // value: 184 to 263 at rarity 4, 124 to 223 otherwise. Maturity is 75 percent of it,
            // truncated, and the initial 10 is always overwritten.
            int value = 10;
            if(doctorVO.m_rare == 4)
            {
                value = UnityEngine.Random.Range(184, 264);
            }
            else
            {
                value = UnityEngine.Random.Range(124, 224);
            }
            //人气
            doctorVO.m_popular = 1;
            doctorVO.m_popularSlationary = value;
            doctorVO.m_popularMaturity = (int)(doctorVO.m_popularSlationary * 0.75f);

            //体力
            doctorVO.m_strength = 1;
            doctorVO.m_strengthSlationary = value;
            doctorVO.m_strengthMaturity = (int)(doctorVO.m_strengthSlationary * 0.75f);

            //智力
            doctorVO.m_intellect = 1;
            doctorVO.m_intellectSlationary = value;
            doctorVO.m_intellectMaturity = (int)(doctorVO.m_intellectSlationary * 0.75f);
        }
        else
        {
        //人气
        doctorVO.m_popular = UnityEngine.Random.Range(constellation.m_basePopularityMin, constellation.m_basePopularityMax);
            // Other tendencies scale this rarity's table entry by PropertyMultiple and a random
            // factor, then round: 0.8 to 1 for maturity and 0.9 to 1 for stationary values. For
            // example, table value 100, multiple 1.2 and factor 0.9 give 108. The float
            // Random.Range includes both ends.
            doctorVO.m_popularMaturity = Mathf.RoundToInt(tendencyVO.m_popularityMaturity[doctorVO.m_rare] * doctorVO.PropertyMultiple * UnityEngine.Random.Range(0.8f, 1f));
            doctorVO.m_popularSlationary = Mathf.RoundToInt(tendencyVO.m_popularitySlationary[doctorVO.m_rare] * doctorVO.PropertyMultiple * UnityEngine.Random.Range(0.9f, 1f));

            //体力
            doctorVO.m_strength = UnityEngine.Random.Range(constellation.m_baseStrengthMin, constellation.m_baseStrengthMax);
            doctorVO.m_strengthMaturity = Mathf.RoundToInt(tendencyVO.m_strengthMaturity[doctorVO.m_rare] * doctorVO.PropertyMultiple * UnityEngine.Random.Range(0.8f, 1f));
            doctorVO.m_strengthSlationary = Mathf.RoundToInt(tendencyVO.m_strengthSlationary[doctorVO.m_rare] * doctorVO.PropertyMultiple * UnityEngine.Random.Range(0.9f, 1f));

            //智力
            doctorVO.m_intellect = UnityEngine.Random.Range(constellation.m_baseIntellectMin, constellation.m_baseIntellectMax);
            doctorVO.m_intellectMaturity = Mathf.RoundToInt(tendencyVO.m_intellectMaturity[doctorVO.m_rare] * doctorVO.PropertyMultiple * UnityEngine.Random.Range(0.8f, 1f));
            doctorVO.m_intellectSlationary = Mathf.RoundToInt(tendencyVO.m_intellectSlationary[doctorVO.m_rare] * doctorVO.PropertyMultiple * UnityEngine.Random.Range(0.9f, 1f));
        }

        //擅长的病症
        createDoctorSickSkill(pxSick, doctorVO);
        //名字
        doctorVO.m_firstName = pxName.GetRandomFirstName();
        doctorVO.m_lastName = pxName.GetRandomLastName();
        //简介
        doctorVO.m_introduce = tendencyVO.m_textIntroduce[UnityEngine.Random.Range(0, tendencyVO.m_textIntroduce.Length)].GetOriginalString();
        //雇佣价格
        doctorVO.m_hirePrice = tendencyVO.m_basePrice[doctorVO.m_rare];
        // The price adds a rarity multiplier times the sum of the three base stats, not their
        // maturity or stationary values. For example, rarity 1, base stats 10, 12 and 8 and base
        // price 500 give 500 + 19 * 30 = 1070. A rarity outside 0 to 4 leaves m at 0, so only the
        // base price remains.
        int value1 = doctorVO.m_strength + doctorVO.m_intellect + doctorVO.m_popular;
        int m = 0;
        switch (doctorVO.m_rare)
        {
            case 0 : m = 10 - 1; // Common
                break;
            case 1: m = 20 - 1; // Rare
                break;
            case 2: m = 50 - 1; // Epic
                break;
            case 3: m = 200 - 1; // Legendary
                break;
            case 4: m = 400 - 1; // Guild
                break;
        }
        doctorVO.m_hirePrice += m * value1;
        //猫
        CatPatternVO catPattern = pxDoctor.GetRandomCatPattern();
        // Dark and white patterns are drawn only when their layer is shown and are "" otherwise;
        // the tail pattern is always drawn.
        doctorVO.m_showLightLayer = catPattern.m_showLightLayer;
        doctorVO.m_showDarkLayer = catPattern.m_showDarkLayer;
        doctorVO.m_showWhiteLayer = catPattern.m_showWhiteLayer;
        doctorVO.m_darkPattern = catPattern.m_showDarkLayer ? catPattern.m_darkPatterns[UnityEngine.Random.Range(0, catPattern.m_darkPatterns.Length)] : "";
        doctorVO.m_whitePattern = catPattern.m_showWhiteLayer ? catPattern.m_whitePatterns[UnityEngine.Random.Range(0, catPattern.m_whitePatterns.Length)] : "";
        doctorVO.m_tailPattern = catPattern.m_tailPatterns[UnityEngine.Random.Range(0, catPattern.m_tailPatterns.Length)];

        // All three colors are drawn even for hidden layers, but only colors of shown layers are
        // eligible for the tail below.
        ColorGroupVO catColorGroup = pxDoctor.GetRandomColorGroup();
        doctorVO.m_lightColor = catColorGroup.m_lightColors[UnityEngine.Random.Range(0, catColorGroup.m_lightColors.Length)];
        doctorVO.m_darkColor = catColorGroup.m_darkColors[UnityEngine.Random.Range(0, catColorGroup.m_darkColors.Length)];
        doctorVO.m_whiteColor = catColorGroup.m_whiteColors[UnityEngine.Random.Range(0, catColorGroup.m_whiteColors.Length)];

        // Tail background and tail color are drawn independently and may coincide. The chosen
        // pattern must show at least one layer, because an empty list makes the indexing below
        // throw.
        List<string> randomColorList = new List<string>();
        if (doctorVO.m_showLightLayer)
        {
            randomColorList.Add(doctorVO.m_lightColor);
        }
        if (doctorVO.m_showDarkLayer)
        {
            randomColorList.Add(doctorVO.m_darkColor);
        }
        if (doctorVO.m_showWhiteLayer)
        {
            randomColorList.Add(doctorVO.m_whiteColor);
        }
        doctorVO.m_tailBgColor = randomColorList[UnityEngine.Random.Range(0, randomColorList.Count)];
        doctorVO.m_tailColor = randomColorList[UnityEngine.Random.Range(0, randomColorList.Count)];
        doctorVO.m_ear = catColorGroup.m_ears[UnityEngine.Random.Range(0, catColorGroup.m_ears.Length)];

        //服饰
        ClothingGroupVO clothingGroupVO = string.IsNullOrEmpty(defaultClothingGroupId) ? pxDoctor.GetRandomClothingGroup() : pxDoctor.GetClothingGroupByID(defaultClothingGroupId);
        // Clothing comes from the given group id when one is passed and from a random group
        // otherwise. Its five avatar parts are copied over unchanged.
        doctorVO.m_avatarBody = clothingGroupVO.m_avatarBody;
        doctorVO.m_avatarArm = clothingGroupVO.m_avatarArm;
        doctorVO.m_avatarFoot = clothingGroupVO.m_avatarFoot;
        doctorVO.m_avatarHeadOrnaments = clothingGroupVO.m_avatarHeadOrnaments;
        doctorVO.m_avatarBodyOrnaments = clothingGroupVO.m_avatarBodyOrnaments;
        //表情
        doctorVO.m_face = tendencyVO.m_avatars[UnityEngine.Random.Range(0, tendencyVO.m_avatars.Length)];
        //训练时间
        doctorVO.m_lastTrainingTime = 0d;
        // Training time and the three added-stat counters start at zero, so a reused DoctorVO
        // loses any earlier training.
        doctorVO.m_popularAdd = 0;
        doctorVO.m_intellectAdd = 0;
        doctorVO.m_strengthAdd = 0;
    }

    /// <summary>
    /// Replaces the sick experience dictionary and skilled-sick list with empty ones before filling
    /// them, so earlier skills are always discarded. Tendency17 gets no skills, and Tendency18 gets
    /// two distinct sicks at specialist experience regardless of rarity. Every other tendency uses
    /// the rarity table below. m_tendency and m_rare must already be set.
    /// </summary>
    public static void createDoctorSickSkill(SickProxy pxSick, DoctorVO doctorVO)
    {
        SickVO sick = null;
        doctorVO.m_sickExp = new SerializableDictionary<string, int>();
        doctorVO.m_skilledSick = new List<string>();
        if (doctorVO.m_tendency == "Tendency17")
        {
            //结实
            return;
        }
        if (doctorVO.m_tendency == "Tendency18")
        {
            //博学
            while (doctorVO.m_skilledSick.Count < 2)
            {
                // Duplicates are redrawn rather than counted, so the loop ends only once the sick
                // pool has yielded two different ids.
                sick = pxSick.GetSickById(pxSick.GetRandomSick());
                if (doctorVO.m_skilledSick.Contains(sick.m_id))
                {
                    continue;
                }
                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpSpecialist);
                doctorVO.m_skilledSick.Add(sick.m_id);
            }
            return;
        }

        // Rarity 0 gets no skill, 1 one familiar skill, 2 one adept skill, 3 a familiar and an
        // adept skill, and 4 an adept and a specialist skill; any other rarity gets none. For 3
        // and 4 the second draw repeats until its id differs from the first, so the dictionary Add
        // never meets a duplicate key.
        switch (doctorVO.m_rare)
        {
            case 0:
                break;
            case 1:
                //Rare
                sick = pxSick.GetSickById(pxSick.GetRandomSick());
                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpFamiliar);
                doctorVO.m_skilledSick.Add(sick.m_id);
                break;
            case 2:
                //Escort
                sick = pxSick.GetSickById(pxSick.GetRandomSick());
                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpAdept);
                doctorVO.m_skilledSick.Add(sick.m_id);
                break;
            case 3:
                //Legendary
                sick = pxSick.GetSickById(pxSick.GetRandomSick());
                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpFamiliar);
                doctorVO.m_skilledSick.Add(sick.m_id);
                do
                {
                    sick = pxSick.GetSickById(pxSick.GetRandomSick());
                } while (sick.m_id == doctorVO.m_skilledSick[0]);

                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpAdept);
                doctorVO.m_skilledSick.Add(sick.m_id);
                break;
            case 4:
                //God
                sick = pxSick.GetSickById(pxSick.GetRandomSick());
                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpAdept);
                doctorVO.m_skilledSick.Add(sick.m_id);
                do
                {
                    sick = pxSick.GetSickById(pxSick.GetRandomSick());
                } while (sick.m_id == doctorVO.m_skilledSick[0]);

                doctorVO.m_sickExp.Add(sick.m_id, sick.m_skillExpSpecialist);
                doctorVO.m_skilledSick.Add(sick.m_id);
                break;
        }
    }

    /// <summary>
    /// Creates a fresh DoctorVO and fills it through the in-place overload, passing along the same
    /// defaults.
    /// </summary>
    public static DoctorVO CreateRandomDoctor(int defaultRare = -1, string defaultTendencyId = "", string defaultClothingGroupId = "")
    {
        DoctorVO doctorVO = new DoctorVO();
        CreateRandomDoctor(doctorVO, defaultRare, defaultTendencyId, defaultClothingGroupId);
        return doctorVO;
    }

    /// <summary>
    /// Populates mr with one map region's content and returns the largest region id on the whole
    /// map, ignoring 99. Ground tiles, upper tiles and walls become virtual camera objects under
    /// new _tiles and _walls containers. Static items become virtual items, lightweight camera
    /// items or created objects under _items. It also records the region's extreme tile positions
    /// and resets mr.m_staticItems.
    /// </summary>
    public static int BuildRegion(TileMapVO tileMapVO, MapRegion mr, int regionId, HashSet<int> virtualItems, Dictionary<string, SimpleObjectPool> pools)
    {
        Transform mrTransform = mr.transform;

        float cx, cy;
        TileVO tvo = null;

        // The extremes start at opposite infinities so the first region tile replaces all four. A
        // region with no tiles keeps these sentinel values.
        mr.m_leftVertex = new Vector2(float.MaxValue, 0);
        mr.m_rightVertex = new Vector2(float.MinValue, 0);
        mr.m_topVertex = new Vector2(0, float.MinValue);
        mr.m_bottomVertex = new Vector2(0, float.MaxValue);

        Vector3 coordOnMap;
        // Depth changes by 40 per diagonal row, and maxZOrder bounds the whole map; a 10 by 8 map
        // gives (8 + 10 - 1) * 40 + 40 = 720. Ground tiles sit at -maxZOrder, below every value
        // GetTileZ can return.
        int maxZOrder = (tileMapVO.m_height + tileMapVO.m_width - 1) * 40 + 40;
        int maxRegionId = 0;

        // The three child containers share the region's transform with identity local position,
        // rotation and scale. Map coordinates computed below can therefore serve directly as local
        // positions.
        GameObject gameObject = new GameObject("_tiles");
        gameObject.transform.parent = mrTransform;
        gameObject.layer = LayerMask.NameToLayer("Hospital");
        Transform tilesTransform = gameObject.transform;
        tilesTransform.localPosition = Vector3.zero;
        tilesTransform.localRotation = Quaternion.identity;
        tilesTransform.localScale = Vector3.one;
        gameObject.isStatic = true;

        gameObject = new GameObject("_walls");
        gameObject.transform.parent = mrTransform;
        gameObject.layer = LayerMask.NameToLayer("Hospital");
        Transform wallsTransform = gameObject.transform;
        wallsTransform.localPosition = Vector3.zero;
        wallsTransform.localRotation = Quaternion.identity;
        wallsTransform.localScale = Vector3.one;
        gameObject.isStatic = true;

        gameObject = new GameObject("_items");
        gameObject.transform.parent = mrTransform;
        gameObject.layer = LayerMask.NameToLayer("Hospital");
        Transform itemsTransform = gameObject.transform;
        itemsTransform.localPosition = Vector3.zero;
        itemsTransform.localRotation = Quaternion.identity;
        itemsTransform.localScale = Vector3.one;
        gameObject.isStatic = true;
        itemsTransform.hierarchyCapacity = 221156;

        int layer = LayerMask.NameToLayer("Hospital");

        Vector3 uponTileDelta = new Vector3(0, 0, -0.1f);

        for (int i = 0; i < tileMapVO.m_width; i++)
        {
            for (int j = 0; j < tileMapVO.m_height; j++)
            {
                tvo = tileMapVO.GetTile(i, j);
                if (tvo == null)
                {
                    continue;
                }

                // The maximum is gathered before the region filter, so tiles of every region count
                // toward the return value.
                if (tvo.m_regionID != 99 && tvo.m_regionID > maxRegionId)
                {
                    maxRegionId = tvo.m_regionID;
                }

                if (tvo.m_regionID != regionId)
                {
                    continue;
                }

                // Tile centers use half the tile size. With 64 by 32 tiles, grid (2, 1) lands at x
                // = (2 + 1) * 32 = 96 and y = (2 - 1) * 16 = 16.
                gridToCoordinate(tileMapVO.m_tileWidth * 0.5f, tileMapVO.m_tileHeight * 0.5f, i, j, out cx, out cy);
                coordOnMap = new Vector3(cx, cy, 0);
                if (coordOnMap.x > mr.m_rightVertex.x)
                {
                    mr.m_rightVertex = coordOnMap;
                }
                if (coordOnMap.x < mr.m_leftVertex.x)
                {
                    mr.m_leftVertex = coordOnMap;
                }
                if (coordOnMap.y > mr.m_topVertex.y)
                {
                    mr.m_topVertex = coordOnMap;
                }
                if (coordOnMap.y < mr.m_bottomVertex.y)
                {
                    mr.m_bottomVertex = coordOnMap;
                }

                // Walls get the 39 depth slots between this tile's z and the value 40 higher used
                // by the next diagonal row, so they sort above their own tile.
                int zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, i, j);

                int wallMinZOrder = zOrder + 1;
                int wallMaxZOrder = zOrder + 40 - 1;

                TileOnGrid tog = new TileOnGrid(tvo);

                // The base entity is read without a null check, so every tile must reference a
                // valid base entity. Entities whose image is "BaseTile" are skipped and get no
                // ground object.
                MapEntityVO tev = tileMapVO.GetMapEntity(tvo.m_btEntity);
                if (tev.m_imageName != "BaseTile")
                {
                    tog.m_baseTileEntity = tev;
                    tog.m_baseVirtualTile = new VirtualCameraTile();
                    tog.m_baseVirtualTile.m_name = "bTile_" + i + "_" + j;
                    // With non-zero tile sizes, only grid (0, 0) maps to the origin, and its
                    // ground tile is placed at (0.1, 0.1) instead.
                    if (coordOnMap.x == 0 && coordOnMap.y == 0)
                    {
                        tog.m_baseVirtualTile.m_position = new Vector3(0.1f, 0.1f, 0);
                    }
                    else
                    {
                        tog.m_baseVirtualTile.m_position = coordOnMap;
                    }
                    tog.m_baseVirtualTile.m_isStatic = true;
                    tog.m_baseVirtualTile.m_layer = layer;
                    tog.m_baseVirtualTile.m_isEnable = true;
                    tog.m_baseVirtualTile.m_needForceShow = false;
                    tog.m_baseVirtualTile.m_entity = tev;
                    tog.m_baseVirtualTile.m_parent = tilesTransform;
                    tog.m_baseVirtualTile.SetZOrder(0 - maxZOrder);
                    tog.m_baseVirtualTile.m_pool = pools[VirtualCameraTile.PERFAB_NAME];
                    tog.m_baseVirtualTile.Init();
                    mr.AddVirtualObject(tog.m_baseVirtualTile);
                }

                // The upper layer is optional. It shares the ground tile's sorting order and sits
                // 0.1 lower on z.
                tev = tileMapVO.GetMapEntity(tvo.m_upEntity);
                if (tev != null)
                {
                    tog.m_uponTileEntity = tev;
                    tog.m_uponVirtualTile = new VirtualCameraTile();
                    tog.m_uponVirtualTile.m_name = "uTile_" + i + "_" + j;
                    tog.m_uponVirtualTile.m_position = coordOnMap + uponTileDelta;
                    tog.m_uponVirtualTile.m_isStatic = true;
                    tog.m_uponVirtualTile.m_layer = layer;
                    tog.m_uponVirtualTile.m_isEnable = true;
                    tog.m_uponVirtualTile.m_needForceShow = false;
                    tog.m_uponVirtualTile.m_entity = tev;
                    tog.m_uponVirtualTile.m_parent = tilesTransform;
                    tog.m_uponVirtualTile.SetZOrder(0 - maxZOrder);
                    tog.m_uponVirtualTile.m_pool = pools[VirtualCameraTile.PERFAB_NAME];
                    tog.m_uponVirtualTile.Init();
                    mr.AddVirtualObject(tog.m_uponVirtualTile);
                }

                mr.AddTileOnGrid(tog);

                // Each wall on the tile becomes its own virtual wall at the tile center, named by
                // grid position and wall type.
                if(tvo.m_walls != null)
                {
                    for (int k = 0; k < tvo.m_walls.Count; k ++ )
	                {
                        TileWallVO twvo = tvo.m_walls[k];
                        VirtualCameraWall vwall = new VirtualCameraWall();
                        vwall.m_name = "wall_" + i + "_" + j + "_" + twvo.m_type;
                        vwall.m_position = coordOnMap;
                        vwall.m_isStatic = true;
                        vwall.m_layer = layer;
                        vwall.m_isEnable = true;
                        vwall.m_needForceShow = false;
                        vwall.m_entity = tileMapVO.GetMapEntity(twvo.m_entity);
                        vwall.m_wall = twvo;
                        vwall.m_parent = wallsTransform;
                        vwall.SetZOrder(wallMinZOrder, wallMaxZOrder);
                        vwall.m_pool = pools[VirtualCameraWall.PERFAB_NAME];
                        vwall.Init();
                        mr.AddVirtualObject(vwall);
                    }
                }
            }
        }

        // m_staticItems is recreated here, so the AddStaticItem calls below land in this fresh
        // list.
        mr.m_staticItems = new List<IStaticMapItem>();
        string roomAlbumPrefabName;
        for (int i = 0; i < tileMapVO.m_staticItems.Count; i++)
        {
            StaticItemVO siv = tileMapVO.m_staticItems[i];
            if (!siv.m_enable)
            {
                continue; 
            }

            // Items are filtered by the tile under their anchor cell, so a multi-cell item belongs
            // only to the region of its m_x, m_y tile, and that tile must exist.
            tvo = tileMapVO.GetTile(siv.m_x, siv.m_y);
            if (tvo.m_regionID != regionId)
            {
                continue;
            }

            // Item types listed in virtualItems are wrapped with their index and kept only in
            // m_staticItems, with no scene object or ItemOnGrid entry.
            if (virtualItems.Contains(siv.m_type))
            {
                VirtualStaticItem vi = new VirtualStaticItem(i, siv);
                mr.m_staticItems.Add(vi);
            }
            else
            {
                gridToCoordinate(tileMapVO.m_tileWidth * 0.5f, tileMapVO.m_tileHeight * 0.5f, siv.m_x, siv.m_y, out cx, out cy);
                coordOnMap = new Vector3(cx, cy);

                MapEntityVO mapEntityVO = tileMapVO.GetMapEntity(siv.m_entity);

                // Visible image items of type 0 outside any room become pooled camera items sorted
                // one slot above their footprint tile. They skip m_staticItems and ItemOnGrid.
                if (siv.m_visible && siv.m_enable && string.IsNullOrEmpty(siv.m_roomID) && siv.m_type == 0
                    && mapEntityVO.IsImage)
                {
                    VirtualCameraStaticItem vi = new VirtualCameraStaticItem();
                    vi.m_name = "commonItem_" + mapEntityVO.m_imageName;
                    vi.m_position = coordOnMap;
                    vi.m_isStatic = true;
                    vi.m_layer = layer;
                    vi.m_isEnable = true;
                    vi.m_needForceShow = false;
                    vi.m_index = i;
                    vi.m_entity = mapEntityVO;
                    vi.m_staticItemVO = siv;
                    vi.m_parent = itemsTransform;
                    vi.SetZOrder(GetItemZOrder(tileMapVO, siv) + 1);
                    vi.m_pool = pools[VirtualCameraStaticItem.PERFAB_NAME];
                    vi.Init();
                    mr.AddVirtualObject(vi);

                    continue;
                }

                // All other items are created and given their list index. AddStaticItem
                // depth-sorts them and adds them to m_staticItems, and they are registered on the
                // grid with their map position. The entity is attached only for a non-negative
                // entity id.
                StaticMapItem item = createStaticItem(tileMapVO, siv, coordOnMap, itemsTransform, out roomAlbumPrefabName);
                item.SetStaticItem(i, siv);
                AddStaticItem(tileMapVO, mr, item);

                ItemOnGrid iog = new ItemOnGrid();
                iog.m_staticItemVO = siv;
                iog.m_staticItem = item;
                iog.m_mapRegion = mr;
                iog.m_coordOnMap = coordOnMap;
                if (siv.m_entity >= 0)
                {
                    iog.m_staticItemEntity = tileMapVO.GetMapEntity(siv.m_entity);
                }
                mr.AddItemOnGrid(iog);

                // Type 24 keeps two objects. The building prefab created above stays in
                // iog.m_staticItem, and a second object built from the item's own entity goes to
                // iog.m_decoItem. The second is depth-sorted but not added to m_staticItems, and
                // the first ends active whatever m_visible says.
                if (siv.m_type == 24)
                {
                    // 装饰物的处理
                    item.gameObject.SetActive(false);
                    item = createStaticItem(tileMapVO, siv, coordOnMap, itemsTransform, out roomAlbumPrefabName, false);
                    item.SetStaticItem(i, siv);
                    AddStaticItem(tileMapVO, null, item);
                    iog.m_staticItem.gameObject.SetActive(true);
                    iog.m_decoItem = item;
                    iog.m_decoPrefabName = roomAlbumPrefabName;
                }
            }
        }

        // The containers are stored on the region only after all objects have been added under
        // them.
        mr.m_tiles = tilesTransform.gameObject;
        mr.m_walls = wallsTransform.gameObject;
        mr.m_items = itemsTransform.gameObject;
        return maxRegionId;
    }

    /// <summary>
    /// Builds a separate MapRegion object with one grass ground tile per region cell, parented
    /// directly to the new object. It has no walls, upper tiles or items, and the region's bounds
    /// are left untouched. Tiles come from the same pool BuildRegion uses.
    /// </summary>
    public static GameObject BuildRegionPlaceholder(TileMapVO tileMapVO, int regionId, Dictionary<string, SimpleObjectPool> pools)
    {
        GameObject gameObject = new GameObject();

        MapRegion mr = gameObject.AddComponent(typeof(MapRegion)) as MapRegion;

        gameObject.name = "RegionPlaceholder" + regionId;
        gameObject.layer = LayerMask.NameToLayer("Hospital");
        Transform mrTransform = gameObject.transform;
        // One shared image-only entity serves every placeholder tile.
        MapEntityVO fakeEntityVO = new MapEntityVO();
        fakeEntityVO.m_prefabName = null;
        fakeEntityVO.m_imageName = "grass";
        fakeEntityVO.m_scale = 1;

        float cx, cy;
        TileVO tvo = null;

        int maxZOrder = (tileMapVO.m_height + tileMapVO.m_width - 1) * 40 + 40;

        int layer = LayerMask.NameToLayer("Hospital");

        for (int i = 0; i < tileMapVO.m_width; i++)
        {
            for (int j = 0; j < tileMapVO.m_height; j++)
            {
                tvo = tileMapVO.GetTile(i, j);
                if (tvo == null)
                {
                    continue;
                }

                if (tvo.m_regionID != regionId)
                {
                    continue;
                }

                gridToCoordinate(tileMapVO.m_tileWidth * 0.5f, tileMapVO.m_tileHeight * 0.5f, i, j, out cx, out cy);
                int zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, i, j);
                
                Vector3 coordOnMap = new Vector3(cx, cy);
                
                TileOnGrid tog = new TileOnGrid(tvo);
                tog.m_baseTileEntity = fakeEntityVO;
                tog.m_baseVirtualTile = new VirtualCameraTile();
                tog.m_baseVirtualTile.m_name = "bTile_" + i + "_" + j;
                tog.m_baseVirtualTile.m_position = coordOnMap;
                tog.m_baseVirtualTile.m_isStatic = true;
                tog.m_baseVirtualTile.m_layer = layer;
                tog.m_baseVirtualTile.m_isEnable = true;
                tog.m_baseVirtualTile.m_needForceShow = false;
                tog.m_baseVirtualTile.m_entity = fakeEntityVO;
                tog.m_baseVirtualTile.m_parent = mrTransform;
                tog.m_baseVirtualTile.SetZOrder(0 - maxZOrder);
                tog.m_baseVirtualTile.m_pool = pools[VirtualCameraTile.PERFAB_NAME];
                tog.m_baseVirtualTile.Init();
                mr.AddVirtualObject(tog.m_baseVirtualTile);

                mr.AddTileOnGrid(tog);
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Picks an index with probability proportional to its weight by walking cumulative ranges.
    /// Weights 50, 30, 20 give a draw in 0 to 99, where 0 to 49 pick 0, 50 to 79 pick 1 and 80 to
    /// 99 pick 2. Zero weights are never picked, and an empty list or a zero total returns 0.
    /// </summary>
    public static int GetRandomIndexByWeights(List<int> weights)
    {
        int index = 0;
        int totalWeight = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            totalWeight += weights[i];
        }
        int randomWeight = UnityEngine.Random.Range(0, totalWeight);
        totalWeight = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            if (randomWeight >= totalWeight && randomWeight < totalWeight + weights[i])
            {
                index = i;
                break;
            }
            totalWeight += weights[i];
        }
        return index;
    }

    /// <summary>
    /// 将秒计时的时间格式转换为小时和分钟(返回小时和分钟的整数值)
    /// </summary>
    public static void SecondToTimeFormat(float timeInSec, out int hour, out int min)
    {
        // NaN yields zeros. Hours are floored from the total, so they are not limited to 0 to 23,
        // and minutes are the span's minute component; 90061 seconds give 25 hours and 1 minute.
        if (float.IsNaN(timeInSec))
        {
            hour = 0;
            min = 0;
        }
        else
        {
            TimeSpan ts = TimeSpan.FromSeconds(timeInSec);
            hour = Mathf.FloorToInt((float)ts.TotalHours);
            min = ts.Minutes;
        }
    }

    /// <summary>
    /// 将秒计时的时间格式转换为小时和分钟(返回小时和分钟的整数值)
    /// </summary>
    public static void SecondToTimeFormat(float timeInSec, out int hour, out int min, out int sec)
    {
        // Same as the two-output overload plus the seconds component. For example, 3725.9 seconds
        // give 1, 2 and 5, and the fractional second is dropped.
        if (float.IsNaN(timeInSec))
        {
            hour = 0;
            min = 0;
            sec = 0;
        }
        else
        {
            TimeSpan ts = TimeSpan.FromSeconds(timeInSec);
            hour = Mathf.FloorToInt((float)ts.TotalHours);
            min = ts.Minutes;
            sec = ts.Seconds;
        }
    }

    /// <summary>
    /// Formats components the caller has already split and does not carry overflow between them.
    /// The largest non-zero unit picks the template family: day templates ignore seconds, hour and
    /// minute templates drop trailing zero parts, and with everything zero the seconds template
    /// shows "0".
    /// </summary>
    public static string GetTimeString(float sec = 0, int min = 0, int hour = 0, int day = 0)
    {
        if (float.IsNaN(sec))
        {
            return "";
        }

        string result = "";
        string s = "";
        // Fractional seconds get one decimal, so 12.5 prints "12.5" and 12 prints "12", while a
        // tiny fraction such as 0.04 prints "0.0". The F1 format uses the current culture's
        // decimal separator.
        if (Mathf.CeilToInt(sec) != Mathf.FloorToInt(sec))
        {
            s = sec.ToString("F1");
        }
        else
        {
            s = Mathf.RoundToInt(sec).ToString();
        }
        if (day > 0)
        {
            // Minutes appear only in the day-hour-minute template, which also prints an hour of 0,
            // as with day 1, hour 0, min 5.
            if (hour == 0 && min == 0)
            {
                result = string.Format(Localization.Get("timeset_d"), day);
            }
            else if(min == 0)
            {
                result = string.Format(Localization.Get("timeset_dh"), day, hour);
            }
            else
            {
                result = string.Format(Localization.Get("timeset_dhs"), day, hour, min);
            }
        }
        else if (hour > 0)
        {
            // These checks compare the float seconds, so any fraction counts as non-zero. A zero
            // minute still appears in the hour-minute-second template when seconds are present.
            if (min == 0 && sec == 0)
            {
                result = string.Format(Localization.Get("timeset_h"), hour);
            }
            else if (sec == 0)
            {
                result = string.Format(Localization.Get("timeset_hm"), hour, min);
            }
            else
            {
                result = string.Format(Localization.Get("timeset_hms"), hour, min, s);
            }
        }
        else if (min > 0)
        {
            if (sec == 0)
            {
                result = string.Format(Localization.Get("timeset_m"), min);
            }
            else
            {
                result = string.Format(Localization.Get("timeset_ms"), min, s);
            }
        }
        else
        {
            result = string.Format(Localization.Get("timeset_s"), s);
        }
        return result;
    }

    /// <summary>
    /// Adds the seconds to GameDefines.STANDARD_TIME and prints year, month and day without leading
    /// zeros. The "/" in the format is replaced by the current culture's date separator.
    /// </summary>
    public static string GetDateStringFromSecond(double time)
    {
        DateTime dtTime = GameDefines.STANDARD_TIME;
        dtTime = dtTime.AddSeconds(time);
        return dtTime.ToString("yyyy/M/d");
    }

    /// <summary>
    /// Tints the object and all its descendants, inactive ones included, black or plain white.
    /// White replaces any earlier tint rather than restoring it.
    /// </summary>
    public static void BlackSpriteRenderGo(GameObject go, bool isBlack)
    {
        SetBlackSpriteRenderGo(go.transform, isBlack);
    }

    static private void SetBlackSpriteRenderGo(Transform trans, bool isBlack)
    {
        // A SpriteRenderer takes precedence; a UI2DSprite on the same object is tinted only when
        // no SpriteRenderer exists.
        SpriteRenderer _spr = trans.GetComponent<SpriteRenderer>();
        if (_spr != null)
        {
            _spr.color = isBlack ? Color.black : Color.white;
        }
        else
        {
            UI2DSprite _ui2dsprite = trans.GetComponent<UI2DSprite>();
            if (_ui2dsprite != null)
            {
                _ui2dsprite.color = isBlack ? Color.black : Color.white;
            }
        }
        for (int i = 0; i < trans.childCount; i++)
        {
            SetBlackSpriteRenderGo(trans.GetChild(i), isBlack);
        }
    }

    /// <summary>
    /// Lowers alpha by 0.8 when isTrans is true and raises it by 0.8 otherwise, so calls must be
    /// paired: 1.0 becomes 0.2 and then 1.0 again. Two true calls in a row subtract twice.
    /// </summary>
    public static void TransSpriteRenderGo(GameObject go, bool isTrans)
    {
        if (isTrans)
        {
            SetUI2DTrans(go.transform, 0.8f);
        }
        else
        {
            SetUI2DTrans(go.transform, -0.8f);
        }
    }

    /// <summary>
    /// The root is always processed, but a child is visited only when its activeSelf is true, so
    /// hidden subtrees keep their alpha.
    /// </summary>
    static private void SetUI2DTrans(Transform tran, float ratio)
    {
        UI2DSprite _ui2dsprite = tran.GetComponent<UI2DSprite>();
        if (_ui2dsprite != null)
        {
            // UI2DSprite.color属性和SpriteRender.color属性都是tint，有区别的.
            _ui2dsprite.color -= new Color(0.0f, 0.0f, 0.0f, ratio);
        }
        for (int i = 0; i < tran.childCount; i++)
        {
            if(tran.GetChild(i).gameObject.activeSelf)
            {
                SetUI2DTrans(tran.GetChild(i), ratio);
            }
        }
    }

    /// <summary>
    /// Converts the seconds offset from GameDefines.STANDARD_TIME and compares only its calendar
    /// date with the device's current local date.
    /// </summary>
    public static bool IsToday(double time)
    {
        DateTime dt = GameDefines.STANDARD_TIME.AddSeconds(time);
        DateTime today = DateTime.Now;
        return dt.Date == today.Date;
    }

    /// <summary>
    /// The flag is stored through ObscuredPrefs under "cutscene_played" and reads as false when it
    /// was never saved.
    /// </summary>
    public static bool IsCutscenePlayed()
    {
        return ObscuredPrefs.GetBool("cutscene_played", false);
    }

    public static void SetCutsceneFlag(bool played = true)
    {
        ObscuredPrefs.SetBool("cutscene_played", played);
        // Save writes the preference right away instead of waiting for the application to quit.
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Depth rises by 40 for each step toward larger y or smaller x, and the offset keeps every
    /// result between 40 - maxZOrder and -40. On a 10 by 8 map (maxZOrder 720), grid (0, 0) gives
    /// 10 * 40 - 720 = -320, grid (9, 0) gives -680 and grid (0, 7) gives -40.
    /// </summary>
    public static int GetTileZ(int mapWid, int mapHei, int x, int y)
    {
        int maxZOrder = (mapHei + mapWid - 1) * 40 + 40;
        return (mapWid - x + y) * 40 - maxZOrder;
    }

    /// <summary>
    /// Chooses a prefab, creates it under transform at coordOnMap with the prefab's own scale, and
    /// returns its StaticMapItem. finalPrefabName reports the full resource path for editable
    /// buildings, the entity's prefab name for prefab entities, and "NULL" for empty or image
    /// items.
    /// </summary>
    protected static StaticMapItem createStaticItem(TileMapVO tileMapVO, StaticItemVO itemVO, Vector3 coordOnMap, Transform transform, out string finalPrefabName, bool enableEditableGarnish = true)
    {
        StaticMapItem item = null;
        string asset = null;
        MapEntityVO mev = null;
        string name = "staticItem";
        bool flag = false;

        //装饰房间相关——开始
        if (enableEditableGarnish && (itemVO.m_type == 24 || itemVO.m_type == 31))
        {
            // With enableEditableGarnish, types 24 and 31 ignore their entity. Type 31 always uses
            // the statue prefab, and type 24 picks a building by footprint, supporting only 1x1,
            // 2x2 and 5x5.
            if (itemVO.m_type == 31)
            {
                asset = "Prefabs/StaticItem/BuildingStatue";
                name = "commonItem_Statue";
            }
            else if (itemVO.m_width == 1 && itemVO.m_height == 1)
            {
                asset = "Prefabs/StaticItem/Building1x1";
                name = "commonItem_Building1x1";
            }
            else if (itemVO.m_width == 2 && itemVO.m_height == 2)
            {
                asset = "Prefabs/StaticItem/Building2x2";
                name = "commonItem_Building2x2";
            }
            else if (itemVO.m_width == 5 && itemVO.m_height == 5)
            {
                asset = "Prefabs/StaticItem/Building5x5";
                name = "commonItem_Building5x5";
            }
            else
            {
                // Other sizes only log the exception and leave asset null.
                Debug.LogException(new Exception("StaticItem error ! no this size of editable garnish x=" + itemVO.m_x + " y=" + itemVO.m_y));
            }
            finalPrefabName = asset;
        //装饰房间相关——结束
        }
        else if (itemVO.m_entity < 0)
        {
            asset = "Prefabs/StaticItem/CommonMapItem";
            name = "emptyItem";
            finalPrefabName = "NULL";
        }
        else
        {
            mev = tileMapVO.GetMapEntity(itemVO.m_entity);
            // Image entities share the common item prefab; flag records this so their image,
            // offset and scale are applied after creation.
            if (mev.IsImage)
            {
                asset = "Prefabs/StaticItem/CommonMapItem";
                name = "commonItem_" + mev.m_imageName;
                finalPrefabName = "NULL";
            }
            else
            {
                asset = string.Concat("Prefabs/StaticItem/", mev.m_prefabName);
                name = mev.m_prefabName;
                finalPrefabName = mev.m_prefabName;
            }
            flag = mev.IsImage;
        }

        UnityEngine.Object asset0  = ResourceCache.Load<UnityEngine.Object>(asset, true);
        GameObject go;
        // Type 24 objects come from the shared object pool even when enableEditableGarnish is
        // false. Every other type is instantiated fresh from the loaded asset.
        if (itemVO.m_type == 24)
        {
            // 特殊的房间使用对象池方式进行加载
            go = ObjectPool.SharedInstance.CreateGO(asset, "Hospital", transform, true);
        }
        else
        {
            go = Instantiate(asset0, transform) as GameObject;
        }

        // Scale is copied from the loaded prefab asset. The x and y position come from the map,
        // while z keeps the created object's local z.
        Vector3 scaleTemp = (asset0 as GameObject).transform.localScale;

        go.transform.localScale = scaleTemp;
        coordOnMap.z = go.transform.localPosition.z;
        go.transform.localPosition = coordOnMap;
        go.name = name;
        
        item = go.GetComponent<StaticMapItem>();
        if (flag)
        {
            item.SetImage(mev.m_imageName);
            item.SetOffset(mev.m_offsetX, mev.m_offsetY);
            item.SetScale(mev.m_scale);
        }

        // The object starts active only when the item is visible.
        go.SetActive(itemVO.m_visible);
        
        // Objects with no Animator found in their hierarchy are marked static.
        if (go.GetComponentInChildren<Animator>() == null)
        {
            go.isStatic = true;
        }

        return item;
    }

    /// <summary>
    /// Sorts the item by the tile at its anchor, shifted along the longer side of a non-square
    /// footprint, and places it one depth slot above that tile. A 3 wide, 1 high item at (4, 2)
    /// uses tile (5, 2), since floor((3 - 1) / 2) is 1; a 1 wide, 2 high item uses y + ceil(0.5) =
    /// y + 1. With a null region the item is sorted but not listed.
    /// </summary>
    public static void AddStaticItem(TileMapVO tileMapVO, MapRegion mr, StaticMapItem item)
    {
        int zOrder = 0;
        if (item.WIDTH == item.HEIGHT)
        {
            zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, item.GRID_X, item.GRID_Y);
        }
        else if (item.WIDTH > item.HEIGHT)
        {
            zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, item.GRID_X + Mathf.FloorToInt((item.WIDTH - item.HEIGHT) / 2f), item.GRID_Y);
        }
        else
        {
            zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, item.GRID_X, item.GRID_Y + Mathf.CeilToInt((item.HEIGHT - item.WIDTH) / 2f));
        }

        item.SetZOrder(zOrder + 1);
        // mr.m_staticItems must already exist whenever mr is given; BuildRegion creates it before
        // adding items.
        if (mr != null)
        {
            mr.m_staticItems.Add(item);
        }
    }

    /// <summary>
    /// Applies the same footprint rule as AddStaticItem but reads the item record and leaves out
    /// the extra slot, which the caller adds.
    /// </summary>
    private static int GetItemZOrder(TileMapVO tileMapVO, StaticItemVO item)
    {
        int zOrder = 0;
        if (item.m_width == item.m_height)
        {
            zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, item.m_x, item.m_y);
        }
        else if (item.m_width > item.m_height)
        {
            zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, item.m_x + Mathf.FloorToInt((item.m_width - item.m_height) / 2f), item.m_y);
        }
        else
        {
            zOrder = GetTileZ(tileMapVO.m_width, tileMapVO.m_height, item.m_x, item.m_y + Mathf.CeilToInt((item.m_height - item.m_width) / 2f));
        }
        return zOrder;
    }

    /// <summary>
    /// Builds a wall from the common wall prefab for image entities, or from the entity's own
    /// prefab otherwise, at unit scale and the given position. Image walls use m_realImageName and
    /// are flipped horizontally unless IsMirror is true.
    /// </summary>
    protected static Wall createMapWall(TileMapVO tileMapVO, TileWallVO wallVO, Vector3 coordOnMap, Transform transform)
    {
        Wall wall = null;
        MapEntityVO mev = tileMapVO.GetMapEntity(wallVO.m_entity);
        string asset = string.Concat("Prefabs/Wall/", mev.IsImage ? "CommonWall" : mev.m_prefabName);

        GameObject go = Instantiate( ResourceCache.Load<UnityEngine.Object>(asset, true), transform) as GameObject;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = coordOnMap;

        wall = go.GetComponent<Wall>();

        if (mev.IsImage)
        {
            wall.SetImage(mev.m_realImageName);
            wall.SetOffset(mev.m_offsetX, mev.m_offsetY);

            if (wallVO.IsMirror)
            {
                wall.SetScale(Vector3.one * mev.m_scale);
            }
            else
            {
                wall.SetScale(new Vector3(-1, 1, 1) * mev.m_scale);
            }
        }

        go.isStatic = true;
        return wall;
    }

    /// <summary>
    /// Builds a tile from the common tile prefab for image entities, or from the entity's own
    /// prefab, scaled uniformly by the entity's scale. Only image tiles get their image set.
    /// </summary>
    protected static Tile createMapTile(MapEntityVO mev, Vector3 coordOnMap, Transform transform, bool bottom)
    {
        Tile tile = null;
        string asset;
        if (mev.IsImage)
        {
            asset = string.Concat("Prefabs/Tile/", "CommonTile");
        }
        else
        {
            asset = string.Concat("Prefabs/Tile/", mev.m_prefabName);
        }

        GameObject go = Instantiate( ResourceCache.Load<UnityEngine.Object>(asset, true), transform) as GameObject;
        go.transform.localScale = Vector3.one * mev.m_scale;
        go.transform.localPosition = coordOnMap;
        tile = go.GetComponent<Tile>();

        if (mev.IsImage)
        {
            tile.SetImage(mev.m_imageName);
        }

        go.isStatic = true;
        return tile;
    }

    /// <summary>
    /// Converts grid cells to isometric map coordinates, each scaled by half the tile size: x grows
    /// with gridX + gridY and y with gridX - gridY. Grid (3, 1) with halves 32 and 16 gives (128,
    /// 32).
    /// </summary>
    protected static void gridToCoordinate(float hw, float hh, int gridX, int gridY, out float x, out float y)
    {
        x = (gridX + gridY) * hw;
        y = (gridX - gridY) * hh;
    }

    public static void SetEnable(GameObject obj, bool enable)
    {
        // SetActive is called only when the object's own active flag differs, so a repeated
        // request does nothing.
        if (obj.activeSelf != enable)
        {
            obj.SetActive(enable);
        }
    }

    public static void SetEnable(Transform trans, bool enable)
    {
        // Works like the GameObject overload, applied to the transform's GameObject.
        if (trans.gameObject.activeSelf != enable)
        {
            trans.gameObject.SetActive(enable);
        }
    }
    
    // 以json格式反序列化文本资产。可解压。
    // 使用BZip2CompressTool解压缩。
    public static T DeserializeJsonFile<T>(string path, bool decompress = false)
    {
        // The asset must exist. Its bytes are optionally decompressed and then decoded as UTF-8
        // text before JsonTool deserializes them.
        TextAsset ta = ResourceCache.Load<TextAsset>(path, true);
        byte[] data = ta.bytes;
        byte[] unzipData = decompress ? BZip2CompressTool.Decompress(data) : data;

        return JsonTool.Deserialize<T>(Encoding.UTF8.GetString(unzipData));
    }
}
