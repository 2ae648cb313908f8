/// <summary>
/// When a hire type is locked: Normal never; the others on every day except the named one.
/// </summary>
public enum EnumUnlockFunction
{
    Normal,
    Sun2,
    Mon2,
    Tue2,
    Wed2,
    Thu2,
    Fri2,
    Sat2
}
