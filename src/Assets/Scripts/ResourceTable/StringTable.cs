/*
 * Stores localized text, one record per text index, with a column for each supported language.
 * Records load from the binary resource or spreadsheet rows and can be written back. GetText picks
 * the column for the player's current language setting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StringRecord
{
    public int index;
    public string English;
    public string Japanese;
    public string Korean;
    public string ChineseTraditional;
    public string Russian;
    public string Spanish;

    /// <summary>
    /// Reads the index, then six strings in fixed language order; Write emits the same order.
    /// </summary>
    public StringRecord(BinaryReader br)
    {
        index = br.ReadInt32();
        English = br.ReadString();
        Japanese = br.ReadString();
        Korean = br.ReadString();
        ChineseTraditional = br.ReadString();
        Russian = br.ReadString();
        Spanish = br.ReadString();
    }

    public StringRecord(Dictionary<string, string> _data)
    {
        index = Converter.Get<int>(_data, "index", 0);
        English = Converter.Get<string>(_data, "English", string.Empty);
        Japanese = Converter.Get<string>(_data, "Japanese", string.Empty);
        Korean = Converter.Get<string>(_data, "Korean", string.Empty);
        ChineseTraditional = Converter.Get<string>(_data, "ChineseTraditional", string.Empty);
        Russian = Converter.Get<string>(_data, "Russian", string.Empty);
        Spanish = Converter.Get<string>(_data, "Spanish", string.Empty);
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(index);
        bw.Write(English);
        bw.Write(Japanese);
        bw.Write(Korean);
        bw.Write(ChineseTraditional);
        bw.Write(Russian);
        bw.Write(Spanish);
    }
}

public class StringTable{
    private SortedDictionary<int, StringRecord> m_recordList = new SortedDictionary<int, StringRecord>();

    public StringTable(string _filename)
    {
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }

    /// <summary>
    /// The first row for an index wins; later duplicates are logged and skipped.
    /// </summary>
    public StringTable(List<Dictionary<string, string>> _data)
    {
        m_recordList.Clear();
        foreach (Dictionary<string, string> _record in _data)
        {
            StringRecord _table = new StringRecord(_record);
            if (m_recordList.ContainsKey(_table.index))
            {
                Debug.LogError("error : " + GetType() + "[ exist key : " + _table.index);
                continue;
            }
            else
                m_recordList.Add(_table.index, _table);
        }
    }

    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }

    /// <summary>
    /// The count comes first; skipped duplicates are still consumed so later records stay aligned.
    /// </summary>
    public void ReadDataDelegate(BinaryReader br)
    {
        int _nCount = br.ReadInt32();           //녹화 개수
        for (int i = 0; i < _nCount; i++)
        {
            StringRecord _table = new StringRecord(br);
            if (m_recordList.ContainsKey(_table.index))
            {
                Debug.LogError("ReadDataDelegate : " + GetType() + "[ exist key : " + _table.index);
                continue;
            }
            else
                m_recordList.Add(_table.index, _table);
        }
    }

    public void WriteDataDelegate(BinaryWriter bw)
    {
        bw.Write(m_recordList.Count);           //녹화 개수
        foreach (KeyValuePair<int, StringRecord> pair in m_recordList)
        {
            pair.Value.Write(bw);
        }
    }

    /// <summary>
    /// A missing index returns a readable diagnostic string instead of null, so it shows up on
    /// screen rather than failing. The language is read on every call, so a language change applies
    /// to the next lookup.
    /// </summary>
    public string GetText(int _index)
    {
        if (!m_recordList.ContainsKey(_index))
        {
            return "con't find  : " + GetType() + "[idx : " + _index;
        }

        switch (GameInfoMgr.Instance.gameData.getLanguage)
        {
            case SystemLanguage.English:    return m_recordList[_index].English;
            case SystemLanguage.Japanese:   return m_recordList[_index].Japanese;
            case SystemLanguage.Korean:     return m_recordList[_index].Korean;
            case SystemLanguage.ChineseTraditional: return m_recordList[_index].ChineseTraditional;
            case SystemLanguage.Russian:    return m_recordList[_index].Russian;
            case SystemLanguage.Spanish:    return m_recordList[_index].Spanish;
            // Any language without its own column, such as German, falls back to the English text.
            default:                        return m_recordList[_index].English;
        }        
    }            
}
