/*
 * A quick-spawn button that queues paid spawns of one entity kind. Each click takes needGold from
 * the stage gold and raises a pending count. The first click starts the cooldown. Update spawns
 * one unit each time the cooldown display is hidden, and restarts the cooldown while units remain.
 * Cancel refunds one queued unit's gold. Start reads the cost and cooldown from the upgrade stat
 * table and replaces the 2-second default when a record exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMakeQuickSlot : MonoBehaviour {
	public eENTITY_KIND entityKind;

	public UICoolTime cooltime;

	public Image icon;
	public Text textCost;
	public Text textCount;

	public Button btnClick;
	public Button btnCancel;

	bool m_isCreate;
	int m_count;

	UpStatRecord m_record;
	float maxCoolTime = 2f;

	public int needGold;

	public void Close() {
		gameObject.SetActive(false);
	}

	public void OnClick_Use()
	{
		ClickEvent();
	}

	public bool ClickEvent()
	{

		// When gold is short, nothing changes and false is returned so callers can tell the click
		// was refused.
		if(needGold > StageMgr.Instance.getGold) return false;



		btnCancel.gameObject.SetActive(true);

		m_isCreate = true;
		m_count++;



		StageMgr.Instance.SetGold(StageMgr.Instance.getGold - needGold);

		SoundMgr.Instance.PlayBtnSound();

		textCount.text = m_count.ToString();

		// Only the first queued unit starts the cooldown here; later clicks just add to the count,
		// and Update restarts the timer between spawns.
		if(m_count == 1) {
			cooltime.StartCoolTime(maxCoolTime,maxCoolTime);
		}

		return true;
	}

	void OnClick_Cancel()
	{
		if(m_count <= 0) return;

		m_count--;

		SoundMgr.Instance.PlayBtnSound();

		// Gives back the same needGold that each click charged.
		StageMgr.Instance.SetGold(StageMgr.Instance.getGold + needGold);

		// Cancelling the last queued unit also hides the cooldown, so Update has nothing left to
		// spawn.
		if(m_count <= 0) {
			m_isCreate = false;
			btnCancel.gameObject.SetActive(false);
			cooltime.SetShow(false);
			textCount.text = string.Empty;
		}
		else {
			textCount.text = m_count.ToString();
		}

		
	}


	void Create()
	{
		Vector3 spawnPos = StageMgr.Instance.spawnPos.position;

		GameBaseMgr.Instance.CreateEntity(
			eENTITY_TYPE.USER,
			entityKind,
			spawnPos,
			Quaternion.identity);
	}

	void Awake()
	{
		if(null != btnClick) {
			btnClick.onClick.AddListener(OnClick_Use);
		}
		if(null != btnCancel) {
			btnCancel.onClick.AddListener(OnClick_Cancel);
			btnCancel.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		m_record = XcSingleton<TableMgr>.Instance.upstatTable.GetRecord(UpStatTable.GetConvertKind(entityKind));
		if(null != m_record)  {
			maxCoolTime = m_record.cooltime;
			needGold = m_record.spawnNeed;
		}
		
		
		textCost.text = MathUtil.GetGoldString(needGold);
		textCount.text = string.Empty;
	}

	void Update () {
	


		// With 3 queued, each hidden-cooldown frame spawns one and lowers the count. The timer
		// restarts after the first and second spawns. The third spawn clears the label and hides
		// the cancel button.
		if(m_isCreate && m_count > 0 && !cooltime.isShow) {
			Create();

			m_count--;

			if(m_count <= 0) {
				textCount.text = string.Empty;
				m_isCreate = false;
				btnCancel.gameObject.SetActive(false);
			}
			else {
				textCount.text = m_count.ToString();
				cooltime.StartCoolTime(maxCoolTime,maxCoolTime);
			}
		}
	}
}
