/*
 * Shows a gold shop dialog that is created from a prefab when first needed and destroyed on close,
 * with only a close button wired.
 */
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class UIGoldShopDlg : UIBaseDlg {
    public static UIGoldShopDlg instance = null;

    public Button btnClose;

    public static void OpenDlg()
    {
        // A destroyed instance compares equal to null in Unity, so the next OpenDlg after Close
        // rebuilds it.
        if (null == instance)
        {
            GameObject go = ResUtil.CreateGameObject("UI/UIGoldShopDlg", MonoSingletonBase<UIMsgBoxMgr>.Instance.transform);
            instance = go.GetComponent<UIGoldShopDlg>();
        }

        instance.Open();
    }

    public override void Close()
    {
        base.Close();

        GameObject.Destroy(this.gameObject);
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(Close);
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
        }
    }
}
