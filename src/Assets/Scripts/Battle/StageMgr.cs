/*
 * Player stage. It builds the tower from the player's stat data along with the farms and the
 * formation anchor, and each frame it also handles the rally flag. A left click outside the UI
 * while the quick slot is in flag mode raycasts onto terrain. The hit moves the formation anchor
 * there, switches the slot to flag_active and shows the flag. The flag hides once the slot leaves
 * flag_active.
 */
using UnityEngine;

public class StageMgr : StageBase 
{
	public GameObject flag;

	public static StageMgr Instance;

	void Awake()
	{
		Instance = this;
	}

	public override void Create()
	{
		string path = GameInfoMgr.Instance.statData.GetPath(eSTAT_KIND.TOWER); 
		CreateTower(path);		
		CreateFarm();
		soldierPosition = soldierPos.position;

		m_rewardGold = GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.TOWER,eSTAT.gold);	
		
		for (int i = 0; i < towerAttack.Length; ++i) {
			towerAttack[i].attackValue = GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.TOWER, eSTAT.attack);	
			towerAttack[i].maxAttackValue = Define.GetMaxAttack(towerAttack[i].attackValue,GameInfoMgr.Instance.statData.GetLevel(eSTAT_KIND.TOWER));
			towerAttack[i].Close();
		}

		flag.SetActive(false);
	}	

	/// <summary>
	/// Same as the base version, plus a z scale of 0.7 on the tower.
	/// </summary>
	public override void CreateTower(string _path)
	{
		if (tower != null){
			Destroy(tower.gameObject);
		}
		GameObject towerObj = ResUtil.CreateGameObject(_path, towerPos);		
		tower = towerObj.GetComponent< Tower >();
		tower.transform.localRotation = Quaternion.AngleAxis(90, Vector3.left);

		tower.Init(0, eENTITY_TYPE.USER, eTEAM.USER, XcSingleton< TableMgr >.Instance.entityTable.GetRecord(500), Vector3.zero, Quaternion.identity);
		tower.transform.localScale = new Vector3(1,1,0.7f);
		EntityMgr.Instance.userList.Add(tower);
		tower.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.TOWER,eSTAT.hp));			
		tower.getData.Init();
		tower.GetPanel();
	}

	public override void UpdateLogic()
	{
		base.UpdateLogic();
		if (flag.activeSelf  && MonoSingletonBase< UIPlayBattleDlg >.Instance.quickDlg.getKind != UIQuickSlotDlg.eMENU_KIND.flag_active) {
			flag.SetActive(false);
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Clicks over the UI, or made outside flag mode, are ignored.
			if (XcSingleton< InputActionMgr >.Instance.IsCheckUIRect()){
				return;
			}

			if (MonoSingletonBase< UIPlayBattleDlg >.Instance.quickDlg.getKind != UIQuickSlotDlg.eMENU_KIND.flag){
				return;
			}

			RaycastHit hit;
			var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// Raycasts up to 10000 units against the TERRAIN layer only.
			if (Physics.Raycast (ray, out hit, 10000, (1 << LayerMask.NameToLayer("TERRAIN")))) {
				// Re-forms this stage's units around the hit point and flags them for
				// repositioning.
				Instance.ResetLocationPosition(hit.point);
				MonoSingletonBase< UIPlayBattleDlg >.Instance.quickDlg.SetMenuKind( UIQuickSlotDlg.eMENU_KIND.flag_active );
				flag.SetActive(true);
				flag.transform.position = hit.point;
				m_flagTime = 0;
				SoundMgr.Instance.PlayEffectSound("sound/location");
			}
		}
	}
}
