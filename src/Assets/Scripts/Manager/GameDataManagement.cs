/*
 * Holds the player's gold, cash, language and nickname, saved through InfoManagement under the
 * name gd_12. Gold and cash always pass through SetGold and SetCash, which clamp at zero. A
 * negative AddGold or AddCash can therefore spend down to zero but never below it. GetData
 * rewrites the inherited m_jsonData dictionary on each call and returns that same instance.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class GameDataManagement : InfoManagement
{
    private long m_gold = 0;

    private long m_cash = 0;

    private SystemLanguage m_languageType = SystemLanguage.Unknown;

    private string m_nickName = string.Empty;

    public GameDataManagement() : base("gd_12")
    {}

    public override Dictionary<string, object> GetData()
    {
        // Clearing first is required because Add throws on a key left over from the previous call.
        m_jsonData.Clear();

        m_jsonData.Add("gold", m_gold.ToString()); 
        m_jsonData.Add("cash", m_cash.ToString());
        m_jsonData.Add("lt", m_languageType.ToString()); 
        m_jsonData.Add("nn", m_nickName);

        return m_jsonData; 
    }
    public override void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        // Missing values fall back to 300 gold and 5 cash, matching Init. A missing language
        // becomes English, however, while Init uses the device language.
        SetGold(Converter.Get<long>(_data, "gold", 300L));
        SetCash(Converter.Get<long>(_data, "cash", 5L));
        m_languageType = Converter.Get<SystemLanguage>(_data, "lt", SystemLanguage.English); 
        m_nickName = Converter.Get<string>(_data, "nn", string.Empty);
    }

    public override void Init()
    {
        base.Init();

        SetGold(300L);
        SetCash(5L);
        m_languageType = Application.systemLanguage;
    }

    #region gold

    public long getGold
    {
        get
        {
            return m_gold;
        }
    }
    public void SetGold(long _value) 
    {
        m_gold = _value; 

        if( m_gold < 0 )
        {
            m_gold = 0; 
        }
    }
    public void AddGold(long _value)
    {
        // Example: with 100 gold, AddGold(-250) calls SetGold(-150), which clamps the result to 0.
        SetGold(m_gold + _value); 
    }

    #endregion

    #region cash

    public long getCash
    {
        get
        {
            return m_cash;
        }
    }

    public void SetCash(long _value) 
    {
        m_cash = _value; 

        if (m_cash < 0)
        {
            m_cash = 0; 
        }
    }

    public void AddCash(long _seed)
    {
        SetCash(m_cash + _seed); 
    }

    #endregion

    #region language

    public SystemLanguage getLanguage
    {
        get
        {
            return m_languageType;
        }
    }

    public void SetLanguage(SystemLanguage _type)
    {
        m_languageType = _type; 
    }
    #endregion

    #region nickname

    public string getNickName
    {
        get
        {
            return m_nickName;
        }
    }

    public void SetNickName(string _name)
    {
        m_nickName = _name;
    }
    #endregion
}
