/// <summary>
/// Holds a key and an optional text group. Converting it to a string returns the group's text for
/// the current language, or the raw key when no group is set or the group lacks the key.
/// </summary>
public class LocalizeText
{
    protected string m_key;
    protected LocalizeTextGroup m_localizeGroup;

    public LocalizeText()
    {
        this.m_localizeGroup = null;
        this.m_key = null;
    }

    public LocalizeTextGroup LOCALIZE_GROUP
    {
        set { m_localizeGroup = value; }
    }

    public string KEY
    {
        set { m_key = value; }
    }

    public static implicit operator string(LocalizeText lt)
    {
        if (lt.m_localizeGroup == null)
        {
            return lt.m_key;
        }
        return lt.m_localizeGroup.GetString(lt.m_key);
    }
}
