/*
 * Serializable classification record: id, localized name and profile text, and sick ids.
 */
using System;

[Serializable]
public class ClassificationVO
{
	public string m_id;
	public LabelString m_displayName;
	public LabelString m_profileText;
	public string[] m_sicks;
}
