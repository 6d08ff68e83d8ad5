/*
 * Post dialog whose Open also refills the post list; the close button plays the click sound before
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPostDlg : UIBaseDlg
{
    public UIPostList postList;
    public Button btnClose;

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }
    }

    public override void Open()
    {
        base.Open();

        postList.Open();
    }
}
