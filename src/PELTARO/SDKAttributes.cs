using System;

/// <summary>
/// Names the scripting define a class depends on; the build keeps the class only when the define is set.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
public class MacroDependencyAttribute : Attribute
{
    public string Macro { get; private set; }

    public MacroDependencyAttribute(string macro)
    {
        Macro = macro;
    }
}

namespace PELTARO
{
    /// <summary>
    /// The Java class that backs an SDK info on Android, and whether the native side keeps it as a singleton.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PELTAROAndroidSDKAttribute : Attribute
    {
        public string SdkName { get; private set; }
        public bool Singleton { get; private set; }

        public PELTAROAndroidSDKAttribute(string sdkName, bool singleton)
        {
            SdkName = sdkName;
            Singleton = singleton;
        }
    }

    /// <summary>
    /// Marks an SDK info field whose value is handed to the Android side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class PELTAROAndroidSDKDataAttribute : Attribute
    {
    }

    /// <summary>
    /// The native iOS class that backs an SDK info.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CISiOSSDKAttribute : Attribute
    {
        public string NativeClass { get; private set; }

        public CISiOSSDKAttribute(string nativeClass)
        {
            NativeClass = nativeClass;
        }
    }

    /// <summary>
    /// Marks an SDK info field whose value is handed to the iOS side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class CISiOSSDKDataAttribute : Attribute
    {
    }

    /// <summary>
    /// A common config entry a class reads: its key, default, category and whether it is an editor or runtime value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PELTAROCommonConfigAttribute : Attribute
    {
        public string Key { get; private set; }
        public int DefaultValue { get; private set; }
        public string Category { get; private set; }
        public CommonConfigType ConfigType { get; private set; }

        public PELTAROCommonConfigAttribute(string key, int defaultValue, string category, CommonConfigType configType)
        {
            Key = key;
            DefaultValue = defaultValue;
            Category = category;
            ConfigType = configType;
        }
    }

    /// <summary>
    /// Marks a manager property stored in the manager's global config table (BaseManager.config).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class BaseManagerGlobalConfigAttribute : Attribute
    {
    }

    /// <summary>
    /// Platform bits of an SDK info's AvailablePlatform mask.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PELTAROPlatformInfoAttribute : Attribute
    {
        [Flags]
        public enum PLATFORM
        {
            IOS = SDKPlatformMask.iOS,
            ANDROID = SDKPlatformMask.Android,
        }
    }
}
