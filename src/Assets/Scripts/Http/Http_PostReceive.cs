/*
 * Claims one mail item by posting postId to the receive endpoint. On success it credits the reward
 * to local game data, saves it and shows a reward message. It then removes the same item from
 * Http_PostInfo's cached list and, if the mail window is open, from the displayed list. Result
 * codes 100 and 1 each show a localized message instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Http_PostReceive : HttpBase 
{
    /// <summary>
    /// Sent as the PostID form field, so it must be set before the request is built.
    /// </summary>
    public int postId = 2; 

    protected override void ReceiveData(WWW _www)
    {
        if (null == _www.text)
        {
            return;
        }

        var jsonData = GetData(_www.text);

        if (null == jsonData)
        {
            return;
        }

        var result = GetData(jsonData, "result", -1);
        if (0 == result)
        {
            if( jsonData.ContainsKey("data") )
            {
                PostData data = new PostData(jsonData["data"] as Dictionary<string, object>); 
                // Reward type 1 adds cash and type 2 adds gold. Any other type credits nothing but
                // still removes the item from the lists below. Each branch saves game data at once
                // instead of waiting for GameInfoMgr's timed save.
                switch (data.rewardType) 
                {
                    case 1:
                        GameInfoMgr.Instance.gameData.AddCash(data.rewardAmount); 
                        GameInfoMgr.Instance.gameData.Save(); 

                        // message
                        UIMsgBoxMgr.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(12), MathUtil.GetGoldString(data.rewardAmount))); 
                        break; 

                    case 2:
                        GameInfoMgr.Instance.gameData.AddGold(data.rewardAmount); 
                        GameInfoMgr.Instance.gameData.Save(); 

                        // message
                        UIMsgBoxMgr.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(11), MathUtil.GetGoldString(data.rewardAmount))); 
                        break;
                }   

                // delete saveData
                for (int i = 0; i < HttpMgr.Instance.postInfo.postDataList.Count; i++) 
                {
                    if( HttpMgr.Instance.postInfo.postDataList[i].postIdx == data.postIdx )
                    {
                        HttpMgr.Instance.postInfo.postDataList.RemoveAt(i); 
                        break; 
                    }
                }

                // The displayed list is changed only while the mail window is open. A closed
                // window is rebuilt from postDataList when it next opens.
                if( null != UIMainDlg.Instance && true == UIMainDlg.Instance.postDlg.isOpen ) 
                {
                    UIMainDlg.Instance.postDlg.postList.DeleteItem(data.postIdx); 
                }
            }
        }
        else if( 100 == result )
        {
            UIMsgBoxMgr.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(52)); 
        }
        else if( 1 == result )
        {
            UIMsgBoxMgr.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(53));           
        }
    }

    protected override void EndEvent()
    {
        base.EndEvent();

        if (null == UIMsgBoxMgr.Instance)
        {
            return;
        }

        UIMsgBoxMgr.Instance.CloseLoading();
    }

    protected override WWW GetWWW()
    {
        var url = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "post/receive?"); 

        var wwwForm = new WWWForm();
        wwwForm.AddField("PostID", postId);

        return new WWW(url, wwwForm);
    }
}
