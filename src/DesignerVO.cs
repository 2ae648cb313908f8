/// <summary>
/// Designer record: id, localized name, icon name and localized description.
/// </summary>
public class DesignerVO
{
	public string m_id;
	public LabelString m_desinerName;
	public string m_icon;
	public LabelString m_desc;
}
