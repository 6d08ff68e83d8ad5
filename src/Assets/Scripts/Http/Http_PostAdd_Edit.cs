/*
 * Posts a new mail entry to post/add from the master tool. It carries the target UUID, id and
 * pass, postType, postValue and postText, all of which must be set before Send builds the form.
 * The reply is shown in a message box: 0 added, 102 account error, 101 text required, anything
 * else failed.
 */
using System.Collections.Generic;
using UnityEngine;

// 서버에 우편 추가.
// 우편 타입 : 재화( 골드 , 젬 )


public class Http_PostAdd_Edit : HttpBase
{
    // account..
    public string id;
    public string pass;

    /// <summary>
    /// postType and postValue are sent as integers and come back in the mail list as
    /// PostData.rewardType and rewardAmount.
    /// </summary>
    public int postType;
    public int postValue;
    public string UUID = string.Empty;
    public string postText = string.Empty;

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
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("성공적으로 추가했습니다.");

        }
        else if (result == 102)
        {
            // 계정 오류.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("아이디 또는 패스워드가 틀립니다.");
            return;
        }
        else if (result == 101)
        {
            // 저장 실패.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("텍스트를 입력하셔야 합니다.");
            return;
        }
        else
        {
            // 저장 실패.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("실패했습니다.");
            return;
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
        string query = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "post/add?");
        WWWForm form = new WWWForm();

        // UUID defaults to an empty string and is sent as is when left unset.
        form.AddField("UUID", UUID);
        form.AddField("id", id);
        form.AddField("pass", pass);
        form.AddField("postType", postType);
        form.AddField("postValue", postValue);
        form.AddField("postText", postText);

        return new WWW(query, form);
    }

    #endregion
}
