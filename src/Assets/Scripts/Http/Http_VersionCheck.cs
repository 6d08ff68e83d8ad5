/*
 * Asks the server for the latest app version for the device language. When that version is newer
 * than Application.version, it flags HttpMgr to show the update dialog and calls ResultVersion.
 * FailedReceive is overridden as empty, so a failed check stays silent.
 */
using UnityEngine;

public class Http_VersionCheck : HttpBase 
{
    protected override void FailedReceive()
    {}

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
        if( 0 == result )
        {
            var version = GetData(jsonData, "version"); 

            // System.Version compares component by component, so 1.10.0 counts as newer than
            // 1.9.0. Parse throws on a null or malformed string.
            System.Version versionValue = System.Version.Parse(version); 
            System.Version currentVersion = System.Version.Parse(Application.version); 

            if( versionValue > currentVersion ) 
            {
                HttpMgr.Instance.isNeedOpenVersionDlg = true; 
                HttpMgr.Instance.ResultVersion(); 
            }
        }
        else 
        {
            UIMsgBoxMgr.Instance.OpenMsgBox("server error : " + result);
        }
    }

    protected override WWW GetWWW()
    {
        var url = string.Format("{0}/user/{1}", HttpMgr.Instance.getUrl, "version?"); 

        var wwwForm = new WWWForm();
        wwwForm.AddField("Locale", Application.systemLanguage.ToString());        

        return new WWW(url, wwwForm); 
    }
}
