using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a screen. Its tabs are sub-panels by name; ShowTab shows one and hides the other
/// known tabs. Tabs are numbered in the order of m_tabs (filled from the first ShowTab of each).
/// </summary>
public class TabPanel : BaseAutoPanel
{
	public List<string> m_tabs = new List<string>();

	/// <summary>Called with the index and name of the tab that ShowTab shows.</summary>
	public Action<int, string> m_switchCallback;

	public bool m_hasShadow;

	protected string m_mediatorName;

	protected bool m_uiEventEnable = true;

	public int CURRENT_TAB_INDEX { get; protected set; }

	public void SetMediatorName(string mediatorName)
	{
		m_mediatorName = mediatorName;
	}

	/// <summary>Marks the panel to be shown over a darkened screen.</summary>
	public void SetShadow()
	{
		m_hasShadow = true;
	}

	/// <summary>Turns the touch colliders of the whole panel on or off.</summary>
	public void SetUiEventEnable(bool enable)
	{
		m_uiEventEnable = enable;
		foreach (BoxCollider2D collider in GetComponentsInChildren<BoxCollider2D>(true))
		{
			collider.enabled = enable;
		}
	}

	/// <summary>No tab name (a screen opened without choosing one) keeps the tab shown.</summary>
	public void ShowTab(string tabName)
	{
		if (tabName == null)
			return;
		if (!m_tabs.Contains(tabName))
		{
			m_tabs.Add(tabName);
		}
		for (int i = 0; i < m_tabs.Count; i++)
		{
			if (m_tabs[i] != tabName)
			{
				GetPanel(m_tabs[i]).SetEnable(false);
			}
		}
		GetPanel(tabName).SetEnable(true);
		CURRENT_TAB_INDEX = m_tabs.IndexOf(tabName);
		if (m_switchCallback != null)
		{
			m_switchCallback(CURRENT_TAB_INDEX, tabName);
		}
	}
}
