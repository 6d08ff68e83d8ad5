/*
 * Submits a bug report built from the public BugType, dest and email fields plus HttpMgr's uuid.
 * Success shows a localized message, codes 100 and 1 show the raw code, and other codes show
 * nothing. EndEvent closes the loading indicator.
 */
using UnityEngine;

public class Http_bugAdd : HttpBase 
{
    /// <summary>
    /// Set these fields before the request is sent, because GetWWW reads them while building the
    /// form. dest and email start as empty strings, so an unset field is posted as empty text.
    /// </summary>
    public int BugType; 
    public string dest = string.Empty; 
    public string email = string.Empty;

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
        if( result == 0 )
        {
            UIMsgBoxMgr.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(53)); 
        }
        else if (result == 100 )
        {
            UIMsgBoxMgr.Instance.OpenMsgBox("server error : " + result);
        }
        else if (result == 1 )
        {
            UIMsgBoxMgr.Instance.OpenMsgBox("server error : " + result);
        }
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
        var url = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "bug/add?"); 

        var wwwForm = new WWWForm();
        wwwForm.AddField("UUID", HttpMgr.Instance.uuid);
        wwwForm.AddField("dest", dest);     
        wwwForm.AddField("BugType", BugType);
        wwwForm.AddField("email", email);
     
        return new WWW(url, wwwForm); 
    }
}
