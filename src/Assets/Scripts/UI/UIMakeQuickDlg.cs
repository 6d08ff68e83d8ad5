/*
 * Hides quick-make slots for unit kinds not yet unlocked: on Start each slot's entity kind is
 * checked against the matching stat upgrade level, and a level of zero or below closes that slot.
 */
using UnityEngine;

public class UIMakeQuickDlg : MonoBehaviour {
	public UIMakeQuickSlot[] slotlist;

	public void Start()
	{
		for(int i = 0; i < slotlist.Length; i++) {

			// Kinds other than SPEAR, ARCHER and CATAPULT match no case, so their slots stay
			// visible.
			switch(slotlist[i].entityKind) {
				case eENTITY_KIND.SPEAR:
					if(GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.SPEAR).lv <= 0) {
						slotlist[i].Close();
					}
					break;
				case eENTITY_KIND.ARCHER:
					if(GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.ARCHER).lv <= 0) {
						slotlist[i].Close();
					}
					break;
				case eENTITY_KIND.CATAPULT:
					if(GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.CATAPULT).lv <= 0) {
						slotlist[i].Close();
					}
					break;
			}
		}
	}
}
