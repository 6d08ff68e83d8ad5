/*
 * Uploads the player's whole local state to the save endpoint, keyed by the game user id, as four
 * JSON strings serialized by GameInfoMgr. A result of 0 shows a success message and stores the
 * server's saveTime on HttpMgr. Any other result shows the raw code, and EndEvent closes the
 * loading indicator.
 */
using UnityEngine;

public class Http_SaveGameData : HttpBase 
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
            UIMsgBoxMgr.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(40));
            HttpMgr.Instance.saveTime = GetData(jsonData, "saveTime"); 
        }
        else if( 100 == result )
        {
            UIMsgBoxMgr.Instance.OpenMsgBox("server error : " + result);
        }
        else 
        {
            UIMsgBoxMgr.Instance.OpenMsgBox("server error : " + result); 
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
        var url = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "user/saveData?"); 

        var wwwForm = new WWWForm();
        wwwForm.AddField("GameUserID", HttpMgr.Instance.GameUserID.ToString());
        // The shopData field carries statData's JSON. Each field is a separate serialized
        // dictionary, not the combined document that GameInfoMgr.GetData builds.
        wwwForm.AddField("gameData", GameInfoMgr.Instance.GetData_gameData());
        wwwForm.AddField("shopData", GameInfoMgr.Instance.GetData_statData());
        wwwForm.AddField("stageData", GameInfoMgr.Instance.GetData_stageData());
        wwwForm.AddField("misstionData", GameInfoMgr.Instance.GetData_misstionData());

        return new WWW(url, wwwForm); 
    }
}
