/*
 * Shows a help popup once per eSTAT. Checking skips the popup if its PlayerPrefs flag is set.
 * Otherwise it creates the popup from the "UI/UITutorialPopupDlg" resource under the given parent,
 * sets and saves the flag, and opens the page for that stat. Closing destroys the object, so each
 * popup is used once.
 */
using UnityEngine;
using UnityEngine.UI;

// How-to popup, shown once per screen (menu, battle); PlayerPrefs remembers it was shown.
public class UITutorialPopupDlg : UIBaseDlg
{
    public enum eSTAT
    {
        MENU = 0,
        PLAY,
    }

    public Button btnClose;
    public GameObject[] pageList;   // one page per eSTAT

    public static void Checking(Transform _parent, eSTAT _stat)
    {
        // The key holds the enum name, such as "tutorial_popup_MENU". Renaming an enum member
        // makes its popup show again.
        string key = string.Format("tutorial_popup_{0}", _stat);
        if (PlayerPrefs.GetInt(key, 0) != 0)
            return;

        GameObject go = ResUtil.CreateGameObject("UI/UITutorialPopupDlg", _parent);
        if (null == go)
            return;

        // The flag is set only after the object was created, so a failed load tries again on the
        // next check.
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();

        go.GetComponent<UITutorialPopupDlg>().Open(_stat);
    }

    public void Open(eSTAT _stat)
    {
        Open();

        for (int i = 0; i < pageList.Length; ++i)
        {
            // The page index equals the enum value (MENU 0, PLAY 1). A stat beyond pageList's
            // length shows no page.
            pageList[i].SetActive(i == (int)_stat);
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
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
