/*
 * Exposes the events, callbacks and calls of the WeGameSDKManager singleton for session tickets,
 * anti-addiction notices, payment and player ids. Here every call returns a fixed value: Init and
 * AsyncAcquireSessionTicket give false, the id getters give 0, the player name is empty, and
 * FilterDirtyWords returns its input unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELTARO.SDK
{
    public class WeGameSDKManager : SingletonMonoBehaviourClass<WeGameSDKManager>
    {
        #region 委托
        public event OnGetSessionTicket OnGetSessionTicketEvent;
        public delegate void OnGetSessionTicket(string ticket);

        /// <summary>
        /// The event is private, so only code inside this class can subscribe.
        /// </summary>
        private event OnAntiAddiction OnAntiAddictionEvent;
        public delegate void OnAntiAddiction(string content);

        #endregion

        #region Unity生命周期


        public void InitIAP()
        {

        }


        public System.Action OnWeGamePurChaseOK;
        public System.Action<string> OnWeGamePurChaseFail;
        public System.Action<string> OnWeGamePurChaseCancel;

        public void AsyncShowPaymentWindow(string orderId, string userData)
        {

        }

        private bool _isInitIAP = false;

        #endregion

        #region 公开接口
        private static bool _isInit = false;
        private string _ticket;

        public bool Init(ulong gameId, float refreshEventInterval, bool devMode = false)
        {


            return false;
        }


        public bool AsyncAcquireSessionTicket()
        {

            return false;
        }

        public void SetAntiAddictionNotifyWindowEnable(bool enable, OnAntiAddiction onAntiAddiction)
        {

        }

        public string FilterDirtyWords(string content)
        {
            return content;
        }
        #endregion

        #region ID获取
        public ulong GetPlayerId()
        {

            return 0;
        }

        public void GetPlayerName(out string playerName)
        {
            playerName = "";
        }

        public ulong GetGameId()
        {

            return 0;
        }
        #endregion

        private void OnDestroy()
        {

        }

        /// <summary>
        /// Waits interval seconds on each step for as long as interval is positive; a zero or
        /// negative interval ends it at once.
        /// </summary>
        IEnumerator RunEvents(float interval = 0.1f)
        {
            while (interval > 0)
            {
                yield return new UnityEngine.WaitForSeconds(interval);
            }
        }
    }
}
