/*
 * Shows the reward for watching an ad and starts the ad on click. The gold reward type uses the
 * configured gold amount and any other type uses the cash amount, both for the label and for the
 * AdMgr request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInappHomeSlot_ads : MonoBehaviour 
{
	public Button btnEnter;
	public eREWARD_TYPE rewardType;
	public Text textRewrad;
    
	void Awake()
    {
        if (rewardType == eREWARD_TYPE.gold)
        {
			textRewrad.text = MathUtil.GetGoldString(XcSingleton<Define>.Instance.showAds_reward_gold);
        }
        else
        {
			textRewrad.text = MathUtil.GetGoldString(XcSingleton<Define>.Instance.showAds_reward_cash);
        }

		if (null != btnEnter)
		{
			btnEnter.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnEnter.onClick.AddListener(OnClick_Enter);
		}
	}

	
    public void OnClick_Enter()
    {
		if (rewardType == eREWARD_TYPE.gold)
        {
			AdMgr.Instance.ShowAds(eREWARD_TYPE.gold, XcSingleton<Define>.Instance.showAds_reward_gold);
        }
        else
        {
			AdMgr.Instance.ShowAds(eREWARD_TYPE.cash, XcSingleton<Define>.Instance.showAds_reward_cash);
        }
	}
}
