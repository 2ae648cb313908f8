/// <summary>
/// String table keys used by the doctor detail and dispatch screens.
/// </summary>
public class LocalizeKey
{
    /// <summary>
    /// Each value equals its constant's name, so LocalizeKey.text_225 and the literal "text_225"
    /// ask for the same string.
    /// </summary>
    public const string ew_35 = "ew_35";
    public const string ew_leo_2 = "ew_leo_2";
    public const string leo_106 = "leo_106";
    public const string leo_322 = "leo_322";
    public const string leo_357 = "leo_357";
    public const string text_188 = "text_188";
    public const string text_215 = "text_215";
    public const string text_221 = "text_221";
    public const string text_222 = "text_222";
    public const string text_223 = "text_223";
    public const string text_224 = "text_224";
    /// <summary>
    /// JobFairMediator passes this key as a literal in its doctor-limit message box.
    /// </summary>
    public const string text_225 = "text_225";
    public const string text_235 = "text_235";
    public const string text_32 = "text_32";
    public const string text_62 = "text_62";
    public const string text_89 = "text_89";
    public const string text_95 = "text_95";
}
