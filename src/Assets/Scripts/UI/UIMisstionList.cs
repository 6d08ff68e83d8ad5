/*
 * Builds the mission list once from the mission table and afterwards only refreshes it. On the
 * first Open, each table entry is matched to saved mission data by the check type of its first
 * record, and one slot prefab is made per match. Later opens call ResetData on the existing slots.
 * After building, ResetList sizes the container to fit the slots.
 */
using UnityEngine;

public class UIMisstionList : UIList {

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public override void Open()
	{
		gameObject.SetActive(true);

		if(m_itemList.Count > 0) {

			for(int i = 0; i < m_itemList.Count; i++) {
				m_itemList[i].ResetData();
			}
		}
		else {


			var iter = XcSingleton<TableMgr>.Instance.misstionTable.getRecordList.GetEnumerator();

			while(iter.MoveNext()) {
				if(null == iter.Current.Value) continue;
				// Entries with null or empty record lists, or with no saved data, get no slot.
				if(iter.Current.Value.Count <= 0) continue;

				MisstionSaveData data = GameInfoMgr.Instance.misstionData.GetMisstionSaveData(iter.Current.Value[0].check_type);
				if(data == null) continue;
				// Completed facebook, review and twitter missions are left out of the list; other
				// completed missions still show.
				if(data.state == eMISSTION_STATE.complete) {

					bool isSpecial = false;
					switch((eMISSTION_TYPE)data.misstion_type) {
					case eMISSTION_TYPE.facebook:
						isSpecial = true;
						break;
					case eMISSTION_TYPE.review:
						isSpecial = true;
						break;
					case eMISSTION_TYPE.twitter:
						isSpecial = true;
						break;
					}

					if(isSpecial) continue;
				}

				CreateItem(data);
			}

			ResetList();
		}
	}

	public void CreateItem(MisstionSaveData _data)
	{
		GameObject obj = ResUtil.CreateGameObject("UI/UIMisstionSlot",listAttackParent.transform);
		if(null == obj) {
			return;
		}

		UIMisstionSlot slot = obj.GetComponent<UIMisstionSlot>();

		slot.Open(_data);
		
		m_itemList.Add(slot);
	}

	public override void ResetList()
	{
		RectTransform rt = attachParent.GetComponent<RectTransform>();
	
		if(null == rt) {
			return;
		}

		// Length is width per item plus spacing between items. For example, 3 items of 100 with
		// spacing 10 give 320, which is raised to minWidth if smaller.
		float w = width * m_itemList.Count + spacing * (m_itemList.Count - 1);
		
		if(minWidth > w) w = minWidth;

		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,w);

		Vector2 v = new Vector3(0,0);

		// Offsets the container by half of the length beyond minWidth, so a list at exactly
		// minWidth sits at 0.
		v.y = -(w - minWidth) * 0.5f;
		rt.localPosition =  v;
	}
}
