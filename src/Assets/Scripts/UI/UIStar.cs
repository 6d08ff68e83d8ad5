/*
 * Shows the first _count star objects and hides the rest, so a count of 2 with 3 stars shows stars
 * 0 and 1.
 */
using UnityEngine;

public class UIStar : UIBaseDlg {
	public GameObject[] starList;

	public void SetStar(int _count) {


		for(int i = 0; i < starList.Length; i++) {
			starList[i].SetActive(i < _count);
		}
	}

}
