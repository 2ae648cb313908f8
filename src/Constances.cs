/// <summary>
/// Doctor origins (DoctorVO.m_comeFrom), the special rarity, and sickroom statuses.
/// </summary>
public class Constances
{
    public const int DOCTOR_COME_FROM_SYSTEM = 1;
    public const int DOCTOR_COME_FROM_HIRE = 5;
    public const int DOCTOR_RARE_SP = 4;
    public const int SICK_ROOM_STATUS_LOCKED = 0;
    public const int SICK_ROOM_STATUS_IDLE = 1;
}
