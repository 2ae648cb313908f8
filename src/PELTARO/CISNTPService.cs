/*
 * Estimates server time in milliseconds by keeping the offset between the local UTC clock and a
 * timestamp fetched over HTTP. Start and regaining focus both call SyncServerTime. It has
 * PullServerTime fetch seconds, convert them to milliseconds and hand them back through a callback
 * that stores the offset. A failed pull clears the trusted flag and schedules another attempt 5
 * seconds later through a coroutine, while losing focus stops this component's coroutines and so
 * cancels a pending retry. GetServerTime_MS answers only while the latest pull result was a
 * success.
 */
using System;
using System.Runtime.CompilerServices;

using UnityEngine;
using System.Collections;

namespace PELTARO
{
    /// <summary>
    /// Network Time Protocol Service
    ///
    /// Please attach this component to gameObject && invoke Init in time if you need this component
    /// e.g: component.Init()
    /// </summary>
    public class CISNTPService : SingletonMonoBehaviourClass<CISNTPService>
    {
        /// <summary>
        /// Both fields are built from the same base when the class is initialised, and
        /// GetTsServiceURL picks one of them for each request.
        /// </summary>
        public static string tsServiceCN = PELTAROServerConfig.ServerBase + "/ts/time";
        public static string tsServiceGlobal = PELTAROServerConfig.ServerBase + "/ts/time";

        private static readonly DateTime daStartTime = new DateTime(1970, 1, 1);

        private long timeDiff;
        /// <summary>
        /// Every pull result overwrites this, so one failure makes GetServerTime_MS return false
        /// even though an older timeDiff is still stored.
        /// </summary>
        private bool timeStampTrustable;

        private string GetTsServiceURL
        {
            get
            {
                // the dns result may be CN if network is switched, so they should be checked in realtime
                return SingletonMonoBehaviourClass<DnsChecker>.instance.result != DnsLocationDetector.ResultEnum.China ? tsServiceGlobal : tsServiceCN;
            }
        }

        public void Init()
        {
            // nop, avoid gameobject startup being pruned
        }

        void Start()
        {
            SyncServerTime();
        }

        void OnApplicationFocus(bool focusStatus)
        {
            Debug.Log(string.Format("focusStatus {0}", focusStatus));
            if (focusStatus)
            {
                SyncServerTime();
            }
            else
            {
                StopAllCoroutines();
            }
        }

        /// <summary>
        /// local client time, and unaffected when local time changed
        /// </summary>
        long GetClientTime_MS()
        {
            // Convert.ToInt64 rounds the fractional milliseconds to the nearest whole value
            // instead of truncating them.
            return Convert.ToInt64((DateTime.UtcNow - daStartTime).TotalMilliseconds);
        }

        public bool GetServerTime_MS(out long time)
        {
            time = 0;
            if (!timeStampTrustable)
                return false;

            // With timeDiff 1000 and a local reading of 9500, the estimate returned is 10500.
            time = GetClientTime_MS() + timeDiff;
            return true;
        }

        void PullServerTime(Action<APIResult<long>> callback)
        {
            if (callback == null)
                return;

            PELTAROWebRequest.Create("GET", GetTsServiceURL, (byte[])null, null, 30).send((PELTAROWebResponse resp) =>
            {
                // Only status 200 is parsed. The body is read as seconds with the invariant
                // culture, so "12.5" gives 12500 ms on any device locale, and the cast to long
                // drops any fraction of a millisecond.
                if (resp.responseCode == 200)
                {
                    // seconds
                    if (double.TryParse(resp.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var dTime))
                    {
                        // to millisecond
                        dTime *= 1000;
                        // callback
                        callback(APIResult<long>.Success((long)dTime));
                    }
                    else
                    {
                        callback(APIResult<long>.Error(APICommonError.ParseFailed, "dTime Parse Failed.", 0));
                    }
                }
                else
                {
                    callback(APIResult<long>.Error(resp.NetworkError));
                }
            });
        }

        void SyncServerTime()
        {
            PullServerTime((result) =>
            {
                timeStampTrustable = result.success;
                if (result.success)
                {
                    var timeMS = GetClientTime_MS();
                    // A server value of 10000 ms and a local value of 9000 ms give timeDiff 1000;
                    // a negative value means the local clock is ahead.
                    timeDiff = result.data - timeMS;
                }
                else
                {
                    StartCoroutine(ScheduleRetry());
                }
            });
        }

        IEnumerator ScheduleRetry()
        {
            yield return new WaitForSeconds(5);
            SyncServerTime();
        }
    }
}
