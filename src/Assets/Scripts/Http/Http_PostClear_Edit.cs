/*
 * Asks post/clear to delete all stored mail, posting id and pass, and reports the result in a
 * message box: 0 cleared, 102 account error, other codes failed. A missing or non-object reply
 * shows nothing, since ReceiveData returns before the result check.
 */
using System.Collections.Generic;
using UnityEngine;

// 서버에 저장된 우편 전체 삭제.


public class Http_PostClear_Edit : HttpBase
{
    // account..
    public string id = "id";
    public string pass = "pass";

    #region overide

    protected override void ReceiveData(WWW _www)
    {
        if (_www.text == null)
            return;

        Dictionary<string, object> data = GetData(_www.text);
        if (null == data)
            return;

        long result = GetData(data, "result", -1);
        if (result == 0)
        {
            // 저장 성공!!
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("성공적으로 삭제했습니다.");

        }
        else if (result == 102)
        {
            // 계정 오류.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("아이디 또는 패스워드가 틀립니다.");
        }
        else
        {
            // 삭제 실패.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("실패했습니다.");
        }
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
        // Both fields go in the form body, which makes WWW issue a POST; the trailing '?' adds no
        // query parameters.
        string query = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "post/clear?");
        WWWForm form = new WWWForm();

        form.AddField("id", id);
        form.AddField("pass", pass);

        return new WWW(query, form);
    }

    #endregion
}
