/*
 * Loads saved progress for the current GameUserID from user/loadData. On result 0 with a UserInfo
 * object, each of four sections is reset with Init when its key is missing, or else filled from a
 * JSON string nested inside UserInfo. Afterwards the game info is saved and a loaded message is
 * shown. Any other result shows the code in a message box.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;


public class Http_LoadGameData : HttpBase
{
    #region overide

    protected override void ReceiveData (WWW _www)
    {
        if(_www.text == null)
            return;

        Dictionary <string, object> data = GetData(_www.text);
        if(null == data)
            return;

        long result = GetData(data, "result", -1);
        if (result == 0)
        {
            // 데이터 파싱.
            if (data.ContainsKey("UserInfo"))
            {
                // Each section value is itself a JSON-encoded string, so it is deserialized a
                // second time before SetData; a non-string value makes the string cast throw.
                Dictionary<string, object> userInfo = (Dictionary<string, object>)data["UserInfo"];

                if (false == userInfo.ContainsKey("gameData"))
                {
                    GameInfoMgr.Instance.gameData.Init();
                }
                else
                    GameInfoMgr.Instance.gameData.SetData((Dictionary<string, object>)MiniJSON.Json.Deserialize((string)userInfo["gameData"]));

                if (false == userInfo.ContainsKey("shopData"))
                {
                    GameInfoMgr.Instance.statData.Init();
                }
                else
                    GameInfoMgr.Instance.statData.SetData((Dictionary<string, object>)MiniJSON.Json.Deserialize((string)userInfo["shopData"]));

                if (false == userInfo.ContainsKey("stageData"))
                {
                    GameInfoMgr.Instance.stageData.Init();
                }
                else
                    GameInfoMgr.Instance.stageData.SetData((Dictionary<string, object>)MiniJSON.Json.Deserialize((string)userInfo["stageData"]));


                if (false == userInfo.ContainsKey("misstionData"))
                {
                    GameInfoMgr.Instance.misstionData.Init();
                }
                else
                    GameInfoMgr.Instance.misstionData.SetData((Dictionary<string, object>)MiniJSON.Json.Deserialize((string)userInfo["misstionData"]));

                // Save runs once, after all four sections hold either server data or Init
                // defaults.
                GameInfoMgr.Instance.Save();

                // 불러왔습니다 창
                MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(41));
            }
        }
        else if (result == 100)
        {
            // Result 100 shows the same message as every other failure code.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("server error : " + result);
            return;
        }
        else
        {
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("server error : " + result);
            return;
        }
    }

    protected override WWW GetWWW()
    {
        string query = string.Format("{0}/{1}", HttpMgr.Instance.getUrl, "user/loadData?");
        
        WWWForm form = new WWWForm();
        // The ID is sent as text; it is -1 when no user ID has been set in HttpMgr.
        form.AddField("GameUserID", HttpMgr.Instance.GameUserID.ToString());

        return new WWW(query, form);
    }

    #endregion
}
