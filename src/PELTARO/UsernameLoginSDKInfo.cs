/*
 * Checks a user name and password locally against fixed patterns and caches them for later
 * submission, with no network or native call. Init reports success at once. Login clears the
 * cached pair and validates the "userid" and "token" entries of its input in order. It stops at
 * the first failure with an error code and stores both values only when all checks pass. GetToken
 * then returns them as JSON.
 */
using System;
using System.Text.RegularExpressions;

using System.Collections;

namespace PELTARO
{

   


    public class UsernameLoginSDKInfo : LoginSDKInfo
    {
        public UsernameLoginSDKInfo()
            : base(LoginSDKEnum.UsernameLoginSDKInfo) 
        {
            AvailablePlatform = (int)PlatformOption.iOS | (int)PlatformOption.Android;
            AvailableType = (int)SDKSysVersionOption.Normal;
        }

        public override string PTYPE { get { return "username"; } }
        public override bool ForceVerify { get { return false; } }

        public override string PNAME { get { return "账号"; } }

        internal override void Init(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            //账户系统本身就空初始化逻辑，无需执行实际工作
            cb(this, ResultEnum.Ok, null);
            return;
        }

        /// <summary>
        /// Wraps an APIError under "error" so callers get it in the callback's data; a null error
        /// stays null.
        /// </summary>
        static Hashtable getErrorData(APIError error)
        {
            if(error==null)
            {
                return null;
            }
            Hashtable data = new Hashtable();
            data.Add("error",error);
            return data;
        }

        string m_userid;
        string m_pwd;
        /// <summary>
        /// The password must be at least six characters, all in the 7-bit ASCII range; "abc123"
        /// matches, "abc12" does not.
        /// </summary>
        static System.Text.RegularExpressions.Regex s_regPwd = new System.Text.RegularExpressions.Regex(@"^[\x00-\x7F]{6,}$");
        /// <summary>
        /// The user id must be 6 to 20 letters, digits or dots, not starting or ending with a dot;
        /// "ab.cd1" matches, "ab.c." and "abcd" do not.
        /// </summary>
        static System.Text.RegularExpressions.Regex s_regUserId = new System.Text.RegularExpressions.Regex(@"^[0-9a-zA-Z][0-9a-zA-Z.]{4,18}[0-9a-zA-Z]$");


        public override void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            // Cleared first so that a failed attempt never leaves an earlier pair for GetToken.
            m_userid = null;
            m_pwd = null;
            if (data == null)
            {
                if (cb != null)
                {
                    cb(this, ResultEnum.Failed, getErrorData(APIError.create(APICommonError.DevError, "param null", 0)));
                }
                return;
            }

            string originaluserid = (string)data.GetValue("userid");
            string originaltoken = (string)data.GetValue("token");

            // Checks run in this order, so a missing user id reports 8310 even when the password
            // is also bad.
            if(string.IsNullOrEmpty(originaluserid))
            {
                if (cb != null)
                {
                    cb(this, ResultEnum.Failed, getErrorData(APIError.create(8310, "username null", 0)));
                }
                return;
            }

            if(!s_regUserId.IsMatch(originaluserid))
            {
                if (cb != null)
                {
                    cb(this, ResultEnum.Failed, getErrorData(APIError.create(8311, "username invalid", 0)));
                }
                return;
            }

            if(string.IsNullOrEmpty(originaltoken))
            {
                if (cb != null)
                {
                    cb(this, ResultEnum.Failed, getErrorData(APIError.create(8312, "pwd null", 0)));
                }
                return;
            }

            if(!s_regPwd.IsMatch(originaltoken))
            {
                if (cb != null)
                {
                    cb(this, ResultEnum.Failed, getErrorData(APIError.create(8313, "pwd invalid", 0)));
                }
                return;
            }
                    

            this.m_userid = originaluserid;
            this.m_pwd = originaltoken;


            if (cb != null)
            {
                cb(this, ResultEnum.Ok, null);
            }

      


        }



        public override string GetToken(Hashtable data = null)
        {
            Hashtable tokenData = new Hashtable();
            tokenData.Add("id",this.m_userid);
            tokenData.Add("token",this.m_pwd);
            // Both values are null after a failed Login, since Login clears them first.
            return Newtonsoft.Json.JsonConvert.SerializeObject(tokenData);
        }
    }
}
