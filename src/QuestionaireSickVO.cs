/*
 * Serializable record: id, name, question ids and treatment recommendation strings.
 */
using System;

[Serializable]
public class QuestionaireSickVO
{
	public string m_id;
	public string m_name;
	public string[] m_questIDs;
	public string[] m_treatmentRecommendations;
}
