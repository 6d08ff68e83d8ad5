/*
 * An options dialog with sound and music toggles and buttons for controls, story, purchase
 * restore, bug report, language, cloud save and load, and a social page. Bug, save and load
 * require HttpMgr to be idle and initialized; if it isn't initialized, they start a cloud login or
 * re-check it and stop. Save and load ask for confirmation in a message box whose OK callback
 * shows the loading screen and sends the matching HTTP request. Awake syncs the toggles from the
 * current volumes and adds the button sound before each click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;
public class UIOptionDlg : UIBaseDlg {
	public Button btnClose;

	public Toggle toggleSound;
	public Toggle toggleBgm;

	public Button btnFacebook;
	public Button btnCont;
	public Button btnStory;

	public Button btnResetInapp;
	public Button btnBug;

	public Button btnLange;

	public Button btnSave;
	public Button btnLoad;

	void OnClick_Close() {
		Close();
	}

	void OnClick_Cont(){

		MonoSingletonBase<UIMainDlg>.Instance.touchMoveDlg.Open();
	}

	void OnClick_Story()
	{
		GameBaseMgr.Instance.OpenTutorialScene();
	}

	void OnClick_ResetInapp()
	{

		InappMgr.Instance.RestorePurchase();
	}

	void OnClick_Bug()
	{
		// A request already in flight blocks a new one, so repeated taps do nothing.
		if(HttpMgr.Instance.isConnecting) return;

		// Not initialized: log in if not logged in, otherwise let the main dialog re-check the
		// login; either way the bug dialog does not open on this click.
		if(!HttpMgr.Instance.isInit) {
			if(!CloudMgr.Instance.IsLogin()) {
				CloudMgr.Instance.Login();
			}
			else {
				MonoSingletonBase<UIMainDlg>.Instance.CheckLogin();
			}
			return;
		}

		MonoSingletonBase<UIMainDlg>.Instance.bugDlg.Open();
	}

	void OnClick_Lang()
	{
		MonoSingletonBase<UIMainDlg>.Instance.languageDlg.Open();
	}
	void OnClick_Save()
	{
		if(HttpMgr.Instance.isConnecting) return;

		if(!HttpMgr.Instance.isInit) {
			if(!CloudMgr.Instance.IsLogin()) {
				CloudMgr.Instance.Login();
			}
			else {
				MonoSingletonBase<UIMainDlg>.Instance.CheckLogin();
			}
			return;
		}

		// Only the OK button runs the save, through OnEvent_SaveData; cancel has no callback.
		MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(37),
			UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN,
		    OnEvent_SaveData,
		    null,
		    null);
		
	}

	void OnEvent_SaveData()
	{

		MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();
		HttpMgr.Instance.SendHttp(HttpMgr.Instance.saveGameData);
	}

	void OnClick_Load()
	{
		if(HttpMgr.Instance.isConnecting) return;

		if(!HttpMgr.Instance.isInit) {
			if(!CloudMgr.Instance.IsLogin()) {
				CloudMgr.Instance.Login();
			}
			else {
				MonoSingletonBase<UIMainDlg>.Instance.CheckLogin();
			}
			return;
		}

		DateTime dt = DateTime.Parse(HttpMgr.Instance.saveTime);

		StringBuilder sb = new StringBuilder();

		sb.Append(XcSingleton<TableMgr>.Instance.stringTable.GetText(38));
		// Appends the stored save time as year.month.day hour:minute with no zero padding, so 9:05
		// shows as 9:5.
		sb.AppendFormat("\n({0}.{1}.{2} {3}:{4})",dt.Year,dt.Month,dt.Day,dt.Hour,dt.Minute);

		MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(sb.ToString(),
			UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN,
		    OnEvent_LoadData,
		    null,
		    null);
	}

	void OnEvent_LoadData()
	{
		MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();
		HttpMgr.Instance.SendHttp(HttpMgr.Instance.loadGameData);
	}

	void OnClick_FaceBook() {
		//페이스북
		Application.OpenURL(Define.facebook_url);

		// Reports the facebook mission to the mission data after the page is opened.
		GameInfoMgr.Instance.misstionData.SetMisstion(eMISSTION_TYPE.facebook);
	}

	void OnClick_Sound(bool _isOn)
	{
		// Toggles are all or nothing: on sets volume 1.0, off sets 0.0.
		SoundMgr.Instance.SetVolume_effect(_isOn ? 1.0f : 0.0f, true);
	}

	void OnClick_Bgm(bool _isOn)
	{
		SoundMgr.Instance.SetVolume_bgm(_isOn ? 1.0f : 0.0f, true);
	}

	void Awake() {
		if(null != btnClose) {
			btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnClose.onClick.AddListener(OnClick_Close);
		}

		if(null != btnFacebook) {
			btnFacebook.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnFacebook.onClick.AddListener(OnClick_FaceBook);
		}

		if(null != toggleBgm) {
			// The state is set before the listener is added, so syncing from the current volume
			// does not call SetVolume back.
			toggleBgm.isOn = SoundMgr.Instance.getVolume_bgm > 0.0f ? true : false;
			toggleBgm.onValueChanged.AddListener(OnClick_Bgm);
		}

		if(null != toggleSound) {
			toggleSound.isOn = SoundMgr.Instance.getVolume_effect > 0.0f ? true : false;
			toggleSound.onValueChanged.AddListener(OnClick_Sound);
		}

		if(null != btnCont) {
			btnCont.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnCont.onClick.AddListener(OnClick_Cont);
			// The controls button starts disabled here, and nothing in this class enables it.
			btnCont.interactable = false;
		}

		if(null != btnStory) {
			btnStory.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnStory.onClick.AddListener(OnClick_Story);
		}

		if(null != btnResetInapp) {
			btnResetInapp.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnResetInapp.onClick.AddListener(OnClick_ResetInapp);
		}

		if(null != btnBug) {
			btnBug.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnBug.onClick.AddListener(OnClick_Bug);
		}

		if(null != btnLange) {
			btnLange.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnLange.onClick.AddListener(OnClick_Lang);
		}

		if(null != btnSave) {
			btnSave.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnSave.onClick.AddListener(OnClick_Save);
		}

		if(null != btnLoad) {
			btnLoad.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnLoad.onClick.AddListener(OnClick_Load);
		}

	}
}
