/*
 * Flower record: id, localized name, list of leaf strings and maximum population.
 */
using System.Collections.Generic;

public class FlowerVO
{
	public string m_id;

	public LabelString m_displayName;

	public List<string> m_leafs;

	public long m_maxPopulation;
}
