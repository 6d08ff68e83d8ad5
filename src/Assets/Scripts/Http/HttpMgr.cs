using System;
using UnityEngine;
using MiniJSON;

// 네트워크 매니저 클래스!
public class HttpMgr : MonoBehaviour
{
    private HttpBase m_currentHttp;

    public bool isInit = false;
    private DateTime m_serverTime;
    private float m_startTime;

    private bool isVersionCheck = false;
    public bool isNeedOpenVersionDlg = false;
    
    private bool m_isInitCheckPost = false;

    #region private

    private int m_GameUserID = -1;
    private string m_uuid = string.Empty;
    private string m_token = string.Empty;

    private string m_url = "http://game-server.example";
    private string m_saveTime = string.Empty;

    #endregion

    #region instance

    private static HttpMgr ms_instance = null;
    public static HttpMgr Instance
    {
        get
        {
            if( null == ms_instance )
            {
                // create instance code...
                GameObject _obj = new GameObject( "HttpMgr" );
                ms_instance = _obj.AddComponent<HttpMgr>();
                GameObject.DontDestroyOnLoad( _obj );
            }

            return ms_instance;
        }
    }

    #endregion

    #region httpList

    public Http_Login login;
    public Http_UserInfo userInfo;
    public Http_SaveGameData saveGameData;
    public Http_LoadGameData loadGameData;

    public Http_PostInfo postInfo;
    public Http_PostReceive postReceive;

    public Http_bugAdd bugAdd;

    public Http_Inapp inapp;

    public Http_VersionCheck version;

#if UNITY_EDITOR
    #region mater
    public Http_BugList_Edit bugList;
    public Http_BugDelete_Edit bugDelete;
    public Http_BugClear_Edit bugClear;

    public Http_PostList_Edit postList;
    public Http_PostAdd_Edit postAdd;
    public Http_PostDelete_Edit postDelete;
    public Http_PostClear_Edit postClear;
    #endregion
#endif

    #endregion

    public void CheckVersion()
    {
        if (isVersionCheck == true)
            return;

        if (isInit == false)
            return;

        isVersionCheck = true;

        SendHttp(version);
    }

    public void ResultVersion()
    {
        if (Instance.isNeedOpenVersionDlg == false)
            return;

        if (null == MonoSingletonBase<UIMainDlg>.Instance)
            return;

        Instance.isNeedOpenVersionDlg = false;

        MonoSingletonBase<UIMsgBoxMgr>.Instance.
              OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(10), UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN, OnEvent_Open, null, null);

    }

    void OnEvent_Open()
    {
        Application.OpenURL(Define.review_url);
    }

    public bool IsHavePost()
    {
        if (postInfo.postDataList.Count > 0)
            return true;

        return false;
    }

    public void CheckPost()
    {
        if (isInit == false)
            return;

        if (isConnecting == true)
            return;

        if (m_isInitCheckPost == true)
            return;

        m_isInitCheckPost = true;

        Instance.postInfo.isOpenPostDlg = false;

        Instance.SendHttp(Instance.postInfo);
    }

    #region get/set

    public string getUrl
    {
        get { return m_url; }
    }

    public string saveTime
    {
        get { return m_saveTime; }
        set { m_saveTime = value; }
    }

    // 난수 아이디..
    public string uuid
    {
        get { return m_uuid; }
        set { m_uuid = value; }
    }

    public string token
    {
        get { return m_token; }
        set { m_token = value; }
    }

    // 게임 아이디.
    public int GameUserID
    {
        get { return m_GameUserID; }
        set { m_GameUserID = value; }
    }

    public bool isConnecting
    {
        get
        {
            if (null == m_currentHttp)
                return false;

            return m_currentHttp.isConnecting;
        }
    }

    #endregion

    #region public

    public void SetServerTime( string _time )
    {
        m_startTime = Time.realtimeSinceStartup;
        m_serverTime = System.DateTime.Parse( _time );
    }

    // 현재 시간 지정.
    public System.DateTime GetCurrentTime()
    {
        float time = Time.realtimeSinceStartup - m_startTime;
        if (1.0f > time)
            return m_serverTime;

        m_startTime = Time.realtimeSinceStartup;
        m_serverTime = m_serverTime.AddSeconds(time);

        return m_serverTime;
    }
    
    // http 요청.
    public void SendHttp( HttpBase _http )
    {
        if( null == _http )
            return;

        m_currentHttp = _http;
        StartCoroutine( _http.Send() );
    }

    #endregion

    #region overrie

    // Use this for initialization
    void Awake()
    {
        // 모든 http 관련 컴포넌트 지정.
        login = gameObject.AddComponent< Http_Login >();
        userInfo = gameObject.AddComponent<Http_UserInfo>();
        saveGameData = gameObject.AddComponent<Http_SaveGameData>();
        loadGameData = gameObject.AddComponent<Http_LoadGameData>();

        postInfo = gameObject.AddComponent<Http_PostInfo>();
        postReceive = gameObject.AddComponent<Http_PostReceive>();

        bugAdd = gameObject.AddComponent<Http_bugAdd>();

        inapp = gameObject.AddComponent<Http_Inapp>();

        version = gameObject.AddComponent<Http_VersionCheck>();

#if UNITY_EDITOR
        // mac + win editor only !!
        bugList = gameObject.AddComponent<Http_BugList_Edit>();
        bugDelete = gameObject.AddComponent<Http_BugDelete_Edit>();
        bugClear = gameObject.AddComponent<Http_BugClear_Edit>();

        postList = gameObject.AddComponent<Http_PostList_Edit>();
        postAdd = gameObject.AddComponent<Http_PostAdd_Edit>();
        postDelete = gameObject.AddComponent<Http_PostDelete_Edit>();
        postClear = gameObject.AddComponent<Http_PostClear_Edit>();
#endif
    }

    // Update is called once per frame
    void Update()
    {


    }

    #endregion
}
