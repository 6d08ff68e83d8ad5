/*
 * One mission row. Open stores the saved mission data, and ResetData draws its description,
 * reward, progress and complete/reward badges. The reward button is interactable only in the
 * reward state. It pays gold or cash per the record, then either marks the mission complete at its
 * max level or resets progress and moves to the next level. It saves both game and mission data
 * and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMisstionSlot : UIListItem {

	public Button btnReward;

	public Text textDest;
	public Text textReward;
	public Text textComplete;

	public GameObject biComplete;
	public GameObject biReward;

	MisstionSaveData misstionData;

	public void Open(MisstionSaveData _misstionData)
	{
		gameObject.SetActive(true);

		misstionData = _misstionData;

		ResetData();

	}

	public override void ResetData()
	{
		base.ResetData();

		// Without data only the base reset runs, and the labels keep their previous contents.
		if(misstionData == null) return;

		biComplete.SetActive(misstionData.state == eMISSTION_STATE.complete);
		biReward.SetActive(misstionData.state == eMISSTION_STATE.reward);


		textDest.text = misstionData.getRecord.getDest;
		textReward.text = MathUtil.GetGoldString(misstionData.getRecord.reward_amount);
		textComplete.text = string.Format("{0}/{1}",misstionData.complete_count,misstionData.getRecord.check_amount);

		// This only hides the progress text; ResetData never reactivates it.
		if(misstionData.getRecord.check_type == eMISSTION_TYPE.NONE
			|| misstionData.getRecord.check_type == eMISSTION_TYPE.day_reward) {
			textComplete.gameObject.SetActive(false);
		}

		btnReward.interactable = misstionData.state == eMISSTION_STATE.reward;
	}


	void OnClick_Reward()
	{
		if(misstionData == null) return;
		if(misstionData.state != eMISSTION_STATE.reward) return;

		// Reward types other than gold and cash return here, before any state change or save.
		switch(misstionData.getRecord.reward_type) {
		case eREWARD_TYPE.gold:
			GameInfoMgr.Instance.gameData.AddGold(misstionData.getRecord.reward_amount);
			MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(11),
																	misstionData.getRecord.reward_amount),
			                                                   UIMsgBox.eBTN_TYPE.OK_BTN,
			                                                   null,
			                                                   null,
			                                                   null);
			break;
		case eREWARD_TYPE.cash:
			GameInfoMgr.Instance.gameData.AddCash(misstionData.getRecord.reward_amount);
			MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(12),
			                                                                 misstionData.getRecord.reward_amount),
			                                                   UIMsgBox.eBTN_TYPE.OK_BTN,
			                                                   null,
			                                                   null,
			                                                   null);
			break;
		default: return;
		}

		// Once the level reaches the table's max level, the mission stays complete with progress
		// zeroed. Below it, for example level 2 of max 5, it returns to idle at level 3.
		int max = XcSingleton<TableMgr>.Instance.misstionTable.GetMaxLevel((eMISSTION_TYPE)misstionData.misstion_type);

		if(max <= misstionData.level) {
			misstionData.complete_count = 0;
			misstionData.state = eMISSTION_STATE.complete;
		}
		else {

			misstionData.complete_count = 0;
			misstionData.state = eMISSTION_STATE.idle;
			misstionData.level++;
		}



		// Both stores are saved after the reward is paid and the mission state is updated.
		GameInfoMgr.Instance.gameData.Save();
		GameInfoMgr.Instance.misstionData.Save();


		ResetData();
	}

	void Awake() {
		if(null != btnReward) {
			btnReward.onClick.AddListener(OnClick_Reward);
			// The click sound is registered after the reward handler, so it plays after the
			// handler runs.
			btnReward.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
		}
	}
}
