/*
 * Validates mainland Chinese resident ID numbers and derives area code, birth date, gender and age
 * from them. ExplodeIDNumber does all parsing and checking and returns a ChinaIDValidateResult,
 * while the other public methods either reduce that result to a bool or pass its birthday string
 * on to CalcIDAge. No state is shared between calls; the lookup tables are rebuilt on each parse.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

public class ChinaIDVerifier
{
    /// <summary>
    /// Accepts exactly 15 digits, exactly 18 digits, or 17 digits followed by a digit, X or x,
    /// after trimming.
    /// </summary>
    static Regex idRule = new Regex("^(^\\d{15}$|^\\d{18}$|^\\d{17}(\\d|X|x))$");
    /// <summary>
    /// 解析身份证
    /// </summary>
    /// <param name="certificateNo"></param>
    public static ChinaIDValidateResult ExplodeIDNumber(string certificateNo)
    {
        // Trimming first lets surrounding whitespace pass the anchored pattern.
        certificateNo = certificateNo.Trim();
        if (!idRule.IsMatch(certificateNo))//格式不正确
        {
            return new ChinaIDValidateResult() { valid = false, area = "", birthday = "", gender = "" };
        }
        // 15-digit numbers pass the format check but are always reported invalid here.
        if (certificateNo.Length == 15)//15位数身份证
        {
            return new ChinaIDValidateResult() { valid = false, area = "", birthday = "", gender = "" };
        }
        else if (certificateNo.Length == 18)//18位
        {
            // The 18-digit layout is a 6-digit area code, an 8-digit yyyyMMdd birth date, a
            // 3-digit sequence whose parity gives gender, and one check character.
            string aid = certificateNo.Substring(0, 6);
            string birthdayText = certificateNo.Substring(6, 8);
            string genderText = certificateNo.Substring(14, 3);
            string checkBit = certificateNo.Substring(17);

            Dictionary<string, string> areaDic = new Dictionary<string, string>();
            areaDic.Add("11", "北京");
            areaDic.Add("12", "天津");
            areaDic.Add("13", "河北");
            areaDic.Add("14", "山西");
            areaDic.Add("15", "内蒙古");
            areaDic.Add("21", "辽宁");
            areaDic.Add("22", "吉林");
            areaDic.Add("23", "黑龙江");
            areaDic.Add("31", "上海");
            areaDic.Add("32", "江苏");
            areaDic.Add("33", "浙江");
            areaDic.Add("34", "安徽");
            areaDic.Add("35", "福建");
            areaDic.Add("36", "江西");
            areaDic.Add("37", "山东");
            areaDic.Add("41", "河南");
            areaDic.Add("42", "湖北 ");
            areaDic.Add("43", "湖南");
            areaDic.Add("44", "广东");
            areaDic.Add("45", "广西");
            areaDic.Add("46", "海南");
            areaDic.Add("50", "重庆");
            areaDic.Add("51", "四川");
            areaDic.Add("52", "贵州");
            areaDic.Add("53", "云南");
            areaDic.Add("54", "西藏 ");
            areaDic.Add("61", "陕西");
            areaDic.Add("62", "甘肃");
            areaDic.Add("63", "青海");
            areaDic.Add("64", "宁夏");
            areaDic.Add("65", "新疆");
            areaDic.Add("71", "台湾");
            areaDic.Add("81", "香港");
            areaDic.Add("82", "澳门");
            areaDic.Add("91", "国外");

            // Only the first two digits are checked against the keys below; the dictionary values
            // are never returned, and the result's area is the full 6-digit prefix.
            if (areaDic.ContainsKey(aid.Substring(0, 2)))
            {
                string y = birthdayText.Substring(0, 4);
                string m = birthdayText.Substring(4, 2);
                string d = birthdayText.Substring(6);
                DateTime birthTime;
                // Rebuilding the date as y-m-d lets TryParse reject impossible dates such as month
                // 13 or day 32.
                if (!DateTime.TryParse(y + "-" + m + "-" + d, out birthTime))
                {
                    return new ChinaIDValidateResult() { valid = false, area = "", birthday = "", gender = "" };
                }
                // The check value is the weighted sum of the first 17 digits mod 11, used as an
                // index into ValideCode. For example, a sum of 189 gives 189 % 11 = 2, so the last
                // character must be 10, which is written as X.
                int[] W = new int[] { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
                int[] ValideCode = new int[] { 1, 0, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
                int sum = 0;
                int[] chars = new int[certificateNo.Length];
                for (int i = 0; i < chars.Length; i++)
                {
                    // X is mapped to 10 so it can be compared with ValideCode entries; it only
                    // appears in the last position because of the regex.
                    if (certificateNo[i] == 'x' || certificateNo[i] == 'X')
                    {
                        chars[i] = 10;
                    }
                    else
                    {
                        chars[i] = certificateNo[i] - '0';
                    }
                }
                for (int i = 0; i < 17; i++)
                {
                    sum += W[i] * chars[i];
                }

                int result = sum % 11;
                if (chars[17] == ValideCode[result])
                {
                    string gender = "M";
                    // An odd sequence number gives M and an even one gives F; for example, "123"
                    // gives M.
                    if (int.Parse(genderText) % 2 == 0)
                    {
                        gender = "F";
                    }
                    return new ChinaIDValidateResult() { valid = true, area = aid, birthday = y + "-" + m + "-" + d, gender = gender };
                }
            }
        }
        return new ChinaIDValidateResult() { valid = false, area = "", birthday = "", gender = "" };
    }

    public async Task<bool> CheckIDNumberLocal(string idNumber)
    {
        ChinaIDValidateResult valid = ExplodeIDNumber(idNumber);
        if (!valid.valid)
        {
            return false;
        }
        return true;
    }

    public static int CalcAge(string id)
    {
        // Invalid or 15-digit numbers yield an age of 0.
        ChinaIDValidateResult info = ExplodeIDNumber(id);
        if (info.valid)
        {
            return CalcIDAge(info.birthday);
        }
        return 0;
    }

    static int CalcIDAge(string birthdaystr)
    {
        // The birthday string comes from ExplodeIDNumber, which has already checked it with
        // TryParse.
        DateTime birthday = DateTime.Parse(birthdaystr);
        DateTime now = DateTime.Now;
        int age = now.Year - birthday.Year;
        // The age is lowered by one if this year's birthday has not been reached yet. For example,
        // with a birth month 5, day 20, a current date of month 5, day 19 and a year gap of 24,
        // the result is 23.
        if (now.Month < birthday.Month || (now.Month == birthday.Month && now.Day < birthday.Day))
            age--;
        return age;
    }


    public static bool CheckIDNumberValidLocal(string idNumber)
    {
        ChinaIDValidateResult valid = ExplodeIDNumber(idNumber);
        if (!valid.valid)
        {
            return false;
        }
        return true;
    }
}
