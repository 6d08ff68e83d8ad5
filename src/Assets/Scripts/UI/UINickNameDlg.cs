/*
 * Nickname entry dialog reached through a static instance; OK stores the typed name in the game
 * data, saves it and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINickNameDlg : UIBaseDlg
{
    private static UINickNameDlg m_instance;
    public static UINickNameDlg Instance { get { return m_instance; } }

    public InputField nickName;
    public Button btnOk;

    public static void OpenDlg()
    {
        if (Instance == null)
        {
            return;
        }

        m_instance.Open();
    }

    public void OnClick_OK()
    {
        // An empty field is ignored and the dialog stays open; a single character is enough.
        if (nickName.text.Length < 1)
        {
            return;
        }

        GameInfoMgr.Instance.gameData.SetNickName(nickName.text);
        GameInfoMgr.Instance.gameData.Save();
        Close();
    }

    void Awake()
    {
        if (null != btnOk)
        {
            btnOk.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnOk.onClick.AddListener(OnClick_OK);
        }
    }

    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// Close destroys the object rather than hiding it and clears the static reference, after which
    /// OpenDlg returns without doing anything.
    /// </summary>
    public override void Close()
    {
        Destroy(gameObject);
        m_instance = null;
    }
}
