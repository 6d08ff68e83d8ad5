using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class Http_Login : HttpBase
{
    public string nickName = string.Empty;

    #region overide

    /// <summary>
    /// Left empty, so a failed login shows no network error box, unlike the base.
    /// </summary>
    protected override void FailedReceive()
    {
    }

    protected override void ReceiveData(WWW _www)
    {
        if (_www.text == null)
            return;
        
        Dictionary<string, object> data = GetData(_www.text);
        if (null == data)
            return;

        // 모든 로그인에 관련된 처리.
        // info code	        설명
        // 0	                성공
        // 100	                이미 가입되어 있는 id


        /*
        로그인 : /user/login?para1=val1&p
        입력 인자
        Locale	        디바이스 언어 정보	
        NickName	    디바이스 닉네임	
        DeviceType	    디바이스 타입 1:iOS , 2:Android , 3:Web , 4:MacStandalone
        UUID	            디바이스 아이디	
        출력 값
        result	        결과 (성공시 0, 실패시 코드)	
        */
        long result = GetData(data, "result" , -1);

        if (result == 0)
        {
            // The token is stored first and then userInfo is sent. SendHttp makes userInfo the
            // current request, so isConnecting then follows it.
            HttpMgr.Instance.token = GetData(data, "token");

            HttpMgr.Instance.SendHttp(HttpMgr.Instance.userInfo);

            // 서버에 있는 계정 정보 요청하기.
        }
        else if (100 == result)
        {
            // 이미 가입되어 있음.
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(52));
            return;
        }
        else
        {
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox("알수없는 에러 : " + result);
            return;
        }
    }
    
    protected override WWW GetWWW()
    {
        string query = string.Format("{0}/user/login?", HttpMgr.Instance.getUrl);
        WWWForm form = new WWWForm();

        // 디바이스 언어 정보
        form.AddField("Locale", Application.systemLanguage.ToString());

        // Nicknames over 30 characters are replaced by the fixed "overname" rather than cut.
        // Exactly 30 characters still passes.
        if (nickName.Length > 30)
        {
            // over name length...
            form.AddField("NickName", "overname");
        }
        else
        {
            form.AddField("NickName", nickName);
        }
        
        // 디바이스 타입 1:iOS , 2:Android , 3:Web , 4:MacStandalone
        form.AddField("DeviceType", (int)Application.platform);
        // 디바이스 아이디
        form.AddField("UUID", HttpMgr.Instance.uuid);

        return new WWW(query, form);
    }

    #endregion
}
