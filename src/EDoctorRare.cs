/// <summary>
/// Doctor rarities (DoctorVO.m_rare) counted by the money window.
/// </summary>
public enum EDoctorRare
{
    Gold = 3,
    Diamond = 4
}
