using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// scene flow and the battle's game logic (ready -> play -> result)
public class GameBaseMgr : MonoBehaviour
{
    private static GameBaseMgr m_instance;

    public static GameBaseMgr Instance
    {
        get
        {
            if( null == m_instance )
            {
                GameObject obj = new GameObject( "GameBaseMgr" );
                DontDestroyOnLoad( obj );
                m_instance = obj.AddComponent<GameBaseMgr>();
            }
            return m_instance;
        }
    }

    public float playTime = 0f;
    public bool isSuccess = false;

    private bool m_isPause = false;
    private MapRecord m_mapRecord;
    private FsmClass<eGAME_FSM> m_logic = new FsmClass<eGAME_FSM>();

    public bool isPause { get { return m_isPause; } }
    public MapRecord getMapRecord { get { return m_mapRecord; } }
    public FsmClass<eGAME_FSM> getLogic { get { return m_logic; } }

    void Awake()
    {
        m_logic.Clear();
        m_logic.AddFsm( new GameLogic_intro() );
        m_logic.AddFsm( new GameLogic_ready() );
        m_logic.AddFsm( new GameLogic_play() );
        m_logic.AddFsm( new GameLogic_Result() );
    }

    /// <summary>
    /// tables and the saved game info, once
    /// </summary>
    public void CheckLoad()
    {
        XcSingleton<TableMgr>.Instance.CheckLoad();
        GameInfoMgr.Instance.CheckLoad();
    }

    public void SetPause( bool _isPause )
    {
        m_isPause = _isPause;
    }

    public void OpenMainScene()
    {
        m_logic.SetState( eGAME_FSM.INTRO );
        SceneManager.LoadScene( "Main" );
    }

    public void OpenTutorialScene()
    {
        // the story is shown the first time only (UIIntroDlg), in the saved language
        PlayerPrefs.SetInt( "tutorial", 1 );
        PlayerPrefs.Save();
        CheckLoad();
        m_logic.SetState( eGAME_FSM.INTRO );
        SceneManager.LoadScene( "Tutorial" );
    }

    /// <summary>
    /// plays the given stage (retry, ready dialog, pause)
    /// </summary>
    public void OpenStage( int _mapIdx )
    {
        m_mapRecord = XcSingleton<TableMgr>.Instance.mapTable.GetRecord( _mapIdx );
        playTime = 0f;
        isSuccess = false;
        m_isPause = false;
        m_logic.SetState( eGAME_FSM.READY );
        SceneManager.LoadScene( "Play" );
    }

    /// <summary>
    /// plays the player's current stage; once every stage is won, the last one
    /// </summary>
    public void OpenPlayScene()
    {
        int stageIdx = GameInfoMgr.Instance.stageData.stageIdx;
        SortedDictionary<int, MapRecord> maps = XcSingleton<TableMgr>.Instance.mapTable.getRecordList;
        OpenStage( maps.ContainsKey( stageIdx ) ? stageIdx : maps.Keys.Last() );
    }

    public void CreateEntity( eENTITY_TYPE _type, eENTITY_KIND _kind, Vector3 _pos, Quaternion _rot )
    {
        EntityMgr.Instance.StartCoroutine( EntityMgr.Instance.Create_cor( _type, _kind, _pos, _rot ) );
    }

    void Update()
    {
        // only the Play scene holds a battle
        if( null == MonoSingletonBase<UIPlayBattleDlg>.Instance )
        {
            return;
        }

        m_logic.Update();

        if( null != MonoSingletonBase<UIPanelMgr>.Instance )
        {
            MonoSingletonBase<UIPanelMgr>.Instance.UpdateLogic();
        }

        if( false == m_isPause )
        {
            XcSingleton<InputActionMgr>.Instance.UpdateLogic();
        }
    }
}
