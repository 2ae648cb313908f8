/// <summary>
/// Status of an East-world city mission (EastWorldMissionStatusVO.m_status).
/// </summary>
public enum EastWorldMissionStatus
{
    Send = 1,
    Throught = 2,
    Complete = 3
}
