/*
 * Declares a serializable enum whose only member is 1, so an unset field holds 0, which has no
 * name.
 */
namespace PELTARO
{
    [System.Serializable]
    public enum CatHospitalTypeEnum
    {
		Default = 1
    }

}
