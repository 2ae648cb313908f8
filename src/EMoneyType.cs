/// <summary>
/// Reward types of gift pack contents, as the money window lists them.
/// </summary>
public enum EMoneyType
{
    Coin = 1,
    Butter = 2,
    Gem = 3,
    Doctor = 5,
    RemoveAD = 100,
    AdFreeTimeUp = 101,
    DoctorMax = 102,
    Ticket4001 = 4001,
    Ticket4002 = 4002,
    Ticket4003 = 4003,
    Ticket4004 = 4004,
    Ticket4005 = 4005,
    Ticket4006 = 4006,
    Ticket4007 = 4007,
    Ticket4009 = 4009,
    Ticket4010 = 4010
}
