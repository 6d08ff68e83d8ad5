/*
 * Base class for one persisted data set. Each subclass supplies a file name, and the base stores
 * the subclass's GetData dictionary as a JSON string under the key data, then reads it back
 * through SetData. Load falls back to Init when the file is missing or cannot be read, so a first
 * run starts from the subclass defaults. isNeedSave is polled by GameInfoMgr.Update and cleared by
 * Save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 각 토큰 파일을 저장하기 위한 관리자 기본 클래스 
/// </summary>
public class InfoManagement
{
    protected string m_name; 

    protected string m_path; 

    public bool isNeedSave = false;

    protected int version = 1; 

    protected Dictionary<string, object> m_jsonData = new Dictionary<string, object>();

    public InfoManagement(string _filename) 
    {
        m_name = _filename; 
        // The file lives under the app's persistent data path as the given name with a .bytes
        // extension. The text after the question mark carries options for the ES2 reader and
        // writer.
        m_path = string.Format("{0}/{1}.bytes?encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER", Application.persistentDataPath, _filename);
    }

    public string getName
    {
        get 
        {
            return m_name;   
        }
    }
    
    public virtual void Init()
    {
    }

    public virtual void Save()
    {
        // The flag is cleared before writing, and the bool returned by Save(string) is not checked
        // here.
        isNeedSave = false; 
        Save(m_path); 
    }

    public virtual bool Save(string _path)
    {
        try 
        {
            using (ES2Writer writer = ES2Writer.Create(_path)) 
            {                
                this.Write(writer);
                // Nothing reaches disk until this call. An exception anywhere in the block is
                // logged and reported as false.
                writer.Save(false);                
            }
        } 
        catch(Exception e) 
        { 
            Debug.LogError(m_name + "[ save failed : " + e.ToString()); 
            return false; 
        } 
        return true; 
    }
    /// <summary>
    /// 파일이 존재하면 불러옴. 존재하지 않으면 초기화 함. 
    /// </summary>
    public virtual void Load()
    {
        if( false == Load(m_path) )
        {
            Init(); 
        }
    }
    public virtual bool Load(string _path)
    {        
        // A missing file is not treated as an error: it returns false without logging, which makes
        // Load call Init.
        if( false == ES2.Exists(_path) ) 
        {
            return false; 
        }

        try
        {
            using (ES2Reader reader = ES2Reader.Create(_path)) 
            {
                Read(reader);
            }
        }
        catch(Exception e) 
        { 
            Debug.LogError("[ load failed : " + e.ToString()); 
            return false; 
        }

        return true; 
    }

    protected virtual void Write(ES2Writer writer) 
    {
        writer.Write(Json.Serialize( GetData() ), "data");
    }

    protected virtual void Read(ES2Reader reader) 
    {                
        var temp = reader.Read<string>("data"); 
        // A stored value that is not a JSON object reaches SetData as null.
        SetData( Json.Deserialize(temp) as Dictionary<string, object> ); 
    }

    public virtual Dictionary<string, object> GetData()
    {
        return m_jsonData;
    }
    public virtual void SetData(Dictionary<string, object> _data)
    {}
}
