/*
 * Fetches the current user's mail list by posting GameUserID to the post list endpoint. It
 * rebuilds postDataList from the reply and, when allowed, opens the main dialog's mail window. As
 * HttpBase overrides, GetWWW builds the request, ReceiveData handles the reply and EndEvent closes
 * the loading indicator. Http_PostReceive later removes claimed items from this same postDataList.
 */
using UnityEngine;
using System.Collections.Generic;

public class Http_PostInfo : HttpBase 
{
    public List<PostData> postDataList = new List<PostData>(); 

    /// <summary>
    /// When false, a successful reply updates the list without opening the mail window. ReceiveData
    /// sets it back to true after every reply that parses as JSON, so clearing it affects only one
    /// request.
    /// </summary>
    public bool isOpenPostDlg = true; 

    protected override void ReceiveData(WWW _www)
    {
        if( null == _www.text ) 
        {
            return; 
        }

        var jsonData = GetData(_www.text); 

        if( null == jsonData )
        {
            return; 
        }

        var result = GetData(jsonData, "result", -1);
        if( 0 == result )
        {
            // The list is replaced, not merged: entries missing from the reply disappear, and
            // entries that are not dictionaries are skipped.
            postDataList.Clear(); 

            if( jsonData.ContainsKey("list") )
            {
                var _dataList= jsonData["list"] as List<object>; 
                if( null != _dataList )
                {
                    for (int i = 0; i < _dataList.Count; i++) 
                    {
                        var listData = _dataList[i] as Dictionary<string, object>; 

                        if( null == listData )
                        {
                            continue; 
                        }

                        PostData data = new PostData(listData); 
                        postDataList.Add(data); 
                    }
                }
            }

            // The window opens only if the main dialog exists, so a reply that arrives before it
            // still fills the list.
            if( null != UIMainDlg.Instance && true == isOpenPostDlg ) 
            {
                UIMainDlg.Instance.postDlg.Open(); 
            }
        }
        else if( 100 == result )
        {
            // Only code 100 is reported. Any other non-zero result leaves the list unchanged and
            // shows nothing.
            UIMsgBoxMgr.Instance.OpenMsgBox("server error : " + result);
        }

        // flag ini 
        isOpenPostDlg = true; 
    }

    protected override void EndEvent() 
    {
        base.EndEvent(); 

        if( null == UIMsgBoxMgr.Instance )
        {
            return; 
        }

        UIMsgBoxMgr.Instance.CloseLoading();
    }

    protected override WWW GetWWW() 
    {
        var url = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "post/list?"); 

        var wwwForm = new WWWForm();
        wwwForm.AddField("GameUserID", HttpMgr.Instance.GameUserID.ToString());

        return new WWW(url, wwwForm); 
    }
}
