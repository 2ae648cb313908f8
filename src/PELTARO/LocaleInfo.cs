/*
 * Wraps PELTARONative.GetLocale in a singleton accessor whose error-level Obsolete attribute
 * blocks compiled calls.
 */
using UnityEngine;

namespace PELTARO
{
    public class LocaleInfo : SingletonClass<LocaleInfo>
    {
        [System.Obsolete("This method will soon be deprecated. Use PELTARONative.GetLocale() instead.", true)]
        public PELTARONativeLocaleInfo GetLocaleData()
        {
            return PELTARONative.GetLocale();
        }
    }
}
