/*
 * Marks SDK info classes as obsolete and answers lookups by type, by type name or by instance. On
 * first use, the static fields scan ReflectionHelper.AssemblyEngine once for types carrying this
 * attribute, and every lookup searches those cached lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTARO
{
    /// <summary>
    /// SDKInfo 中标记那些已经过时的 SDK
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,AllowMultiple =false,Inherited =false)]
    public class PELTAROObsoleteSDKAttribute : Attribute
    {
        static List<Type> s_obsoleteClasses = ReflectionHelper.GetTypesByAttribute(typeof(PELTAROObsoleteSDKAttribute), ReflectionHelper.AssemblyEngine);
        /// <summary>
        /// Relies on s_obsoleteClasses being set first, which holds because static field
        /// initialisers run in textual order.
        /// </summary>
        static List<string> s_obsoleteClassesNames = s_obsoleteClasses.Select(t=> t.Name).ToList();
        public PELTAROObsoleteSDKAttribute()
        {
        }

        public static bool IsObsolete(System.Type sdkinfoType)
        {
            return s_obsoleteClasses.Contains(sdkinfoType);
        }
        /// <summary>
        /// Matches only the short Name, without namespace, so same-named classes elsewhere also
        /// count as obsolete.
        /// </summary>
        public static bool IsObsolete(String sdkInfoName)
        {
            return s_obsoleteClassesNames.Contains(sdkInfoName);
        }
        public static bool IsObsolete(ISDKInfo sdkinfo)
        {
            if (sdkinfo == null) return false;
            Type type = sdkinfo.GetType();
            return s_obsoleteClasses.Contains(type);
        }
    }
}
