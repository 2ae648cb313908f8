/*
 * Ad test switches: IsTestOn always returns false, and SimulateVideoShowLost is a plain settable
 * flag.
 */
namespace PELTARO
{
    [MacroDependency("PELTARO_AD_TEST")]
    public static class AdUnitTest
    {
        private const string MACRO_STRING = "PELTARO_AD_TEST";

        public static bool IsTestOn
        {
            get
            {                
                return false;
            }

        }


        public static bool SimulateVideoShowLost { get; set; }
    }
}
