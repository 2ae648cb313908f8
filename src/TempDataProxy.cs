/*
 * Stores string values by key in the save data's list as "key|data" entries. One dictionary serves
 * lookups and a second maps each key to its position in that list. LoadSaveData must run first; it
 * rebuilds both dictionaries from the saved list, and a repeated key there makes Dictionary.Add
 * throw. Every change is applied to both the dictionaries and the shared save list.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;
using LitJson;

public class TempDataProxy : Proxy
{
	protected AllSaveData m_allSaveData;

    protected List<string> m_tmpSavedData;
    protected Dictionary<string, string> m_dicSavedData;
    protected Dictionary<string, int> m_dicKeyIndex;

	public TempDataProxy() : base("proxy_temp_data")
	{
	}
	public void LoadSaveData(AllSaveData allSaveData)
	{
		m_allSaveData = allSaveData;
        m_tmpSavedData = allSaveData.m_tmpSavedData;
        m_dicSavedData = new Dictionary<string, string>();
        m_dicKeyIndex = new Dictionary<string, int>();
        for (int i = 0; i < m_tmpSavedData.Count; i++)
        {
            string[] s = GetDicDataByString(m_tmpSavedData[i]);
            m_dicSavedData.Add(s[0], s[1]);
            m_dicKeyIndex.Add(s[0], i);
        }
	}

	public void SetData()
	{

	}

    // 数据格式： key+"|"+data
    public void SaveTmpData(string key, string data)
    {
        // An existing key is rewritten in place at its stored index. A new key is appended, so its
        // index is the list's old count.
        if (m_dicSavedData.ContainsKey(key))
        {
            m_dicSavedData[key] = data;
            string s1 = GetDataString(key, data);
            int i = m_dicKeyIndex[key];
            m_tmpSavedData[i] = s1;
            return;
        }
        m_dicSavedData.Add(key, data);
        m_dicKeyIndex.Add(key, m_tmpSavedData.Count);
        string s = GetDataString(key, data);
        m_tmpSavedData.Add(s);
    }

    public string GetTmpData(string key)
    {
        if (m_dicSavedData.ContainsKey(key))
        {
            return m_dicSavedData[key];
        }
        // A missing key yields an empty string.
        return "";
    }

    public void RemoveTmpData(string key)
    {
        if (!m_dicSavedData.ContainsKey(key))
            return;

        m_dicSavedData.Remove(key);

        int i = m_dicKeyIndex[key];
        m_tmpSavedData.RemoveAt(i);
        m_dicKeyIndex.Remove(key);

        // RemoveAt shifts every later entry down by one, so all stored indexes are recomputed by
        // re-parsing each entry's key.
        for (int q = 0; q < m_tmpSavedData.Count; q++)
        {
            string[] s = GetDicDataByString(m_tmpSavedData[q]);
            m_dicKeyIndex[s[0]] = q;
        }
    }

    protected string GetDataString(string key, string data)
    {
        return string.Format("{0}|{1}", key, data);
    }
    protected string[] GetDicDataByString(string dataString)
    {
        return dataString.Split('|');
    }

    public void Clear()
    {
        // This also empties the list held by the save data.
        m_tmpSavedData.Clear();
        m_dicSavedData.Clear();
        m_dicKeyIndex.Clear();
    }

    public void Test()
    {
        for (int i = 0; i < m_tmpSavedData.Count; i++)
        {
            Debug.Log("TmpDataTest  " + m_tmpSavedData[i]);
        }
    }
}
