/*
 * Drives a cooldown fill image. StartCoolTime sets the remaining and total time, and each Update
 * subtracts frame time and writes remaining/total into fillAmount. The image hides once the ratio
 * reaches zero, and this also ends the countdown because Update skips inactive images.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoolTime : MonoBehaviour 
{
	public Image imgCooltime;
	public float coolTimeValue;
	public float maxCoolTime = 1f;

	public bool isShow
	{
		get
		{
			if (null == imgCooltime)
			{
				return false;
			}
			return imgCooltime.gameObject.activeSelf;
		}
	}

	public void SetShow(bool _show)
	{
		if (null == imgCooltime)
        {
            return;
		}
		
		if (imgCooltime.gameObject.activeSelf != _show)
		{
			imgCooltime.gameObject.SetActive(_show);
		}
	}

	public void StartCoolTime(float _max, float _value)
	{
		maxCoolTime = _max;
		coolTimeValue = _value;
		
		// The values are stored before this check. A maximum of zero or less would divide by zero,
		// so no fill is set, and Update also stays idle while it holds.
		if (0f >= maxCoolTime)
		{
			Debug.LogError("UICoolTime::StartCoolTime()[ 0 >= maxCoolTime ]");
			return;
		}
		SetCoolTimeValue(coolTimeValue/maxCoolTime);
	}

	public void SetCoolTimeValue(float fValue)
	{
		if (null == imgCooltime)
        {
            return;
		}

		if (0f >= fValue)
		{
			SetShow(false);
			return;
		}
		
		SetShow(true);
		imgCooltime.fillAmount = fValue;
	}

	public float getCoolTimeValue 
	{
		get 
		{
			if (null == imgCooltime)
			{
				return 0f;
			}
			return imgCooltime.fillAmount;
		}
	}

	void Update()
	{
		if (0f >= maxCoolTime)
		{
			return;
		}
		
		if (null == imgCooltime)
		{
			return;
		}
		
		if ( ! imgCooltime.gameObject.activeSelf)
		{
			return;
		}
		
		if (GameBaseMgr.Instance.isPause)
		{
			return;
		}
		
		// The countdown also halts while the game is paused or the user count is 50 or more.
		if (50 <= EntityMgr.Instance.GetUserCount())
		{
			return;
		}
		
		coolTimeValue -= Time.deltaTime;
		SetCoolTimeValue(coolTimeValue/maxCoolTime);
	}
}
