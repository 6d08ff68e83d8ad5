/*
 * Owns the four save managers and coordinates their loading, saving and JSON export. The Instance
 * getter creates a GameObject on first use that survives scene loads, and Awake builds the
 * managers and registers them in m_infoList. Load reads every manager from disk, CheckLoad skips
 * loading once isLoad is set, and Save writes all of them. GetData and SetData move the whole
 * state as one JSON object keyed by each manager's name. Update writes only managers flagged
 * isNeedSave, at most once every saveTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class GameInfoMgr : MonoBehaviour 
{
    /// <summary>
    /// Interval in seconds between checks of the managers' isNeedSave flags.
    /// </summary>
    const float saveTime = 3.0f; 

    private static GameInfoMgr m_instance; 

    public static GameInfoMgr Instance
    {
        get 
        {
            if( null == m_instance )
            {
                GameObject obj = new GameObject("GameInfoMgr");
                DontDestroyOnLoad(obj);                
                m_instance = obj.AddComponent<GameInfoMgr>() ;
            }
            return m_instance; 
        }
    }

    /// <summary>
    /// Load sets this flag, and CheckLoad then skips further loads.
    /// </summary>
    public bool isLoad = false; 

    private List<InfoManagement> m_infoList = new List<InfoManagement>();

    private float m_saveTime = 0.0f; 

    public GameDataManagement gameData = null;

    public MisstionDataManagement misstionData = null;
    
    public StatDataManagement statData = null;

    public StageDataManagement stageData = null; 

    /// <summary>
    /// init gameInfo
    /// </summary>
    void Awake() 
    {
        gameData = new GameDataManagement();
        statData = new StatDataManagement(); 
        misstionData = new MisstionDataManagement(); 
        stageData = new StageDataManagement(); 

        // This order is the order in which Load, Save and SetData visit the managers.
        m_infoList.Add(stageData);
        m_infoList.Add(gameData); 
        m_infoList.Add(statData);  
        m_infoList.Add(misstionData);
    }  

    public string GetData_gameData()
    {
        return Json.Serialize(gameData.GetData()); 
    }

    public string GetData_statData()
    {
        return Json.Serialize(statData.GetData()); 
    }
    public string GetData_misstionData()
    {
        return Json.Serialize(misstionData.GetData()); 
    }

    public string GetData_stageData()
    {
        return Json.Serialize(stageData.GetData()); 
    }

    /// <summary>
    /// gameinfomgr load...  
    /// </summary>
    public void CheckLoad() 
    {
        if( true == isLoad )
        {
            return; 
        }

        Load(); 
    }

    public void Load()
    {
        int count = m_infoList.Count; 
        for (int i = 0; i < count; i++) 
        {
            m_infoList[i].Load(); 
        }

        isLoad = true; 
    }

    public void Save()
    {
        int count = m_infoList.Count; 
        for (int i = 0; i < count; i++) 
        {
            m_infoList[i].Save(); 
        }
    }

    public string GetData()
    {
        int count = m_infoList.Count; 
        Dictionary<string, object> data = new Dictionary<string, object>();

        for (int i = 0; i < count; i++) 
        {
            // Manager names must be unique, since Add throws on a duplicate key.
            data.Add(m_infoList[i].getName, m_infoList[i].GetData());         
        }
    
        return Json.Serialize(data);
    }

    public void SetData(string _data)
    {
        // Text that does not parse, or whose root is not an object, gives null here and leaves
        // every manager unchanged.
        var jsonData = Json.Deserialize(_data) as Dictionary<string, object>; 

        if( null == jsonData )
        {
            Debug.LogError("GameInfoMgr::SetData()[ load failed ] ");
            return; 
        }
        
        // data를 set..
        int count = m_infoList.Count; 

        for (int i = 0; i < count; i++) 
        {
            // 만약에 있으면 
            if( jsonData.ContainsKey( m_infoList[i].getName) )
            {
                m_infoList[i].SetData(jsonData[m_infoList[i].getName] as Dictionary<string, object>); 
            }
        }
    }

    public string GetData(InfoManagement _info)
    {
        if( null == _info )
        {
            Debug.LogError("GameInfoMgr::GetData()[ null == _info ]");
            return string.Empty; 
        }

        return Json.Serialize(_info.GetData()); 
    }

	void Update () 
    {
	
        // a change that only set isNeedSave (missions) is written saveTime seconds later
        m_saveTime += Time.deltaTime;
        // Example: at 60 frames per second the timer reaches 3.0 after about 180 frames, then
        // resets to zero and drops any overshoot.
        if( m_saveTime < saveTime )
        {
            return;
        }
        m_saveTime = 0.0f;

        for (int i = 0; i < m_infoList.Count; i++)
        {
            if( m_infoList[i].isNeedSave )
            {
                m_infoList[i].Save();
            }
        }
    }
}
