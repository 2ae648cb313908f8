using System;
using System.Xml.Serialization;

/// <summary>
/// A numbered type read from the tables (reward, mission, story condition, gift pack types ...).
/// </summary>
[Serializable]
public class GameEnums
{
    [XmlText]
    public int m_value;

    /// <summary>
    /// Parses the number; false for anything else.
    /// </summary>
    public static bool TryParse(string s, out GameEnums result)
    {
        int value;
        if (int.TryParse(s, out value))
        {
            result = new GameEnums();
            result.m_value = value;
            return true;
        }
        result = null;
        return false;
    }
}
