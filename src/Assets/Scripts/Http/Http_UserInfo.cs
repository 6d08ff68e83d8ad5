/*
 * Logs in using HttpMgr's token as an Authorization header. On result 0 it marks HttpMgr
 * initialised and stores the user id, server time and last save time from the reply. Any other
 * result shows the code in a message box.
 */
using UnityEngine;
using System.Collections.Generic;

public class Http_UserInfo : HttpBase 
{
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
            HttpMgr.Instance.isInit = true; 
            // A missing UserInfo key gives -1, and later requests send that value as GameUserID.
            HttpMgr.Instance.GameUserID = (int)GetData(jsonData, "UserInfo", -1); 
            HttpMgr.Instance.SetServerTime(GetData(jsonData, "time")); 
            HttpMgr.Instance.saveTime = GetData(jsonData, "saveTime"); 
        }
        else 
        {
            // message
            UIMsgBoxMgr.Instance.OpenMsgBox("알수없는 에러 : " + result);
        }
    }

    protected override WWW GetWWW()
    {
        var url = string.Format("{0}/user/", HttpMgr.Instance.getUrl);

        Dictionary<string, string> header = new Dictionary<string, string>();
        header["Authorization"] = HttpMgr.Instance.token;

        // Passing a null body together with headers makes WWW send a GET request.
        return new WWW(url, null, header); 
    }
}
