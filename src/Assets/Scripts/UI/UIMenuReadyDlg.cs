/*
 * Ready window for one stage. Open(MapRecord) keeps the record and shows its name. Start asks
 * GameBaseMgr to open the stage by the record's index. Close only hides the window.
 */
using UnityEngine;
using UnityEngine.UI;

// Stage select's ready window: the chosen stage's name and the start button.
public class UIMenuReadyDlg : UIBaseDlg
{
    public Button btnStart;
    public Button btnClose;

    public Text textName;

    private MapRecord m_mapRecord;

    public void Open(MapRecord _record)
    {
        // A null record leaves the window as it was and keeps any earlier record.
        if (null == _record)
            return;

        m_mapRecord = _record;
        Open();

        textName.text = m_mapRecord.getName;
    }

    void OnClick_Start()
    {
        if (null == m_mapRecord)
            return;

        // The window is not closed here; it stays open until the stage change or the close button
        // hides it.
        GameBaseMgr.Instance.OpenStage(m_mapRecord.index);
    }

    void Awake()
    {
        if (null != btnStart)
        {
            btnStart.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnStart.onClick.AddListener(OnClick_Start);
        }

        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }
    }
}
