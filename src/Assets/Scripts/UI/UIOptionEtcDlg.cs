/*
 * A smaller sound options dialog. Awake syncs its two toggles from the current volumes, then
 * listens for changes to turn effect or music volume fully on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOptionEtcDlg : UIBaseDlg {
	public Button btnClose;

	public Toggle toggleEffectSound;
	public Toggle toggleBgmSound;

	void OnClick_sound(bool _isOn)
	{
		SoundMgr.Instance.SetVolume_effect(_isOn ? 1.0f : 0.0f, true);
	}

	void OnClick_bgm(bool _isOn)
	{
		SoundMgr.Instance.SetVolume_bgm(_isOn ? 1.0f : 0.0f, true);
	}

	void Awake()
	{
		if(null != btnClose) {

			btnClose.onClick.AddListener(Close);
		}

		// The toggles are used without null checks, so both must be assigned; setting them before
		// adding listeners avoids calling SetVolume back.
		toggleBgmSound.isOn = SoundMgr.Instance.getVolume_bgm > 0.0f ? true : false;
		toggleEffectSound.isOn = SoundMgr.Instance.getVolume_effect > 0.0f ? true : false;

		
		toggleBgmSound.onValueChanged.AddListener(OnClick_bgm);
		toggleEffectSound.onValueChanged.AddListener(OnClick_sound);
	}

	public override void Open()
	{
		base.Open();

	}
}
