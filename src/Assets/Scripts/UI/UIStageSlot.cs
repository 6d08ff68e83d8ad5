/*
 * A stage select button for one map record. ResetData reads the stage's state and saved stars,
 * shows the stage number unless the stage is closed, and activates the image matching the state.
 * Stars show only for open stages. Clicks open the ready dialog for any stage that isn't closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageSlot : MonoBehaviour {

	public Button btnClick;

	public GameObject openImg;
	public GameObject closeImg;
	public GameObject readyImg;

	public Text textNumber;

	public UIStar star;

	public StageData stageData;

	eSTAGE_STATE m_state;

	public MapRecord mapRecord;

	public void Close() {
		gameObject.SetActive(false);
	}

	public void Open(MapRecord _record) {
		gameObject.SetActive(true);

		mapRecord = _record;
		ResetData();
	}

	public void ResetData() {
		if(mapRecord == null) return;

		// The number is hidden first so closed stages end up without it.
		textNumber.gameObject.SetActive(false);

		m_state = GameInfoMgr.Instance.stageData.GetStageState(mapRecord.index);

		if(m_state != eSTAGE_STATE.CLOSE) {
			textNumber.gameObject.SetActive(true);
			textNumber.text = mapRecord.index.ToString();
		}

		stageData = GameInfoMgr.Instance.stageData.GetStage(mapRecord.index);

		// Stages with no saved data show zero stars.
		if(stageData != null) {
			star.SetStar(stageData.star);	
		}
		else {
			star.SetStar(0);
		}



		openImg.SetActive(m_state == eSTAGE_STATE.OPEN);
		closeImg.SetActive(m_state == eSTAGE_STATE.CLOSE);
		readyImg.SetActive(m_state == eSTAGE_STATE.READY);

	
		if(m_state == eSTAGE_STATE.OPEN) star.Open();
		else star.Close();
	}

	void OnClick_Select() {
		if(mapRecord == null) return;


		// Uses the state cached by the last ResetData, not a fresh lookup.
		if(m_state == eSTAGE_STATE.CLOSE) return;

		MonoSingletonBase<UIMainDlg>.Instance.readyDlg.Open(mapRecord);
	}

	void Awake() {
		if(null != btnClick) {
			btnClick.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnClick.onClick.AddListener(OnClick_Select);
		}
	}
}
