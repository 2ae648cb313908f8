/// <summary>A collection of Parse backend objects; TwoDcodeProxy only declares a field of this type.</summary>
public class ParseInstanceCollection
{
}
