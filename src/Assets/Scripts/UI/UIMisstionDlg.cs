/*
 * A dialog that opens the mission list along with itself and closes when its close button, wired
 * in Awake, is clicked.
 */
using UnityEngine;

public class UIMisstionDlg : UIBaseDlg {

	public UIMisstionList misstionList;

	public UnityEngine.UI.Button btnClose;

	public override void Open()
	{
		base.Open();

		misstionList.Open();
	}

	void OnClick_Close() {

		Close();
	}

	void Awake() {
		if(null != btnClose) {
			btnClose.onClick.AddListener(OnClick_Close);
		}
	}
}
