/*
 * Redeems a code for the logged-in user by POSTing it to a redeem server chosen by network region,
 * then checks the reply before handing it back. Init must run first: it picks the server URL,
 * keeps it in step with network-location events, and builds the RSA helper that checks the
 * X-PELTARO-SIG header. The Task-returning redeem sends the request, checks the signature, checks
 * that the code and user id come back unchanged, and maps error codes through MapResultCode. The
 * callback overload only awaits it and forwards the result.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PELTARO.Service
{
    /// <summary>
    /// Payload of a successful redemption; redeem compares code.code and code.userId against the
    /// request before returning it.
    /// </summary>
    public class RedeemResult
    {
        public RedeemCodeInfo code;
        public string guid;
    }
    public class RedeemCodeInfo
    {
        public string code;
        // 口令类型 1一次性码 2永久码 3强制绑定一次性码
        public string type;
        // 口令内容
        public string content;
        // 口令开始生效时间
        public int validFrom;
        // 口令失效的时间
        public int validTo;
        // 码的有效天数，天
        public int duration;
        // 码的分组
        public string group;

        public string userId;
    }

    public static class PELTARORedeemService
    {
        // 返回响应头中的认证header
        const string HEADER_X_PELTARO_SIG = "X-PELTARO-SIG";
        /// <summary>
        /// Set as Init's first step, so a second Init call returns at once; redeem refuses to run
        /// while it is false.
        /// </summary>
        static bool s_inited = false;

        // CIS平台大厅兑换码服务
        static string s_url;

        /// <summary>
        /// Built in Init from three key parts, the middle one reversed, and used to check the
        /// response signature header.
        /// </summary>
        static RSAHelper s_rsa;

        static PELTARORedeemService()
        {

        }

        public static void Init()
        {
            if (s_inited)
                return;
            s_inited = true;
            s_url = PELTAROServerConfig.currentConfig.REDEEM_SERVER_GLOBAL;
            // Later location changes retarget s_url; the call below applies the DNS checker's
            // current result straight away.
            SingletonMonoBehaviourClass<NetworkManager>.instance.evtNetworkLocationChanged += onNetworkLocationChange;
            onNetworkLocationChange(SingletonMonoBehaviourClass<DnsChecker>.instance.result);

            s_rsa = new RSAHelper(PELTAROServerConfig.PKEY_P0 + Helper.reverse(PELTAROServerConfig.PKEY_P1) + PELTAROServerConfig.PKEY_P2);
        }
        /// <summary>
        /// Only China and Global change the URL; any other result leaves s_url as it was, so Init's
        /// global default stays in place.
        /// </summary>
        static void onNetworkLocationChange(DnsLocationDetector.ResultEnum obj)
        {
            if (obj == DnsLocationDetector.ResultEnum.China)
            {
                s_url = PELTAROServerConfig.currentConfig.REDEEM_SERVER_CHINA;
            } 
            else if (obj == DnsLocationDetector.ResultEnum.Global)
            {
                s_url = PELTAROServerConfig.currentConfig.REDEEM_SERVER_GLOBAL;
            }
        }

        /// <summary>
        /// Folds some server codes into client codes: 100 or 101 give -10010, 102 or 116 give
        /// -10011, and anything else, -1 included, is returned unchanged; e.g. 116 becomes -10011
        /// while 205 stays 205.
        /// </summary>
        static long MapResultCode(long code)
        {
            if (code == 100 || code == 101)
            {
                return -10010;
            }else if (code == 116 || code == 102)
            {
                return -10011;
            }else if (code == -1)
            {
                return -1;
            }
            return code;
        } 
        //兑换
        public static async void redeem(string code, Action<APIResult<RedeemResult>> callback,string userId = null)
        {
            // Awaits the Task overload and passes its result to the callback, which may be null.
            var res = await redeem(code, userId);
            callback?.Invoke(res);
        }

        public static async System.Threading.Tasks.Task<APIResult<RedeemResult>> redeem(string code,string userId=null)
        {
            if (!s_inited)
            {
                return APIResult<RedeemResult>.Error(APICommonError.DevError, "not inited");
            }

            if (string.IsNullOrEmpty(code))
            {
                return APIResult<RedeemResult>.Error(APICommonError.ParamInvalid, "code is empty");
            }

            // Falls back to the global server when s_url is null.
            string url_prefix = s_url ?? PELTAROServerConfig.currentConfig.REDEEM_SERVER_GLOBAL;
            Hashtable JSON = new Hashtable();
            JSON.Add("codestring", code);
            try {
                var req = PELTAROWebRequest.CreatePELTARORequest("DoRedeem", "POST", url_prefix + "v2/code", JsonHelper.jsonEncode(JSON));
                // The request carries the logged-in user's id; a caller-supplied userId that
                // differs is refused before anything is sent.
                if (!string.IsNullOrEmpty(userId) && req.PELTAROUserId != userId)
                {
                    return APIResult<RedeemResult>.Error(APICommonError.DevError, "account not match");
                }
                if (String.IsNullOrEmpty(req.PELTAROUserId)) {
                    return APIResult<RedeemResult>.Error(APICommonError.NeedLogin, "user invalid");
                }

                // Only 200 and 202 are read as replies; any other status returns -10004 carrying
                // the HTTP status code.
                var response = await req.sendAsync();
                //兼容202
                if (response.responseCode == 200 || response.responseCode == 202)
                {
                    
                    //请求结果验证
                    string sig = null;
                    // The signature covers the response text; a missing header is treated the same
                    // as a bad one, so unsigned replies are turned away.
                    if (response.responseHeader.TryGetValue(HEADER_X_PELTARO_SIG, out sig))
                    {
                        if (!s_rsa.VerifyData(response.Text, sig))
                        {
                            Delegater.LogEvent("PELTARORedeem", "failed", "siginvalid");
                            return  APIResult<RedeemResult>.Error(APICommonError.SigInvalid);
                        }
                    }else{
                        Delegater.LogEvent("PELTARORedeem", "failed", "signull");
                        return APIResult<RedeemResult>.Error(APICommonError.SigInvalid);
                    }

                    APIResult<RedeemResult> res = null;
                    if (response.ParseData(ref res))
                    {
                        var rData = res?.data;
                        var code_info = rData?.code;
                        // The code and user id sent back must match this request, so a validly
                        // signed reply for another code or account is refused.
                        if (code_info != null)
                        {
                            //验证结果正确性
                            if (code_info.code != code)
                            {
                                Delegater.LogEvent("PELTARORedeem", "failed", "siginvalid_1");
                                return APIResult<RedeemResult>.Error(APICommonError.SigInvalid);
                            }
                            if (code_info.userId != req.PELTAROUserId)
                            {
                                Delegater.LogEvent("PELTARORedeem", "failed", "siginvalid_2");
                                return APIResult<RedeemResult>.Error(APICommonError.SigInvalid);
                            }
                        }

                        // For failures the server's own error code is kept in rawcode and the
                        // error's code is replaced by MapResultCode's value before the parsed
                        // result is returned.
                        if (!res.success)
                        {
                            var error = res.error;
                            Delegater.LogEvent("PELTARORedeem", "error", error?.message);
                            if (error == null) error = APIError.create(APICommonError.Unknown);
                            long raw_code = error.code;
                            error.code = MapResultCode(raw_code);
                            error.rawcode = raw_code;
                            return res;
                        }

                        
                    }else{
                        Delegater.LogEvent("PELTARORedeem", "failed", "parse_err");
                        return APIResult<RedeemResult>.Error(APICommonError.DevError, "data parse failed");
                    }

                    return res;
                }
                else
                {
                    //响应出错
                    return APIResult<RedeemResult>.Error(-10004L,null,(int)response.responseCode);
                }
            }catch(Exception  e)
            {
                Delegater.LogEvent("PELTARORedeem", "exception", e?.Message?.Replace(" ","_"));
                // Errors thrown while building, sending or reading the request end here as -10010,
                // the same code MapResultCode gives for 100 and 101.
                return APIResult<RedeemResult>.Error(-10010L, "Exception:"+e.Message);
            }
        }
    }

}
