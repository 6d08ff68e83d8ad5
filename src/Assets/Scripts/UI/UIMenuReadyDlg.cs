using UnityEngine;
using UnityEngine.UI;

// Stage select's ready window: the chosen stage's name and reward, and the start button.
public class UIMenuReadyDlg : UIBaseDlg
{
    public Button btnStart;
    public Button btnClose;

    public Text textName;
    public Text textReward;
    public UIStar star;

    private MapRecord m_mapRecord;

    public void Open(MapRecord _record)
    {
        if (null == _record)
            return;

        m_mapRecord = _record;
        Open();

        textName.text = m_mapRecord.getName;

        StageData stageData = GameInfoMgr.Instance.stageData.GetStage(m_mapRecord.index);
        int starCount = (null == stageData) ? 0 : stageData.star;

        // as UIResultDlg pays it: the whole reward the first clear, a tenth afterwards
        int reward = (starCount <= 0) ? m_mapRecord.reward : m_mapRecord.reward * 10 / 100;
        textReward.text = MathUtil.GetGoldString(reward);

        if (null != star)
        {
            star.SetStar(starCount);
        }
    }

    void OnClick_Start()
    {
        if (null == m_mapRecord)
            return;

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
