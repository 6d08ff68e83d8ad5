/*
 * Sets up a message box with either one centred OK button or an OK/Cancel pair. Each button closes
 * the box and then runs the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIMsgBox : MonoBehaviour 
{
	public Button btnOk;
	public Button btnCancel;
	public Button btnCenterOk;
	
	public Text	title;
	public Text	text;


	public enum eBTN_TYPE
	{
		OK_BTN,
		OK_CANCEL_BTN,
	}

	public void Open(eBTN_TYPE eBtnType, string strTitle, string strText, UnityAction _onOk, UnityAction _onCancel)
	{		
		if (null != btnOk)
		{
			// Old listeners are removed first so a reused box drops the callbacks from an earlier
			// Open. Close is added before the callback, so it runs first on each click.
			btnOk.onClick.RemoveAllListeners();
			btnOk.gameObject.SetActive(eBTN_TYPE.OK_CANCEL_BTN == eBtnType);
			btnOk.onClick.AddListener(Close);
			if (null != _onOk)
			{
				btnOk.onClick.AddListener(_onOk);
			}
		}
        if (null != btnCancel)
        {
			btnCancel.onClick.RemoveAllListeners();
			btnCancel.gameObject.SetActive(eBTN_TYPE.OK_CANCEL_BTN == eBtnType);
			btnCancel.onClick.AddListener(Close);
			if (null != _onCancel)
			{
				btnCancel.onClick.AddListener(_onCancel);
			}
		}
		if (null != btnCenterOk)
		{
			btnCenterOk.onClick.RemoveAllListeners();
			// The centred OK shows only in OK_BTN mode, and it takes the same _onOk as the paired
			// button.
			btnCenterOk.gameObject.SetActive(eBTN_TYPE.OK_CANCEL_BTN != eBtnType);
			btnCenterOk.onClick.AddListener(Close);
			if (null != _onOk)
			{
				btnCenterOk.onClick.AddListener(_onOk);
			}
		}
		
		text.text = strText;
		// A null title leaves the existing title text unchanged.
		if (null != title && null != strTitle)
		{
			title.text = strTitle;
		}
	  }

	protected void Close()
	{
		MonoSingletonBase<UIMsgBoxMgr>.Instance.CloseMsgBox(this);
	}
}
