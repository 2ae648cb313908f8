/*
 * A lazily created Unity component that persists across scenes and wraps the account server's HTTP
 * endpoints. These cover sign-in variants, sign-up, account lookup, the real-name ID check,
 * bindings and unbinding, link codes and logout. Each method builds a Hashtable body, serializes
 * it with Json.NET and posts it through ClientAPI, passing itself as the first argument. The
 * response code and parsed object come back in a lambda that copies selected fields into a
 * dictionary or result for the caller's callback. Code 0 means success and other server codes pass
 * through, while 8502 and 8000 are produced locally when reading a response fails.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace PELTARO
{
    public partial class ClientProtocol : MonoBehaviour
    {
        private static ClientProtocol mInstance;

        /// <summary>
        /// On first access this creates a GameObject marked DontDestroyOnLoad so the component
        /// survives scene loads, and later calls reuse it. The check takes no lock, and creating a
        /// GameObject needs Unity's main thread.
        /// </summary>
        public static ClientProtocol Instance
        {
            get
            {
                if (mInstance == null)
                {
                    var go = new GameObject("ClientProtocol");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<ClientProtocol>();
                }
                return mInstance;
            }
        }

        //插入推荐码信息  收集的时候要传递
        private void insertReferId(Hashtable table)
        {
            //从native获取信息
            string referralCode = PELTAROFramework.getNativeGlobalData(PELTAROFrameworkConstants.KEY_NATIVE_REFERRAL_CODE);
            // An empty or missing referral code is skipped, so the request then has no refercode
            // key at all rather than an empty one.
            if (!string.IsNullOrEmpty(referralCode))
            {
                Debug.Log("PELTAROReferral code:" + referralCode);
                // Hashtable.Add rejects a duplicate key, so this helper must run only once per
                // table.
                table.Add("refercode", referralCode);
            }
            else
            {
                Debug.Log("PELTAROReferral code is null");
            }
        }


        /**登录**/
        public void API_Signin(string type, string deviceId, string id, string token, System.Action<int, Dictionary<string, string>> cb, string session = null, string provider = null, string regcode = null)
        {
            // Every sign-in body starts with deviceId, a freshly generated trackingId and the
            // ad-tracking info from the header helper.
            Hashtable data = new Hashtable();
            data.Add("deviceId", deviceId);
            data.Add("trackingId", TrackingID.CreateNewTrackingID());
            data.Add("adtracking", PELTARO.ServiceHelper.GetHeaderInfo().addinfo);
            if (!string.IsNullOrEmpty(regcode))
            {
                data.Add("regcode", regcode);
            }
            this.insertReferId(data);

            // WeChat sends the token as a top-level transtoken and omits the auth block, so id and
            // provider are not sent. All other types send type, id, token and an optional provider
            // under auth.
            if(type == "wechat")
            {
                data.Add("transtoken", token);
            }
            else
            {
                Hashtable table = new Hashtable
                {
                    { "type", type },
                    { "id", id },
                    { "token", token },
                };

                if (!string.IsNullOrEmpty(provider))
                {
                    table.Add("provider",provider);   //可以为null
                }

                data.Add("auth", table);
            }

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            Debug.Log("signin post");
            ClientAPI.HttpPost(this, "signin", json, (code, info, ret) =>
            {
                var rdata = ret;
                var dict = new Dictionary<string, string>();
                // dict starts as the server's data object converted to string values. If data is
                // not an object or holds values that cannot become strings, the exception is
                // swallowed and dict stays empty.
                if (rdata != null)
                {
                    var val = rdata.GetValue("data");
                    if (val != null)
                    {
                        try
                        {
                            dict = (val as Newtonsoft.Json.Linq.JObject).ToObject<Dictionary<string, string>>();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // On success the session key, an optional isNew as text and fcm re-encoded as JSON
                // are added to dict. The server's data object must not already contain these keys,
                // since Dictionary.Add rejects duplicates.
                if (code == 0)
                {
                    string sessionKey = rdata["sessionKey"] as string;
                    LoginManager.Log("session key received");
                    dict.Add("sessionKey", sessionKey);
                    if (rdata.ContainsKey("isNew"))
                    {
                        dict.Add("isNew", rdata["isNew"].ToString());
                    }

                    if (rdata.ContainsKey("fcm"))
                    {
                        dict.Add("fcm", PELTARO.JsonHelper.jsonEncode(rdata["fcm"]));
                    }

                    cb(0, dict);
                }
                else
                {
                    // A failure still hands back the data fields parsed above, so cb gets an empty
                    // dictionary rather than null.
                    cb(code, dict);
                }
            }, session: session);
        }

        public void API_SigninV2(AuthData currentAuth, AuthData lastAuth, string deviceId, Action<int, Dictionary<string, object>> cb, string session = null, string regcode = null)
        {
            Hashtable data = new Hashtable();
            data.Add("deviceId", deviceId);
            data.Add("trackingId", TrackingID.CreateNewTrackingID());
            data.Add("adtracking", PELTARO.ServiceHelper.GetHeaderInfo().addinfo);
            if (!string.IsNullOrEmpty(regcode))
            {
                data.Add("regcode", regcode);
            }
            this.insertReferId(data);

            // When lastAuth is non-null, it is sent as auth and this currentAuth block moves to
            // passportAuth; otherwise currentAuth is sent as auth.
            Hashtable table = new Hashtable
            {
                { "type", currentAuth.type },
                { "id", currentAuth.id },
                { "token", currentAuth.token },
            };

            if (!string.IsNullOrEmpty(currentAuth.provider))
            {
                table.Add("provider", currentAuth.provider);   //可以为null
            }

            // 迁移账号流程,区分不同账号中的auth
            // 匹配的auth做登录认证,和passportAuth添加,passportAuth自动添加passcode进行认证
            // 迁移账号匹配失败，无法登陆，auth匹配有就直接登流程
            if (lastAuth != null)
            {
                data.Add("passportAuth", table);
                Hashtable agtable = new Hashtable
                {
                    { "type", lastAuth.type },
                    { "id", lastAuth.id },
                    { "token", lastAuth.token },
                };

                if (!string.IsNullOrEmpty(lastAuth.provider))
                {
                    agtable.Add("provider", lastAuth.provider);   //可以为null
                }
                data.Add("auth", agtable);
                Debug.Log($"Will sign in with auth: {lastAuth.type}, passportAuth: {table["type"]}");
            }
            else
            {
                data.Add("auth", table);
                Debug.Log($"Will sign in with auth: {table["type"]}");
            }
            

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            Debug.Log("signin post");
            ClientAPI.HttpPost(this, "signin", json, (code, info, ret) =>
            {
                var rdata = ret;
                var dict = new Dictionary<string, object>();
                if (rdata != null)
                {
                    var val = rdata.GetValue("data");
                    if (val != null)
                    {
                        try
                        {
                            // Values keep their JSON types as objects here, unlike API_Signin's
                            // string dictionary. A conversion failure is logged and leaves dict
                            // empty.
                            dict = (val as Newtonsoft.Json.Linq.JObject).ToObject<Dictionary<string, object>>();
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e);
                        }
                    }
                }
                if (code == 0)
                {
                    string sessionKey = rdata["sessionKey"] as string;
                    LoginManager.Log("session key received");
                    dict.Add("sessionKey", sessionKey);

                    if (rdata.ContainsKey("isNew"))
                    {
                        dict.Add("isNew", rdata["isNew"].ToString());
                    }

                    if (rdata.ContainsKey("fcm"))
                    {
                        dict.Add("fcm", PELTARO.JsonHelper.jsonEncode(rdata["fcm"]));
                    }
                    cb(0, dict);
                }
                else
                {
                    // On failure the server's error value is added under error, next to any data
                    // fields already parsed.
                    dict.Add("error", ret.GetValue("error"));
                    cb(code, dict);
                }
            }, session: session);
        }

        public void API_SigninTranscode(string deviceId, string transCode, System.Action<int, Dictionary<string, string>> cb)
        {
            // Forwards regcode as null explicitly, because the overload with optional parameters
            // lists regcode before cb.
            this.API_SigninTranscode(deviceId, transCode, null, cb);
        }

        public void API_SigninTranscode(string deviceId, string transCode, string regcode = null, System.Action<int, Dictionary<string, string>> cb = null)
        {
            // This body has no auth block and no ad-tracking. It holds deviceId, a new trackingId,
            // the transfer code as transtoken, an optional regcode and the referral code.
            Hashtable data = new Hashtable();
            data.Add("deviceId", deviceId);
            data.Add("trackingId", TrackingID.CreateNewTrackingID());
            data.Add("transtoken", transCode);
            if (!string.IsNullOrEmpty(regcode))
            {
                data.Add("regcode", regcode);
            }
            this.insertReferId(data);
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            ClientAPI.HttpPost(this, "signin", json, (code, info, ret) =>
            {
                var rdata = ret;
                // Success needs code 0, a response and a sessionKey. Anything else is reported
                // with a null dictionary, so code 0 without a sessionKey reaches cb as 0 with
                // null.
                if (code == 0 && rdata != null && rdata.ContainsKey("sessionKey"))
                {
                    string sessionKey = rdata["sessionKey"] as string;
                    LoginManager.Log("session key received");
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("sessionKey", sessionKey);
                    if (rdata.ContainsKey("isNew"))
                    {
                        dict.Add("isNew", rdata["isNew"].ToString());
                    }
                    cb(0, dict);
                }
                else
                {
                    cb(code, null);
                }
            });
        }

        internal void API_Presignin(string type, string deviceId, string id, string token, System.Action<int, Dictionary<string, string>> cb, string session = null, string provider = null)
        {
            // Posts the same auth block as sign-in to presignin, without ad-tracking, referral or
            // regcode fields.
            Hashtable data = new Hashtable();
            data.Add("deviceId", deviceId);
            data.Add("trackingId", TrackingID.CreateNewTrackingID());

            Hashtable table = new Hashtable
            {
                { "type", type },
                { "id", id },
                { "token", token }
            };
            if (!string.IsNullOrEmpty(provider))
            {
                table.Add("provider", provider);
            }
            data.Add("auth", table);

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            Debug.Log("presign post");

            ClientAPI.HttpPost(this, "presignin", json, (code, info, ret) =>
            {
                var rdata = ret;
                Dictionary<string, string> dict = new Dictionary<string, string>();
                Debug.Log("presign>>>>>>>>" + code);
                // Only keys present in the response are copied, with userId renamed to userid and
                // transfer to transtoken. A success can therefore carry an empty dictionary, while
                // a failure passes null.
                if (code == 0)
                {
                    if (rdata.ContainsKey("userId"))
                    {
                        dict.Add("userid", rdata["userId"].ToString());
                    }
                    if (rdata.ContainsKey("transfer"))
                    {
                        dict.Add("transtoken", rdata["transfer"].ToString());
                    }
                    cb(0, dict);
                }
                else
                {
                    cb(code, null);
                }
            }, session: session);
        }




        /**获取用户登录信息**/
        public void API_GetAccounts(System.Action<int, string, ILoginData> cb, string session = null, string usage = null)
        {
            // The branch depends on whether the stored login data already has a trackingId.
            // Without one, a POST sends a fresh trackingId and the parsed account is saved with
            // SaveAccount. With one, a GET with an empty JSON body fetches the account without
            // saving it. A non-empty usage travels in the dic argument under X-ACSDK-USAGE in both
            // branches.
            if (string.IsNullOrEmpty(LoginManager.instance.GetLoginData().trackingId))
            {
                Hashtable data = new Hashtable();
                data.Add("trackingId", TrackingID.CreateNewTrackingID());
                string jsonMsg = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                ClientAPI.HttpPost(this, "accounts/me", jsonMsg, (code, info, ret) =>
               {
                   if (code == 0)
                   {
                       ILoginData respData = null;
                       try
                       {
                           // The response is turned back into JSON text to deserialize it into
                           // LoginData. A failure in parsing or in SaveAccount reports 8502 and
                           // returns before the success callback.
                           string tempret = Newtonsoft.Json.JsonConvert.SerializeObject(ret);
                           respData = Newtonsoft.Json.JsonConvert.DeserializeObject<PELTARO.Login.LoginData>(tempret);
                           respData.SaveAccount();
                       }
                       catch (Exception e)
                       {
                           Debug.Log("parser logindata eror:" + e.Message + " " + e.StackTrace);
                           cb(8502, null, null);
                           return;
                       }
                       cb(code, null, respData);
                   }
                   else
                   {
                       cb(code, null, null);
                   }
               }, session: session, dic: !string.IsNullOrEmpty(usage) ? new Dictionary<string, string> { { "X-ACSDK-USAGE", usage } } : null);
            }
            else
            {
                string jsonmsg = "{}";
                ClientAPI.HttpGet(this, "accounts/me", jsonmsg, (code, info, ret) =>
                {
                    if (code == 0)
                    {
                        ILoginData respData = null;
                        try
                        {
                            string tempret = Newtonsoft.Json.JsonConvert.SerializeObject(ret);
                            // Same round trip as the POST branch, but there is no SaveAccount call
                            // here.
                            respData = Newtonsoft.Json.JsonConvert.DeserializeObject<PELTARO.Login.LoginData>(tempret);
                        }
                        catch (Exception e)
                        {
                            Debug.Log("parser logindata eror:" + e.Message + " " + e.StackTrace);
                            cb(8502, null, null);
                            return;
                        }
                        cb(code, null, respData);
                    }
                    else
                    {
                        cb(code, null, null);
                    }
                }, session: session, dic: !string.IsNullOrEmpty(usage) ? new Dictionary<string, string> { { "X-ACSDK-USAGE", usage } } : null);
            }
        }

        /// <summary>
        /// 验证登录用户实名信息
        /// </summary>
        /// <param name="name">用户姓名</param>
        /// <param name="id">身份证id</param>
        /// <param name="callback">成功只返回一个值，0，表示第一次验证； 8540 表示已经验证，8541 表示该证件被其他pid验证过</param>
        public void API_IdCard(string name, string id, Action<APIResult<int>> callback)
        {
            Hashtable data = new Hashtable();
            data.Add("name", name);
            data.Add("id", id);
            // The body holds only the name and the ID number.
            ClientAPI.HttpPost(this, "accounts/me/idcard", PELTARO.JsonHelper.jsonEncode(data), (code, info, ret) =>
            {
                // Code 0 with a success key, and the codes 8540 and 8541, all count as success.
                // The value is 0 in the first case and the server code otherwise, so callers tell
                // the three apart by that value.
                if (code == 0)
                {
                    if (ret.ContainsKey("success"))
                    {
                        bool success = (bool)ret["success"];
                        callback?.Invoke(APIResult<int>.Success(0));
                    }
                    else
                    {
                        // Code 0 without a success key is reported as DevError with value 0.
                        callback?.Invoke(APIResult<int>.Error(APICommonError.DevError, null, 0));
                    }
                }
                else
                {
                    if (code == 8540)
                    {
                        callback?.Invoke(APIResult<int>.Success(code));
                    }
                    else if (code == 8541)
                    {
                        callback?.Invoke(APIResult<int>.Success(code));
                    }
                    else
                    {
                        // Every other code maps to NetworkError and keeps the server code as the
                        // value.
                        callback?.Invoke(APIResult<int>.Error(APICommonError.NetworkError, null, code));
                    }
                }
            });
        }


        public void API_SignUp(string deviceId, string username, string pwd, System.Action<int,Dictionary<string, string>> cb)
        {
            Hashtable data = new Hashtable();
            data.Add("deviceId", deviceId);
            data.Add("trackingId", TrackingID.CreateNewTrackingID());
            data.Add("adtracking", PELTARO.ServiceHelper.GetHeaderInfo().addinfo);
            this.insertReferId(data);

            // The auth type is always username, with the name as id and the password as token.
            Hashtable table = new Hashtable
            {
                { "type", "username" },
                { "id", username },
                { "token", pwd },
            };
            data.Add("auth", table);

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            Debug.Log("Signup post");
            ClientAPI.HttpPost(this, "signup", json, (code, info, ret) =>
            {
                var rdata = ret;
                var dict = new Dictionary<string, string>();
                if (code == 0)
                {
                    string sessionKey = rdata["sessionKey"] as string;
                    LoginManager.Log("session key received");
                    dict.Add("sessionKey", sessionKey);
                    if (rdata.ContainsKey("isNew"))
                    {
                        dict.Add("isNew", rdata["isNew"].ToString());
                    }

                    if (rdata.ContainsKey("fcm"))
                    {
                        dict.Add("fcm", PELTARO.JsonHelper.jsonEncode(rdata["fcm"]));
                    }

                    cb(0, dict);
                }
                else
                {
                    // A failure passes a null dictionary, unlike API_Signin, which passes an empty
                    // one.
                    cb(code,null);
                }
            });
        }

        public void API_Bindings(AuthData currentAuth, AuthData lastAuth, bool istranstoken, System.Action<int, Dictionary<string,string>> cb)
        {
            // Uses the same auth and passportAuth placement as API_SigninV2.
            Hashtable data = new Hashtable();
            Hashtable table = new Hashtable
            {
                { "type", currentAuth.type },
                { "id", currentAuth.id },
                { "token", currentAuth.token },
            };
            if (!string.IsNullOrEmpty(currentAuth.provider))
            {
                table.Add("provider", currentAuth.provider);   //可以微空，wechat...,gsignin,fsignin
            }
            if (lastAuth != null)
            {
                data.Add("passportAuth", table);
                Hashtable agtable = new Hashtable
                {
                    { "type", lastAuth.type },
                    { "id", lastAuth.id },
                    { "token", lastAuth.token },
                };
                if (!string.IsNullOrEmpty(lastAuth.provider))
                {
                    agtable.Add("provider", lastAuth.provider);   //可以微空，wechat...,gsignin,fsignin
                }
                data.Add("auth", agtable);
                Debug.Log($"Will bind with auth: {lastAuth.type}, passportAuth: {table["type"]}");
            }
            else
            {
                data.Add("auth", table);
                Debug.Log($"Will bind with auth: {table["type"]}");
            }

            // istranstoken goes out as a boolean field named transtoken. It also decides below
            // which response fields are added to dict.
            data.Add("transtoken", istranstoken);

            var jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            ClientAPI.HttpPost(this, "accounts/me/bindings", jsonData, (code, info, ret) =>
            {
                var rdata = ret;
                Newtonsoft.Json.Linq.JObject adata = null;  //我关联的账号信息
                string adtoken = "";
                // From the response's auth object only transfer is kept, in adtoken; the object
                // itself is later serialized back into dict.
                if (rdata.Contains("auth"))
                {
                    adata = rdata["auth"] as Newtonsoft.Json.Linq.JObject;
                    if (adata != null) {
                        Newtonsoft.Json.Linq.JToken token;
                        string atype = "";
                        if (adata.TryGetValue("type", out token))
                        {
                            atype = token.ToString();
                        }
                        string aid = "";
                        if (adata.TryGetValue("id", out token))
                        {
                            aid = token.ToString();
                        }
                        if (adata.TryGetValue("transfer", out token))
                        {
                            adtoken = token.ToString();
                        }
                    }
                }
                Dictionary<string, string> dict = new Dictionary<string, string>();
                var val = rdata.GetValue("data");
                if (val != null)
                {
                    try
                    {
                        // Data values are flattened to strings with ToString, so a nested object
                        // becomes its JSON text. A null value throws at ToString; the error is
                        // logged and the pairs already copied stay in dict.
                        var datadic = (val as Newtonsoft.Json.Linq.JObject).ToObject<Dictionary<string, object>>();
                        foreach (KeyValuePair<string, object> keyValuePair in datadic)
                        {
                            dict.Add(keyValuePair.Key, keyValuePair.Value.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
                // With istranstoken, the top-level transfer value replaces adtoken, and transtoken
                // and auth are added whenever present, whatever the code. Without it, auth is
                // added only on success, as the text null when the response had no auth object.
                if (istranstoken)
                {
                    adtoken = ret["transfer"] as string;
                    Debug.Log("transtoken received:" + (adtoken != null));
                    if (adtoken != null)
                    {
                        dict.Add("transtoken", adtoken);
                    }
                    if (adata != null) {
                        dict.Add("auth", Newtonsoft.Json.JsonConvert.SerializeObject(adata));
                    }
                    if (code == 0)
                    {
                        cb(code, dict);
                    }
                    else
                    {
                        cb(code, dict);
                    }
                }
                else
                {
                    if (code == 0)
                    {
                        dict.Add("auth", Newtonsoft.Json.JsonConvert.SerializeObject(adata));
                        cb(code, dict);
                    }
                    else
                    {
                        cb(code, dict);
                    }
                }
            });
        }

        /**生成转移token**/
        public void API_BindingsTranstoken(System.Action<int, string, string> cb)
        {
            Hashtable data = new Hashtable();
            // Json.NET writes the null entry as "auth": null, so the body asks only for a transfer
            // token with no credential.
            data.Add("auth", null);
            data.Add("transtoken", true);   //存储新生成的token

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            ClientAPI.HttpPost(this, "accounts/me/bindings", json, (code, info, ret) =>
            {
                if (code == 0)
                {
                    try
                    {
                        // Success passes the transfer value as the third argument, null when it is
                        // absent. A read failure reports 8000 with the exception message in that
                        // same argument.
                        string transtoken = ret["transfer"] as string;
                        Debug.Log("transfer code received:" + (transtoken != null));
                        cb(0, null, transtoken);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message + e.StackTrace);
                        cb(8000, null, e.Message);
                    }
                }
                else
                {
                    cb(code, null, null);
                }
            });
        }

        /**解绑**/
        public void API_Unbind(string type,string uid, System.Action<int, Dictionary<string,string>, string> cb, string transtoken = null)
        {
            Hashtable data = new Hashtable();
            // The auth block carries only type and id, without a token, and transtoken is included
            // only when it is non-empty.
            data.Add("auth", new Hashtable
                {
                    { "type", type},
                    { "id",uid }
                });
            if (!string.IsNullOrEmpty(transtoken))
            {
                data.Add("transtoken", transtoken);
            }
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);

            ClientAPI.HttpPost(this, "accounts/me/bindings/unbind", json, (code, info, ret) =>
            {
                // Both branches return only the code; cb never receives a dictionary or message.
                if (code == 0)
                {
                    cb(code, null, null);
                }
                else
                {
                    cb(code, null, null);
                }
            });
        }

        public void API_Link(System.Action<int, string, string> cb)
        {
            Hashtable data = new Hashtable();
            // Action create asks the link endpoint for a new link code.
            data.Add("action", "create");

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            ClientAPI.HttpPost(this, "accounts/me/link", json, (code, info, ret) =>
            {
                if (code == 0)
                {
                    try
                    {
                        // The link code comes back as the third argument, and a read failure
                        // reports 8000 with the exception message there instead.
                        string linkcode = ret["linkcode"] as string;

                        cb(0, null, linkcode);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message + " " + e.StackTrace);
                        cb(8000, null, e.Message);
                    }
                }
                else
                {
                    cb(code, null, null);
                }
            });
        }

        public void API_LinkApply(string linkcode, System.Action<int, string, string> cb)
        {
            // Sends action apply with the given link code. The response's transfer value is
            // returned as the third argument, and any non-zero code gives null.
            Hashtable data = new Hashtable();
            data.Add("action", "apply");
            data.Add("linkcode", linkcode);

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            ClientAPI.HttpPost(this, "accounts/me/link", json, (code, info, ret) =>
            {
                if (code == 0)
                {
                    string transtoken = ret["transfer"] as string;
                    cb(0, null, transtoken);
                }
                else
                {
                    cb(code, null, null);
                }
            });
        }


        /**登出**/
        public void API_Logout()
        {
            // The result is only logged, and no callback reports it to the caller.
            string json = "{}";
            ClientAPI.HttpPost(this, "logout", json, (code, info, ret) =>
            {
                if (code == 0)
                {
                    Debug.Log("logout success");
                }
                else
                {
                    Debug.Log("logout error:" + code);
                }
            });
        }

    }
}
