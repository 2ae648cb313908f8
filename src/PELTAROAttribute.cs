/// <summary>
/// Global-namespace attribute with a public Message field, separate from PELTARO.PELTAROAttribute.
/// </summary>
public class PELTAROAttribute : System.Attribute
{
    public string Message;
}
