/*
 * Exposes Android runtime-permission helpers whose public members are all marked obsolete with the
 * error flag set, so any call to them fails to compile and their bodies act only as inert stubs.
 * The nested class holds Android permission name strings and builds, on first request, a single
 * shared list of them by reflection.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PELTARO
{
    /// <summary>
    /// Android原生功能支持类
    /// </summary>
    public static class PELTARONativeAndroid
    {
        /// <summary>
        /// Set to false here and not assigned anywhere else in this class, so isSupport reports
        /// false.
        /// </summary>
        private static bool s_isSupport = false;

        /// <summary>
        /// 是否系统支持
        /// </summary>
        [System.Obsolete("Use PELTARONative.NativeSupportedAndroid instead", true)]
        public static bool isSupport
        {
            get
            {
                return s_isSupport;
            }
        }

        /// <summary>
        /// 验证软件是否获取了各运行时权限
        /// </summary>
        [System.Obsolete("Use PELTARONative.Android_CheckPermission instead", true)]
        public static AndroidPermissionStatus checkPermission( string permission )
        {
            // Returns Cancel for every argument, including null, without checking anything.
            return AndroidPermissionStatus.Cancel;
        }

        /// <summary>
        /// 请求获取运行时权限
        /// </summary>
        [System.Obsolete("Use PELTARONative.Android_RequestPermission instead", true)]
        public static void requestPermission( string[] permissions , System.Action< string[] , AndroidPermissionStatus[] > callback )
        {
        }

        /// <summary>
        /// 请求权限 带解释选项
        /// </summary>
        [System.Obsolete("Use PELTARONative.Android_RequestPermissionRational instead", true)]
        public static void requestPermissionRational( string permission , string message , System.Action< string[] , AndroidPermissionStatus[] > callback , string title = null )
        {
        }

        static PELTARONativeAndroid()
        {
        }

        /// <summary>
        /// Android 6.0权限申请,权限对应常量
        /// </summary>
	    public static class AndroidRuntimePermission
        {
            /// <summary>
            /// 默认申请所有
            /// </summary>
            public static List < string > AllPermissionList
            {
                get
                {
                    // Built once on first access; later calls return the same list object, so
                    // changes a caller makes to it are seen by every later caller.
                    if( s_allPermissionList == null )
                    {
                        s_allPermissionList = new List < string >();
                        // Only public static fields are read, so the private cache field and the
                        // AllPermissionList property itself are left out, giving the sixteen
                        // permission strings below.
                        System.Reflection.FieldInfo[] tmpFields = typeof( AndroidRuntimePermission ).GetFields( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static );
                        foreach( System.Reflection.FieldInfo fieldInfo in tmpFields )
                        {
                            // A public static field that is not a string would be added as null
                            // here, because of the as cast.
                            s_allPermissionList.Add( fieldInfo.GetValue( null ) as string );
                        }
                    }
                    return s_allPermissionList;
                }
            }

            /// <summary>
            /// Each of these names is read by the reflection in AllPermissionList, so adding
            /// another public static string here also adds it to that list.
            /// </summary>
            public static readonly string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";
            public static readonly string READ_CALENDAR = "android.permission.READ_CALENDAR";
            public static readonly string WRITE_CALENDAR = "android.permission.WRITE_CALENDAR";
            public static readonly string CAMERA = "android.permission.CAMERA";
            public static readonly string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";
            public static readonly string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";
            public static readonly string ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";
            public static readonly string USE_SIP = "android.permission.USE_SIP";
            public static readonly string BODY_SENSORS = "android.permission.BODY_SENSORS";
            public static readonly string SEND_SMS = "android.permission.SEND_SMS";
            public static readonly string RECEIVE_SMS = "android.permission.RECEIVE_SMS";
            public static readonly string READ_SMS = "android.permission.READ_SMS";
            public static readonly string RECEIVE_WAP_PUSH = "android.permission.RECEIVE_WAP_PUSH";
            public static readonly string RECEIVE_MMS = "android.permission.RECEIVE_MMS";
            public static readonly string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
            public static readonly string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

            /// <summary>
            /// Stays null until AllPermissionList is first read.
            /// </summary>
            private static List < string > s_allPermissionList = null;
        }
    }
}
