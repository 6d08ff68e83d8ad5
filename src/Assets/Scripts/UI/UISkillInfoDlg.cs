/*
 * Skill info dialog that refills its skill list on open and starts with an empty description;
 * SetDest replaces that text and does nothing when no text field is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class UISkillInfoDlg : UIBaseDlg
{
    public UISkillInfoList skillList;
    public Button btnClose;
    public Text textDest;

    public override void Open()
    {
        base.Open();

        skillList.Open();
        SetDest(string.Empty);
    }

    public void SetDest(string _dest)
    {
        if (null == textDest)
            return;

        textDest.text = _dest;
    }

    public override void Close()
    {
        base.Close();
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }
    }
}
