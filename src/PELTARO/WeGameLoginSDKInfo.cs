/*
 * Adapts the WeGame SDK to the LoginSDKInfo contract on Windows. Init parses gameId, subscribes to
 * the SDK's session-ticket event, starts the SDK, reports the result and, on success, asks for a
 * session ticket asynchronously. Login reports only whether that request started. The ticket
 * arrives later through the event, so GetToken returns null and VerifyLoginData returns ReAuth
 * until the handler has stored it.
 */
using LeanCloud;
using Newtonsoft.Json;
using System;
using System.Collections;
using PELTARO.SDK;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    public class WeGameLoginSDKInfo : LoginSDKInfo
    {
        public string gameId;
        public float refreshEventInterval;
        public bool devMode;
        /// <summary>
        /// Written only by the session-ticket event handler, and null means no ticket has arrived
        /// yet.
        /// </summary>
        private string mTicket;
        /// <summary>
        /// True only when the SDK started and the async ticket request was accepted.
        /// </summary>
        bool _canRequireSessionTicket;

        public WeGameLoginSDKInfo() : base(LoginSDKEnum.WeGameLoginSDKInfo, false)
        {
            this.AvailablePlatform = PlatformEnum.Windows;
            this.AvailableType = 1;
        }

        public override string PTYPE => "WeGame";
        public override string PNAME => "WeGame";

        internal override void Init(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            ulong id = 0;
            try
            {
                // "12345" parses, but null, empty, negative, non-numeric or values above
                // ulong.MaxValue throw and are caught.
                id = ulong.Parse(gameId);
            }
            catch (Exception)
            {
                LoginManager.Log("WeGameLoginSDKInfo gameId is not a ulong type!");
                // Returns without invoking cb, so the caller gets no result for a bad gameId.
                return;
            }

            // Each Init call adds one more handler to the event.
            WeGameSDKManager.instance.OnGetSessionTicketEvent += (ticket) =>
            {
                mTicket = ticket;
            };
            var result = WeGameSDKManager.instance.Init(id, refreshEventInterval, devMode);
            cb?.Invoke(this, result ? ResultEnum.OpSuccessful : ResultEnum.OpFailed, null);
            if (result)
            {
                // Clears any earlier ticket so GetToken waits for the one answering this request.
                mTicket = null;
                _canRequireSessionTicket = WeGameSDKManager.instance.AsyncAcquireSessionTicket();
            }
        }

        public override void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            // Reports that the request started, not that a ticket has arrived.
            cb?.Invoke(this, _canRequireSessionTicket ? ResultEnum.OpSuccessful : ResultEnum.OpFailed, null);
        }

        public override string GetToken(Hashtable data = null)
        {
            if (mTicket == null)
            {
                return null;
            }
            // Builds JSON with keys id (player id as text), token (session ticket) and provider
            // ("WeGame").
            Hashtable tdata = new Hashtable();
            tdata.Add("id", WeGameSDKManager.instance.GetPlayerId().ToString());
            tdata.Add("token", mTicket);
            tdata.Add("provider", PNAME);
            return JsonHelper.jsonEncode(tdata);
        }

        public override LoginDataVerifyResult VerifyLoginData(ILoginData data, Hashtable tokens = null)
        {
            // Ignores both arguments and checks only whether a ticket has been received.
            if (mTicket != null)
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
