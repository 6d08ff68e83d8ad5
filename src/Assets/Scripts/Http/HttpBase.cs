/*
 * Base for one HTTP request component: a subclass builds the request in GetWWW and parses the
 * reply text in ReceiveData, while Send, run as a coroutine, drives the shared sequence. Send
 * yields on the request and hands any non-empty text to ReceiveData. It then calls FailedReceive
 * or SuccessReceive depending on the error field, and always ends with EndEvent, which closes the
 * loading panel. The static GetData helpers read JSON fields with fallbacks, and the data classes
 * use them too.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MiniJSON;

// http 통신 오브젝트.
public abstract class HttpBase : MonoBehaviour
{
    /// <summary>
    /// True only while Send is running; HttpMgr reads it from the most recently sent request to
    /// tell whether a call is in flight.
    /// </summary>
    public bool isConnecting;

    protected abstract void ReceiveData( WWW _www );
    protected abstract WWW GetWWW();

    protected Dictionary< string , object > GetData( string _text )
    {
        Dictionary <string, object> data = (Dictionary < string, object >)Json.Deserialize( _text );
        if( null == data )
        {
            Debug.LogError( "GetData()[ null == data ]" );
            return null;
        }

        return data;
    }

    public static long GetData( Dictionary<string , object> _data , string _key , long _def )
    {
        if( null == _data )
            return _def;

        if( false == _data.ContainsKey( _key ) )
        {
            Debug.LogError( "Http_Login()[no key : " + _key );
            return _def;
        }

        // The stored value must be a boxed long; any other boxed type makes this unboxing cast
        // throw.
        return (long)_data[ _key ];
    }

    public static string GetData( Dictionary<string , object> _data, string _key )
    {
        if( null == _data )
            return string.Empty;

        if( false == _data.ContainsKey( _key ) )
        {
            Debug.LogError( "Http_Login()[no key : " + _key );
            return string.Empty;
        }

        // filter null..
        if( null == _data[ _key ] )
            return string.Empty;

        return _data[ _key ].ToString();
    }

    protected virtual void SuccessReceive()
    { }

    protected virtual void FailedReceive()
    {
        if( null != MonoSingletonBase<UIMsgBoxMgr>.Instance && null != XcSingleton<TableMgr>.Instance.stringTable)
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox( XcSingleton<TableMgr>.Instance.stringTable.GetText( 51 ));
    }

    protected virtual void EndEvent()
    {
        if (null == MonoSingletonBase<UIMsgBoxMgr>.Instance)
            return;

        // 통신 다 하고도.. 로딩 판넬이 있는경우.. 있으면 닫는다!
        MonoSingletonBase<UIMsgBoxMgr>.Instance.CloseLoading();
    }

    public IEnumerator Send()
    {
        // temp...
        isConnecting = true;
        WWW _www = GetWWW();
        // When GetWWW returns null, no request is made, but EndEvent still runs and isConnecting
        // still drops back to false.
        if( null != _www )
        {
            yield return _www;

            // ReceiveData runs before the error check, so a reply body is parsed even when an
            // error is also reported.
            if( null != _www.text &&
                0 < _www.text.Length )
                ReceiveData( _www );

            if (_www.error != null)
            {
                FailedReceive();
            }
            else
            {
                SuccessReceive();
            }
        }
        
        EndEvent();

        // temp...
        isConnecting = false;
    }
}
