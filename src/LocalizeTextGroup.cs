using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One CSV text table: the first column is the key, and each further column is a language.
/// </summary>
public class LocalizeTextGroup {
    protected List<string> m_keyList;
    protected Dictionary<string, List<string>> m_textData;
    protected Dictionary<string, int> m_languageKeyToIndex;

    public LocalizeTextGroup() {
        this.m_keyList = new List<string>();
        this.m_textData = new Dictionary<string, List<string>>();
        this.m_languageKeyToIndex = new Dictionary<string, int>();
    }

    public void Load(byte[] bytes)
    {
        if (bytes == null)
        {
            return;
        }
        int i;
        ByteReader reader = new ByteReader(bytes);
        // For example, a header "KEY,English,PRC" maps English to 0 and PRC to 1.
        BetterList<string> row = reader.ReadCSV();              //the first line of the file is the info about the language
        for (i = 1; i < row.size; ++i)
        {                             
            m_languageKeyToIndex.Add(row[i], i - 1);            //{language name, index}
        }
        for (; ; )
        {
            row = reader.ReadCSV();
            // A null or zero-size row ends the load. Rows after it are not read.
            if (row == null || row.size == 0)
            {
                break;
            }
			// Rows with an empty key are skipped.
			if(string.IsNullOrEmpty(row[0]))
			{
				continue;
			}

            List<string> langs = new List<string>();

            string key = row[0];                    //such as SCIENCE_COST_0   
            m_keyList.Add(key);               
            for (i = 1; i < row.size; ++i)
            {
                langs.Add(row[i]);                  //only add the language text
            }
            // A repeated key throws from Dictionary.Add after the key has already gone into
            // m_keyList. A repeated language name does the same at the header.
            m_textData.Add(key, langs);
        }
    }

    public List<string> KEY_LIST
    {
        get
        {
            return m_keyList;
        }
    }

    public string GetString(string key)
    {
        // An unknown key comes back unchanged. An unknown language falls back to column 0.
        if (!m_textData.ContainsKey(key))
            return key;

        string currentLanguage = Localization.language;

        int lang_index = 0;                                     // if there are no language right, return the first language 
        if (m_languageKeyToIndex.ContainsKey(currentLanguage))  // such as the system language is france, but the file is only have English, then return english text.
            lang_index = m_languageKeyToIndex[currentLanguage];

        // Each row needs a cell for every language column, or the index throws.
        return m_textData[key][lang_index];
    }
}
