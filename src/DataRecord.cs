/// <summary>
/// Holds a key, a label, a position index and a weight.
/// </summary>
public class DataRecord
{
    public string Key;
    public string Label;
    public int Index;
    public float Weight;
}
