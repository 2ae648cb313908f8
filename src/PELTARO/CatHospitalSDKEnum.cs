/*
 * Declares a serializable enum of four explicitly numbered SDK info kinds, with the dummy entry at
 * zero.
 */
namespace PELTARO
{
    [System.Serializable]
    public enum CatHospitalSDKEnum
    {
        DummyCatHospitalSDKInfo = 0,
        KTPlayCatHospitalSDKInfo = 1,
        Prime31CatHospitalSDKInfo = 2,
        WeChatAuthCatHospitalSDKInfo = 3,
    }

}
