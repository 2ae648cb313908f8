/*
 * Holds process-wide session and identity state for the app: an HTTP session id, the device UDID
 * and the signed-in account id. At scene load, Init brings the singleton into being, which copies
 * the device identifier into native shared prefs, and then restores the account id from prefs.
 * Pause and resume timestamps decide when the session id is regenerated. Register, sign-in and
 * sign-off calls update the stored account id and forward to the analytics delegates.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PELTAROGameChannel : System.Attribute
    {
        public PELTAROGameChannel()
        {
        }
    } 

    public class PELTAROApp : SingletonMonoBehaviourClass<PELTAROApp>
    {
        /// <summary>
        /// The initializer calls ResetSSID, so an id exists as soon as the class is first used,
        /// before Init runs.
        /// </summary>
        public static string HTTP_SSID { get; private set; } = ResetSSID();
        static long s_lastPauseTime = 0;
        /// <summary>
        /// Measured in the same units as BasisHelper.TimeStampNow, against which OnApplicationPause
        /// compares it.
        /// </summary>
        public const long SESSION_DELTA_TIME = 60;
        static string s_peltaroAccountId;
        static string s_peltaroUDID;
        public const string KEY_CISAPP_ACCOUNTID = "com.peltaro.app.accountid";
        public const string KEY_CISNATIVE_UDID = "native.udid";
        public const string KEY_CISNATIVE_ACCOUNTID = "native.accountid";
        public static string AccountId { get { return s_peltaroAccountId; } }
        public static string UDID { get { return s_peltaroUDID; } }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void Init()
        {
            // Reading instance yields the singleton object, and CreateInstance then records the
            // UDID.
            PELTAROApp.instance.CreateInstance();
            if (string.IsNullOrEmpty(HTTP_SSID))
            {
                ResetSSID();
            }
            s_peltaroAccountId = PrefHelper.GetString(KEY_CISAPP_ACCOUNTID, null);
        }

        public static string GetCurrentChannel()
        {
            return AppIdentifier.GetGameChannel();
        }

        void CreateInstance()
        {
            try
            {
                var udid = SystemInfo.deviceUniqueIdentifier;
                // s_peltaroUDID starts null in each process, so the first call always writes the
                // native pref.
                if (UDID != udid)
                {
                    s_peltaroUDID = udid;
                    PELTARONative.SetSharedPref(KEY_CISNATIVE_UDID, udid);
                }
            }
            catch (Exception e)
            {
                // On failure the UDID keeps its previous value and only a log line is written.
                Debug.Log("Set UDID Exception: " + e.Message);
            }
        }


        void OnApplicationPause(bool pause)
        {
            var now = BasisHelper.TimeStampNow();
            if (pause)
            {
                s_lastPauseTime = now;
            }
            else
            {
                // With a pause at 1000 and a resume at 1061, the gap of 61 exceeds 60 and a new id
                // is made; resuming at 1060 keeps the old one.
                if (now - s_lastPauseTime > SESSION_DELTA_TIME)
                {
                    ResetSSID();
                }
            }
        }

        static public string ResetSSID()
        {
            HTTP_SSID = Helper.GenGUIDBase64();
            return HTTP_SSID;
        }

        static public void PELTARORegisterAccount(string accountId)
        {
            // Null or empty ids are ignored, so no analytics delegate is invoked.
            if (string.IsNullOrEmpty(accountId))
            {
                return;
            }
            Debug.Log("PELTARORegisterAccount:" + accountId);
            Delegater.AnalyticsDelegateRegisterAccount?.Invoke(accountId);
        }

        static public void PELTAROAccountSignin(string accountId)
        {
            if (string.IsNullOrEmpty(accountId))
            {
                return;
            }
            Debug.Log("PELTAROAccountSignin:" + accountId + " prev:" + s_peltaroAccountId);
            // Prefs are written only when the id changes, but the start-session delegate fires on
            // every valid call.
            if (s_peltaroAccountId != accountId)
            {
                s_peltaroAccountId = accountId;
                PrefHelper.SetString(KEY_CISAPP_ACCOUNTID, accountId);
                PELTARONative.SetSharedPref(KEY_CISNATIVE_ACCOUNTID, accountId);
            }
            Delegater.AnalyticsDelegateStartSession?.Invoke(accountId);
        }

        static public void PELTAROAccountSignoff(string accountId)
        {
            // Only the Unity pref and the in-memory id are cleared here, whatever accountId is
            // passed.
            Delegater.AnalyticsDelegateEndSession?.Invoke(accountId);
            PrefHelper.SetString(KEY_CISAPP_ACCOUNTID, null);
            s_peltaroAccountId = null;
        }
    }
}
