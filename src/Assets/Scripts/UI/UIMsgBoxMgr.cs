/*
 * Creates message boxes and a single loading overlay under this singleton's transform, placing
 * each at local z of -1000.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIMsgBoxMgr : MonoSingletonBase<UIMsgBoxMgr> 
{
    public GameObject loading;

	/// <summary>
	/// Returns null if the prefab fails to load or has no UIMsgBox; in the second case the spawned
	/// object is destroyed first. The defaults give an OK-only box with no callbacks and no title.
	/// </summary>
	public UIMsgBox OpenMsgBox(string strText, UIMsgBox.eBTN_TYPE eBtnType = UIMsgBox.eBTN_TYPE.OK_BTN,
		UnityAction _onOk = null, UnityAction _onCancel = null, string strTitle = null)
    {
		string fileName = "UI/MsgBox";
		GameObject uiMsgBox = ResUtil.CreateGameObject(fileName, transform);
		if (null == uiMsgBox)
		{
			return null;
		}
		
		UIMsgBox msgBox = uiMsgBox.gameObject.GetComponent<UIMsgBox>();
		if (null == msgBox)
		{
			GameObject.Destroy(uiMsgBox);
			Debug.LogError("UIMsgBoxMgr::OpenMsgBox()[null == msgBox] : UI/MsgBox ");
			return null;
		}
		
		msgBox.Open(eBtnType, strTitle, strText, _onOk, _onCancel);
		
		msgBox.transform.localPosition = new Vector3(0f, 0f, -1000f);
		return msgBox;
    }

	public void CloseMsgBox(UIMsgBox _msgBox)
	{
		if (null == _msgBox)
		{
			return;
		}
		
		GameObject.Destroy(_msgBox.gameObject);
		_msgBox = null;
	}

    public void OpenLoading()
    {
        // At most one overlay exists: a call while one is open does nothing. CloseLoading clears
        // the field, so the next call creates a fresh overlay.
        if (null != loading)
            return;

        string fileName = "UI/loading";
        loading = ResUtil.CreateGameObject(fileName, transform);
        loading.transform.localPosition = new Vector3(0f, 0f, -1000f);
    }

    public void CloseLoading()
    {
        if (null == loading)
            return;

        GameObject.Destroy(loading);
        loading = null;
    }
}
