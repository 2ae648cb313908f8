/*
 * Keeps the login state (a relogin flag with its data, plus the account table) as one JSON string
 * in PlayerPrefs and tells which login providers the account has bound. LoadAccountData restores
 * that string or returns an empty instance, and SaveAccount writes the whole object back. The
 * provider queries look up keys in AccountData.ProviderData, derived from the SDK info that
 * LoginManager gives for a login type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace PELTARO
{
    [Serializable]
    public class LoginDataV1 : ILoginData
    {
        public bool Flag_Relogin = false; //重登开关，表明账户是否被绑定过，如果绑定过则需要重新登录
        public Hashtable reloginData; //重登所需数据
        public _accountDBTable_ AccountData; //账户库表数据,可能为空

        /// <summary>
        /// This single PlayerPrefs key is written by SaveAccount and read by LoadAccountData.
        /// </summary>
        private const string DATA_KEY = "_CISLOGINACCOUNT";

        public LoginDataV1() { }

        /// <summary>
        /// 返回AccountData序列化成字符串的信息
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the account table is serialized, not the relogin fields, and a null table gives
            // the text null.
            return JsonConvert.SerializeObject(AccountData);
        }

        public void SetAccountData(_accountDBTable_ accountData)
        {
            AccountData = accountData;
        }

        public void ClearAccountData()
        {
            this.AccountData = null;
            // Saving at once removes the stored table while keeping the relogin fields.
            this.SaveAccount();
        }

        /// <summary>
        /// 保存账户数据
        /// </summary>
        public void SaveAccount()
        {
            // Writes every serializable member, including Flag_Relogin and reloginData, while
            // auths is skipped because of JsonIgnore.
            var str = JsonConvert.SerializeObject(this);
            PlayerPrefs.SetString(DATA_KEY, str);
            LoginManager.Log("保存账号数据成功!");
        }

        /// <summary>
        /// 加载账户数据
        /// </summary>
        /// <returns></returns>
        public static LoginDataV1 LoadAccountData()
        {
            string jsonStr = PlayerPrefs.GetString(DATA_KEY, "");
            LoginManager.Log(jsonStr);

            if (string.IsNullOrEmpty(jsonStr))
            {
                LoginManager.Log("无账号存档数据");
                // When no entry is saved, the instance returned has a null AccountData, so a table
                // must be set before the provider queries below run.
                return new LoginDataV1();
            }

            var result = JsonConvert.DeserializeObject<LoginDataV1>(jsonStr);
            if (result.AccountData == null)
            {
                LoginManager.Log("读取账号数据完成 无存档");
            }
            else
            {
                LoginManager.Log("读取账号数据完成 存在存档" + result.AccountData);
            }
            return result;
        }

        /// <summary>
        /// 传的是LoginType;传入sdk登录类型，判断对应SDK是否验证过并保存到存档源
        /// </summary>
        /// <param name="sdkenum"></param>
        /// <returns></returns>
        public bool IsSDKauthed(LoginSDKEnum sdkenum)
        {
            //获取sdk平台登录的相关参数
            LoginSDKInfo sdkInfo = LoginManager.instance.GetSDKInfo(sdkenum);
            if (sdkInfo == null)
            {
                return false;
            }

            // Keys are matched in lower case, so a PTYPE of ABC is looked up as abc. For YiJie SDK
            // info the channel name is used as given instead.
            var ptype = sdkInfo.PTYPE.ToLower();

            //进入判断是否SDK授权过
            if (sdkInfo is YiJieLoginSDKInfo)
            {
                ptype = (sdkInfo as YiJieLoginSDKInfo).GetChannelName();
            }

            // Any entry under the key counts as authorised, whatever its value.
            if (AccountData.ProviderData.ContainsKey(ptype))
            {
                return true;
            }
            else
            {
                LoginManager.Log("ProviderData为空" + ptype);
                return false;
            }


        }

        /// <summary>
        /// 传的是LoginType
        /// </summary>
        /// <param name="sdkenum"></param>
        /// <returns></returns>
        public string GetSDKauthUserId(LoginSDKEnum sdkenum)
        {
            LoginSDKInfo sdkinfo = LoginManager.instance.GetSDKInfo(sdkenum);
            if (sdkinfo == null)
            {
                return "";
            }

            // Here the key comes from ConvertPTYPE with a null second argument, lower-cased,
            // rather than from PTYPE as in IsSDKauthed.
            var ptype = LoginManager.LoginImplV1.ConvertPTYPE(sdkinfo, null).ToLower();

            if (sdkinfo is YiJieLoginSDKInfo)
            {
                ptype = (sdkinfo as YiJieLoginSDKInfo).GetChannelName();
            }

            // The key is indexed without a ContainsKey check, so callers should confirm the
            // provider with IsSDKauthed first.
            AuthProviderData data = AccountData.ProviderData[ptype];

            return data.Id;

        }


        /// <summary>
        /// 获取已登录过的SDK类型
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllAuthedSDKType()
        {

            List<string> result = new List<string>();
            // An account with no bound providers gives an empty list.
            foreach (var t in AccountData.ProviderData)
            {
                result.Add(t.Key);
            }

            return result;
        }

        /// <summary>
        /// 没有任何绑定
        /// </summary>
        /// <returns>The no binding info.</returns>
        public bool HasNoBindingInfo()
        {
            // AccountData must be set before this is called.
            return AccountData.ProviderData.Count == 0;
        }


        #region 兼容老代码

        /// <summary>
        /// 兼容，ProviderData仅支持部分老支持的类型
        /// </summary>
        [JsonIgnore]
        public List<AuthData> auths
        {
            // This is always null, so QueryAuthData always returns null.
            get { return null; }
        }

        public string userId { get; private set; }
        public string trackingId { get; private set; }
        public LoginSessionData session { get; set; }
        public LoginFCMData fcm { get; set; }
        #endregion
        /// <summary>
        /// 不再使用
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// 兼容
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public AuthData QueryAuthData(string type)
        {
            if (auths == null || auths.Count == 0) return null;
            foreach (var data in auths)
            {
                if (type == data.type)
                {
                    return data;
                }
            }
            return null;
        }


    }
}
