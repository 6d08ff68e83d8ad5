/*
 * Shows one in-app gold pack. rewardGold acts as a pack index from 0 to 2 that picks which
 * product's price is shown and which product is bought. The gold amount label comes from
 * Define.GetRewardGold(rewardGold).
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInappHomeSlot_BuyCash : MonoBehaviour 
{
	public Button btnClick;

	public Text textGold;
	public Text textMoney;

	public int rewardGold = 100;
    void Awake()
    {
		if (null != btnClick)
		{
			btnClick.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnClick.onClick.AddListener(OnClick_Enter);
		}
	}

    void Start()
    {
		textGold.text = MathUtil.GetGoldString(Define.GetRewardGold(rewardGold));
		textMoney.text = GetCost();
	}

	string GetCost()
	{
		switch (rewardGold) 
		{
		case 0: return InappMgr.Instance.GetCost(InappMgr.Instance.getGold_1);
		case 1:	return InappMgr.Instance.GetCost(InappMgr.Instance.getGold_2);
		case 2:	return InappMgr.Instance.GetCost(InappMgr.Instance.getGold_3);
		}
		// Any other index shows an empty price, and a click then buys nothing.
		return string.Empty;
	}

    public void OnClick_Enter()
    {
		switch (rewardGold) 
		{
		case 0: InappMgr.Instance.BuyProductID(InappMgr.Instance.getGold_1);	break;
		case 1:	InappMgr.Instance.BuyProductID(InappMgr.Instance.getGold_2);	break;
		case 2:	InappMgr.Instance.BuyProductID(InappMgr.Instance.getGold_3);	break;
		}

	}

}
