/*
 * Serializable questionnaire question with three choices, each paired with an int affect value.
 */
using System;

[Serializable]
public class QuestionaireQuestVO
{
	public string m_id;
	public string m_question;
	public string m_choiseA;
	public string m_choiseB;
	public string m_choiseC;
	public int m_choiseAAffect;
	public int m_choiseBAffect;
	public int m_choiseCAffect;
}
