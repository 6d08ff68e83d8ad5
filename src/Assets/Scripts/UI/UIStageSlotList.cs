/*
 * Fills the stage slots in order with map records 1 to n, closing any slot with no record. Unless
 * the current stage index is 1, it then shifts the row so the slot for that index sits at the
 * row's origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageSlotList : MonoBehaviour {
	public UIStageSlot[] stageList;
	public RectTransform list;


	public void Find() {
		stageList = gameObject.GetComponentsInChildren<UIStageSlot>();
	}

	/// <summary>
	/// Keeps the slot from an earlier Open if no slot matches the current stage index this time.
	/// </summary>
	UIStageSlot m_lastSlot;
	public void Open() {

		for(int i = 0; i < stageList.Length; i++) {
			MapRecord record = XcSingleton<TableMgr>.Instance.mapTable.GetRecord(i + 1);
			if(record == null) {
				stageList[i].Close();
			}
			else {
				stageList[i].Open(record);	
			}

			if((i+1) == GameInfoMgr.Instance.stageData.stageIdx) {
				m_lastSlot = stageList[i];
			}
		}

		if(GameInfoMgr.Instance.stageData.stageIdx == 1) return;

		if(null != m_lastSlot) {

			Vector3 localPos = list.localPosition;

			// Negating the slot's x brings it to the origin; a slot at x 600 moves the list to
			// -600.
			localPos.x = -m_lastSlot.transform.localPosition.x;

			list.localPosition = localPos;
		}

	}
}
