/*
 * Fetches the bug report list for the master tool. Http_BugList_Edit posts id and pass to
 * bug/listEdit. On result 0 it rebuilds bugList from the reply's list array, one BugData per JSON
 * object, then opens the tool's bug list window. Results 102, 101 and every other code only show a
 * message box and leave bugList as it was.
 */
using System.Collections.Generic;
using UnityEngine;

// 버그 정보.
public class BugData
{
    public int BugID;
    public string UUID;
    public int BugType;
    public string email;
    public string dest;
    public string date;


    /// <summary>
    /// Missing numeric keys become -1 and missing or null text keys become an empty string, through
    /// the HttpBase helpers; the date comes from the saveAt key.
    /// </summary>
    public BugData(Dictionary<string, object> _data)
    {
        // The long is narrowed to int with an unchecked cast, so values beyond the int range wrap.
        BugID = (int)HttpBase.GetData(_data, "BugID", -1);
        BugType = (int)HttpBase.GetData(_data, "BugType", -1);
        UUID = HttpBase.GetData(_data, "UUID");
        email = HttpBase.GetData(_data, "email");
        dest = HttpBase.GetData(_data, "dest");
        date = HttpBase.GetData(_data, "saveAt");
    }

}


public class Http_BugList_Edit : HttpBase
{
    // account..
    public string id;
    public string pass;

    public string UUID = string.Empty;

    public List<BugData> bugList = new List<BugData>();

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
            // 검색 성공!!
            bugList.Clear();

            if (data.ContainsKey("list"))
            {
                List<object> list = (List<object>)data["list"];

                if (null != list)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        // Each element must be a JSON object; a null element casts to null and is
                        // skipped, while any other type makes this cast throw.
                        Dictionary<string, object> subData = (Dictionary<string, object>)list[i];

                        if (null == subData)
                            continue;

                        BugData _bug = new BugData(subData);
                        bugList.Add(_bug);
                    }
                }
            }

            // window open code!
            if (null != MonoSingletonBase<UIMasterTool>.Instance)
                MonoSingletonBase<UIMasterTool>.Instance.uiBugList.Open();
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
        string query = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "bug/listEdit?");
        WWWForm form = new WWWForm();
        form.AddField("id", id);
        form.AddField("pass", pass);

        return new WWW(query, form);
    }

    #endregion
}
