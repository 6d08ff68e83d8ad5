/*
 * Posts an in-app purchase to inapp/add. The form carries the manager's UUID and GameUserID, the
 * platform as an integer, the system language name, and the Receipt and ProductName fields, which
 * must be filled before Send.
 */
using UnityEngine;
using MiniJSON;

public class Http_Inapp : HttpBase
{
    public string Receipt = string.Empty;
    public string ProductName = string.Empty;



    #region overide

    protected override void ReceiveData(WWW _www)
    {
    }

    // 통신 다 하고도.. 로딩 판넬이 있는경우.. 있으면 닫는다!
    protected override void EndEvent()
    {
        base.EndEvent();

        if (null == MonoSingletonBase<UIMsgBoxMgr>.Instance)
            return;

        MonoSingletonBase<UIMsgBoxMgr>.Instance.CloseLoading();
    }

    protected override WWW GetWWW()
    {
        string query = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "inapp/add?");
        WWWForm form = new WWWForm();

        form.AddField("UUID", HttpMgr.Instance.uuid);
        form.AddField("GameUserID", HttpMgr.Instance.GameUserID);
        // The value is Unity's RuntimePlatform enum cast to int.
        form.AddField("DeviceType", (int)Application.platform);            // ios ? android ?
        form.AddField("Locale", Application.systemLanguage.ToString());
        form.AddField("Receipt", Receipt);
        form.AddField("ProductName", ProductName);

        return new WWW(query, form);
    }

    #endregion
}
