using UnityEngine;
using UnityEngine.UI;

// Language of the texts: kept in gameData; UIShowText labels follow it on their next update,
// the other texts take it when their window opens again.
public class UILanguageDlg : UIBaseDlg
{
    // the string table's languages, in the order of toggleLanguage
    static readonly SystemLanguage[] ms_languages =
    {
        SystemLanguage.English,
        SystemLanguage.Japanese,
        SystemLanguage.Korean,
        SystemLanguage.ChineseTraditional,
        SystemLanguage.Russian,
        SystemLanguage.Spanish,
    };

    public Button btnClose;
    public Toggle[] toggleLanguage;

    private bool m_isReset = false;

    public override void Open()
    {
        base.Open();

        ResetToggle();
    }

    void ResetToggle()
    {
        m_isReset = true;
        for (int i = 0; i < toggleLanguage.Length && i < ms_languages.Length; ++i)
        {
            toggleLanguage[i].isOn = (ms_languages[i] == GameInfoMgr.Instance.gameData.getLanguage);
        }
        m_isReset = false;
    }

    void OnChange_Language(int _index, bool _isOn)
    {
        if (m_isReset)
            return;

        if (_isOn)
        {
            GameInfoMgr.Instance.gameData.SetLanguage(ms_languages[_index]);
            GameInfoMgr.Instance.gameData.Save();
        }

        ResetToggle();
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }

        for (int i = 0; i < toggleLanguage.Length && i < ms_languages.Length; ++i)
        {
            int index = i;
            toggleLanguage[i].onValueChanged.AddListener((bool _isOn) => OnChange_Language(index, _isOn));
        }
    }
}
