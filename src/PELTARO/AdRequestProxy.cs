/*
 * Throttles repeated ad load requests: emitRequest is polled and runs the stored action only when
 * no load is pending, playback doesn't block it, and the retry limits allow it. The owner reports
 * outcomes through onReqSuccess and onReqFailure. A load with no report within the timeout counts
 * as a failure through an AdDelayter that is checked only inside emitRequest. After maxretry
 * failures the proxy freezes until resetRetryTimeout seconds after the last failure, then clears
 * its count; emitRequest returns false on every path.
 */
using System;

namespace PELTARO
{
    public class AdRequestProxy
    {
        public class ProxyInitParams
        {
            public int maxretry = 3;
            public float retryInterval = 15f;
            public float loadtimeout = 20f;
            public float retryResetTimeout = 600f;
            public bool loadOnPlay = true;

            public ProxyInitParams(
                int maxretry = 3,
                float retryInterval = 15f,
                float loadtimeout = 20f,
                float retryResetTimeout = 600f
            )
            {
                this.maxretry = maxretry;
                this.retryInterval = retryInterval;
                this.loadtimeout = loadtimeout;
                this.retryResetTimeout = retryResetTimeout;
            }
        }

        private int maxretry;
        private float retryInterval;
        private float loadTimeout;
        private float resetRetryTimeout;

        private int m_retryTimes;
        private bool m_onload;
        private bool m_onPlay;
        private bool m_onFailedRetry;
        private bool m_onFailedRetryFreeze;
        private float m_onFailedTime;
        private Action m_reqFunc;
        private AdDelayter m_timeoutDelayter;
        public bool isOnLoad { get { return m_onload; } }

        private bool m_loadOnPlay = true;

        private string m_label = "none";
        public AdRequestProxy(string label, Action reqfunc, ProxyInitParams initparam)
        {
            m_label = label;
            m_reqFunc = reqfunc;
            // Lower limits apply: at least 3 retries, 3 seconds between retries and 300 seconds
            // before a freeze resets; for example, maxretry 1 becomes 3.
            maxretry = UnityEngine.Mathf.Max(initparam.maxretry, 3);
            retryInterval = UnityEngine.Mathf.Max(3, initparam.retryInterval);
            loadTimeout = initparam.loadtimeout;
            resetRetryTimeout = UnityEngine.Mathf.Max(initparam.retryResetTimeout, 300);
            m_loadOnPlay = initparam.loadOnPlay;
            // The timeout callback makes the same state changes as onReqFailure, so a silent load
            // counts as one failed attempt.
            m_timeoutDelayter = new AdDelayter(initparam.loadtimeout, () =>
            {
                m_onload = false;
                m_onFailedTime = UnityEngine.Time.time;
                m_onFailedRetry = true;
                m_retryTimes++;
            });

        }

        /// <summary>
        /// This overload leaves m_loadOnPlay at its default of true, so playback never blocks a
        /// load.
        /// </summary>
        public AdRequestProxy(string label, Action reqfunc, int maxretry = 3, float retryInterval = 15f, float loadtimeout = 20f, float retryResetTimeout = 600f)
        {
            m_label = label;
            m_reqFunc = reqfunc;
            this.maxretry = UnityEngine.Mathf.Max(maxretry, 3);
            this.retryInterval = UnityEngine.Mathf.Max(3, retryInterval);
            this.loadTimeout = loadtimeout;
            this.resetRetryTimeout = UnityEngine.Mathf.Max(retryResetTimeout, 300);
            
            m_timeoutDelayter = new AdDelayter(loadtimeout, () =>
            {
                m_onload = false;
                m_onFailedTime = UnityEngine.Time.time;
                m_onFailedRetry = true;
                m_retryTimes++;
            });
        }

        public void resetRetryStatus()
        {
            m_retryTimes = 0;
            if (m_onFailedRetryFreeze)
            {
                AdManager.Log("[ReqProxy]" + m_label + " - exitRetryFreeze");
                m_onFailedRetryFreeze = false;
            }
            m_onFailedRetry = false;
        }
        public void onReqSuccess()
        {
            AdManager.Log("[ReqProxy]" + m_label + " - onReqSuc");
            m_timeoutDelayter.cancel();
            m_onload = false;
            m_onFailedRetry = false;
            m_retryTimes = 0;
        }

        public void onPlayStart()
        {
            m_onPlay = true;
        }

        public void onPlayFinished()
        {
            m_onPlay = false;
        }

        public void onReqFailure()
        {
            AdManager.Log("[ReqProxy]" + m_label + " - onReqFailure");
            m_timeoutDelayter.cancel();
            m_onload = false;
            m_onFailedTime = UnityEngine.Time.time;
            m_onFailedRetry = true;
            m_retryTimes++;
        }

        public bool emitRequest()
        {
            // Checks the timeout here; if it fired, m_onload is now false and this same call may
            // send a new request, subject to the retry checks below.
            if (m_onload)
            {
                m_timeoutDelayter.check();
                if (m_onload)
                {
                    return false;
                }
            }

            if (!m_loadOnPlay && m_onPlay)
            {
                return false;
            }

            if (m_onFailedRetry)
            {
                // Example with maxretry 3 and reset 600: after the third failure at time t, calls
                // return false until one made after t + 600 resets the count, and the call after
                // that can send.
                if (m_retryTimes >= maxretry)
                {
                    if (!m_onFailedRetryFreeze)
                    {
                        AdManager.Log("[ReqProxy]" + m_label + " - enterRetryFreeze:" + resetRetryTimeout);
                        m_onFailedRetryFreeze = true;
                    }
                    if (UnityEngine.Time.time > m_onFailedTime + resetRetryTimeout)
                    {
                        resetRetryStatus();
                    }
                    return false;
                }
                else if (UnityEngine.Time.time < m_onFailedTime + retryInterval)
                {
                    return false;
                }
            }
            // The state is set and the timeout armed before the action runs, so a success or
            // failure reported synchronously from inside it still cancels the timeout and clears
            // m_onload.
            m_onload = true;
            m_timeoutDelayter.emit();
            if (m_reqFunc != null)
            {
                try
                {
                    AdManager.Log("[ReqProxy]" + m_label + " - emitRequest retryTimes:" + m_retryTimes);
                    m_reqFunc();                    
                }
                catch (Exception e)
                {
                    AdManager.Log(e.Message);
                }

            }

            return false;
        }

    }
}
