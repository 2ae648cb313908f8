/*
 * Adapts the Steam SDK to the LoginSDKInfo contract on Windows. Init starts the SDK with appId and
 * stores the outcome, which Login then reports, so Init has to run first. GetToken and
 * VerifyLoginData both rely on the SDK's initial ticket hex: an empty ticket gives a null token or
 * ReAuth.
 */
using System;
using System.Collections;
using PELTARO.SDK;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    public class SteamLoginSDKInfo : LoginSDKInfo
    {
        public string appId;

        /// <summary>
        /// Set only by Init, so before Init it is false and Login reports OpFailed.
        /// </summary>
        private bool initSuccess;

        public SteamLoginSDKInfo() : base(LoginSDKEnum.SteamLoginSDKInfo, false)
        {
            this.AvailablePlatform = PlatformEnum.Windows;
            this.AvailableType = 1;
        }

        public override string PTYPE => "Steam";
        public override string PNAME => "Steam";

        internal override void Init(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            // Reset first so that if the SDK Init throws, the flag stays false.
            initSuccess = false;
            initSuccess = SteamSDKManager.instance.Init(appId);
            cb?.Invoke(this, initSuccess ? ResultEnum.OpSuccessful : ResultEnum.OpFailed, null);
        }

        public override void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            cb?.Invoke(this, initSuccess ? ResultEnum.OpSuccessful : ResultEnum.OpFailed, null);
        }

        public override string GetToken(Hashtable data = null)
        {
            var token = SteamSDKManager.instance.GetInitialTicketHex();
            // A null or empty ticket returns null, so no payload with an empty token is built.
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            // Builds JSON with keys id (Steam user id as text), token (ticket hex) and provider
            // ("Steam").
            Hashtable tdata = new Hashtable();
            tdata.Add("id", SteamSDKManager.instance.GetSteamUserId().ToString());
            tdata.Add("token", token);
            tdata.Add("provider", PNAME);
            return JsonHelper.jsonEncode(tdata);
        }

        public override LoginDataVerifyResult VerifyLoginData(ILoginData data, Hashtable tokens = null)
        {
            // Ignores both arguments and only checks whether a ticket is currently available.
            if (!string.IsNullOrEmpty(SteamSDKManager.instance.GetInitialTicketHex()))
            {
                return LoginDataVerifyResult.Success;
            }
            else
            {
                return LoginDataVerifyResult.ReAuth;
            }
        }
    }
}
