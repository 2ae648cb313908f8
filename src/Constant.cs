/// <summary>
/// Doctor rarities (DoctorVO.m_rare) and the doctor sort types of DoctorProxy.SortDoctors.
/// </summary>
public class Constant
{
    /// <summary>
    /// These are consecutive ints from 0 to 4, in declaration order.
    /// </summary>
    public class DOCTOR_RARE
    {
        public const int WHITE = 0;
        public const int BLUE = 1;
        public const int YELLOW = 2;
        public const int ORANGE = 3;
        public const int PURPLE = 4;
    }

    /// <summary>
    /// These are thirteen consecutive ints from 0 to 12, passed as plain numbers, so a new sort
    /// type needs the next unused value.
    /// </summary>
    public class SORT_INDEX
    {
        public const int RARE = 0;
        public const int ABILITY = 1;
        public const int SKILL = 2;
        public const int FREE = 3;
        public const int POPULAR = 4;
        public const int INTELLECT = 5;
        public const int STRENGTH = 6;
        public const int TIRED = 7;
        public const int STAR = 8;
        public const int RARE_FREE = 9;
        public const int POPULAR_FREE = 10;
        public const int INTELLECT_FREE = 11;
        public const int STRENGTH_FREE = 12;
    }
}
