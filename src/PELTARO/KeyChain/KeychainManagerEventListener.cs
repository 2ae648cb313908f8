/*
 * Calls KeychainManager.OnApplicationResumed each time Unity reports the app regaining focus, so
 * stored changes reach handlers.
 */
using PELTARO.KeyChain;

namespace PELTARO.KeyChain
{
    class KeychainManagerEventListener : SingletonMonoBehaviourClass<KeychainManagerEventListener>
    {
        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                KeychainManager.OnApplicationResumed();
            }
        }
    }
}
