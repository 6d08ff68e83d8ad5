/*
 * Collects a bug report (description, a numeric type and an email), copies it into HttpMgr's
 * shared bugAdd request, opens the loading box and sends it, then closes without waiting for the
 * reply. Open clears the description and type but keeps the email typed last time. Awake wires
 * each button to the click sound first and then its action.
 */
using UnityEngine;
using UnityEngine.UI;

// Bug report: sent to the server through HttpMgr.bugAdd.
public class UIBugDlg : UIBaseDlg
{
    public InputField inputDest;
    public InputField inputType;
    public InputField inputEmail;

    public Button btnSend;
    public Button btnClose;

    public override void Open()
    {
        base.Open();

        inputDest.text = string.Empty;
        inputType.text = string.Empty;
    }

    void OnClick_Send()
    {
        // A click while HttpMgr reports a request in progress does nothing, and the dialog stays
        // open with its text.
        if (HttpMgr.Instance.isConnecting)
            return;

        // An empty description sends nothing and leaves the dialog open.
        if (inputDest.text.Length < 1)
            return;

        int bugType = 0;
        // TryParse writes 0 when the text is not a whole number, so an empty or "abc" type is sent
        // as 0.
        int.TryParse(inputType.text, out bugType);

        HttpMgr.Instance.bugAdd.dest = inputDest.text;
        HttpMgr.Instance.bugAdd.BugType = bugType;
        HttpMgr.Instance.bugAdd.email = inputEmail.text;

        MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();
        HttpMgr.Instance.SendHttp(HttpMgr.Instance.bugAdd);

        // Closes right after sending, so a failed request gives no chance to retry from this
        // dialog.
        Close();
    }

    void Awake()
    {
        if (null != btnSend)
        {
            btnSend.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnSend.onClick.AddListener(OnClick_Send);
        }

        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }
    }
}
