/*
 * Gives the framework's static entry points: a one-time init log, access to an Android native
 * class through JNI, user session and account id hooks, a framework log with an editor switch, and
 * a startup listing of module versions found by reflection. RuntimeInitializeOnLoadMethod marks
 * two methods to run at startup: one resolves the native class, and the native getters return null
 * until it has set s_isSupport. Account id and refer code come from delegates that other code
 * assigns.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace PELTARO
{
    [MacroDependency("LOG_VERBOSE")]
	public class PELTAROFramework
	{
		/// <summary>
		/// Set by initNativeSDK, and used by both native getters only when s_isSupport is true.
		/// </summary>
		private static AndroidJavaClass s_classPELTAROApplication = null;
        private static bool s_isSupport = false;

        private static string s_userSession = null;

        /// <summary>
        /// Must be assigned before GetAccountId is called, or that call throws.
        /// </summary>
        public static Func<string> Delegate_LoginGetAccountId = null;
        
        /// <summary>
        /// Defaults to a hook that returns null until other code replaces it.
        /// </summary>
        public static Func<string> Delegate_PromotionGetReferCode = () =>
        { 
            return null;
        };

        private static bool s_inited = false;

        private const string LOG_MACRO = "LOG_PELTARO";

        static PELTAROFramework()
        {
            InitLoad();
        }

        public static void InitLoad()
		{
            // The flag means repeated calls, including the one from the static constructor, write
            // the init line only once.
            if (s_inited)
                return;
            s_inited = true;
            UnityEngine.Debug.Log("PELTAROFramework init");
		}

        [System.Diagnostics.Conditional("UNITY_ANDROID")]
        [RuntimeInitializeOnLoadMethod]
        private static void initNativeSDK()
        {
            s_classPELTAROApplication = new AndroidJavaClass("com.peltaro.cisframework.PELTAROApplication");
            // A C# constructor does not yield null, so the flag becomes true whenever the
            // AndroidJavaClass construction returns without throwing.
            s_isSupport = s_classPELTAROApplication != null;
            UnityEngine.Debug.Log("PELTAROApplication is Supported: " + s_isSupport);
        }

        public static AndroidJavaObject getNativeSDKObject(string sdkid)
        {
            // Calls the Java static method getSDKObject with the id, and returns null when the
            // native class was not set up.
            return s_isSupport ? s_classPELTAROApplication.CallStatic<AndroidJavaObject>("getSDKObject" , sdkid) : null;
        }

        public static string getNativeGlobalData(string key)
        {
            return s_isSupport ? s_classPELTAROApplication.CallStatic<string>("getGlobalData",key) : null;
        }
        
        public static void SetUserSession(string session)
        {
            s_userSession = session;
        }
        
        public static string getUserSession()
        {
            return s_userSession;
        }

		public static string GetAccountId()
		{
            if (Delegate_LoginGetAccountId == null)
            {
                throw new Exception("Login Manager not inited");
            }
			return Delegate_LoginGetAccountId();
		}

        /// <summary>
        /// Only the exception's message is passed on, under the event name "FrameworkException";
        /// the stack trace is not.
        /// </summary>
        public static void ReportException(string msg, Exception e)
        {
            Delegater.LogEvent("FrameworkException", msg, e.Message);
        }

        public static void ShowNativeSimpleAlert(string title, string message, string confirm = "OK")
        {
            PELTAROFrameworkNativeShowSimpleAlert(title, message, confirm);
        }

        /// <summary>
        /// Writes only the title and message to the Unity console.
        /// </summary>
        private static void PELTAROFrameworkNativeShowSimpleAlert(string title, string message, string confirm)
        {
            UnityEngine.Debug.Log(string.Format("PELTAROFrameworkNativeShowSimpleAlert {0}-{1}", title, message));
        }

        #region Log

        public static void Log(object info, bool isverbose = false)
        {
            // Verbose messages are dropped here; only non-verbose ones reach LogInternal, at level
            // 3.
            if (!isverbose)
            {
                LogInternal(info, 3);
            }
        }

        /// <summary>
        /// Editor output uses the PELTAROFramework switch. The native copy tagged "PELTARO" is
        /// always written.
        /// </summary>
        private static void LogInternal(object info, int level = 3)
        {
            var log_color_framework = PELTARO.Log.PELTAROFrameworkLogHub.IsEditorLogEnable<PELTAROFramework>();
            {
                info = info == null ? "Null" : info;
                if (log_color_framework == true)
                    LogImpl(string.Format("<color=#2D6D45><b>[{0}] {1}</b></color><color=#00000000>@{2}</color>", "PELTARO", info.ToString(), level));
                PELTARO.Log.PELTAROFrameworkLogHub.LogToNative<PELTAROFramework>(string.Format("[{0}]{1}", "PELTARO", info.ToString()));
            }
        }

        private static void LogInternal(object info, string prefix, int level = 3)
        {
            var log_color_framework = PELTARO.Log.PELTAROFrameworkLogHub.IsEditorLogEnable<PELTAROFramework>();
            {
                info = info == null ? "Null" : info;
                if (log_color_framework == true)
                    LogImpl(string.Format("<color=#2D6D45><b>[{0}] {1}</b></color><color=#00000000>@{2}</color>", prefix, info.ToString(), level));
                PELTARO.Log.PELTAROFrameworkLogHub.LogToNative<PELTAROFramework>(string.Format("[{0}]{1}", prefix, info.ToString()));
            }
        }

        static void LogImpl(string content)
        {
            Debug.Log(content);
        }

        #endregion

        /// <summary>
        /// Logs every type whose full name starts with "PELTARO.PELTAROModule", with its public
        /// static Version field. A type PELTAROModuleX with Version "1.2" gives the line
        /// "PELTAROModuleX - 1.2".
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        private static void InitOnLoadModules()
        {
            // Types come from ReflectionHelper.AssemblyEngine. Nested types also match the prefix,
            // since their full names start with the outer type's name.
            Type[] types = ReflectionHelper.AssemblyEngine.GetTypes();
            List<Type> enginelist = new List<Type>();
            foreach(Type type in types)
            {
                if (type.FullName.StartsWith("PELTARO.PELTAROModule"))
                {
                    enginelist.Add(type);
                }
            }
            StringBuilder logbuilder = new StringBuilder();
            foreach (Type typeengine in enginelist)
            {
                object version = ReflectionHelper.GetFieldValue(typeengine, "Version", BindingFlags.Static | BindingFlags.Public);
                logbuilder.AppendLine(string.Format("{0} - {1}", typeengine.Name, version));
            }
            // All versions go to the console as one multi-line message.
            Debug.Log(logbuilder.ToString());
        }
	}

    public static class PELTAROFrameworkConstants
    {
        /// <summary>
        /// These are static readonly rather than const, so callers read them at run time instead of
        /// having the values copied into their own code.
        /// </summary>
        public static readonly string KEY_APPID = "peltaro.app.appid";
        public static readonly string KEY_APPSIG = "peltaro.app.appsig";

        public static readonly string KEY_NATIVE_REFERRAL_ID = "peltaro.native.data.referral_id";
        public static readonly string KEY_NATIVE_REFERRAL_CODE = "peltaro.native.data.referral_code";

        public static readonly string KEY_REFER = "refer";
        public static readonly string KEY_REFER_USER = "refer-user";
        public static readonly string KEY_REFER_CODE = "refer-code";
        public static readonly string KEY_REFER_APP = "refer-app";
    }
}
