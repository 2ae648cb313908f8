/// <summary>
/// Sickroom statuses (SickroomStatusVO.m_status) named by their use.
/// </summary>
public class SickroomStatus
{
    /// <summary>Locked; a story node that needs the room is not available.</summary>
    public const int Occupied = 0;
    public const int UNLOCKED = 1;
    /// <summary>Working and treatment done: the rooms that take a doctor.</summary>
    public const int SickStatus = 3;
    public const int SickPatient = 4;
}
