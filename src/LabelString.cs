using System;
using System.Xml.Serialization;

/// <summary>
/// A table text: a string table key (or a plain id). STRING is the text for the key, and
/// GetOriginalString the key itself. Converts from and to string.
/// </summary>
[Serializable]
public class LabelString
{
    [XmlText]
    public string m_key;

    public LabelString()
    {
    }

    public LabelString(string key)
    {
        m_key = key;
    }

    public string STRING
    {
        get { return Localization.Get(m_key); }
    }

    public string GetOriginalString()
    {
        return m_key;
    }

    public override string ToString()
    {
        return STRING;
    }

    public static implicit operator LabelString(string key)
    {
        return key == null ? null : new LabelString(key);
    }

    public static implicit operator string(LabelString label)
    {
        return label == null ? null : label.STRING;
    }
}
