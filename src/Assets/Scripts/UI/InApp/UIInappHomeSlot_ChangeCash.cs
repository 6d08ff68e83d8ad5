/*
 * Offers an exchange of cash for gold. A click with too little cash opens the cash shop; otherwise
 * it asks for confirmation, and OnOkEvent carries out the exchange.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInappHomeSlot_ChangeCash : MonoBehaviour 
{
	public Button btnClick;

	public Text textNeedGold;
	public Text textRewardSeed;

	public int needGold = 10;
	public int rewardSeed = 100;
    void Awake()
    {
		textNeedGold.text = MathUtil.GetGoldText(needGold);
		textRewardSeed.text = MathUtil.GetGoldText(rewardSeed);
		if (null != btnClick)
		{
			btnClick.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
			btnClick.onClick.AddListener(OnClick_Enter);
		}
	}

	public void Open()
	{
	}

	
    public void OnClick_Enter()
    {
		if (GameInfoMgr.Instance.gameData.getCash < needGold)
		{
			UICashShopDlg.OpenDlg();
			return;
		}
		
		// String 21 is formatted with the cost and the reward, and OK is wired to OnOkEvent.
		MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(21),needGold,rewardSeed)
		, UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN, OnOkEvent, null);
	}

	public void OnOkEvent()
	{
		// Cash is checked again when OK is pressed, because the confirmation box stays open
		// between the click and the answer.
		if (GameInfoMgr.Instance.gameData.getCash < needGold)
			return;

		// Removes needGold cash, adds rewardSeed gold and saves before showing string 11 with the
		// reward.
		GameInfoMgr.Instance.gameData.AddCash(-needGold);
		GameInfoMgr.Instance.gameData.AddGold(rewardSeed);
		GameInfoMgr.Instance.gameData.Save();
		MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(11),rewardSeed));

		// If the shop dialog is open, its stat list is refreshed so it redraws after the balance
		// change.
		if ((null != MonoSingletonBase<UIMainDlg>.Instance) && MonoSingletonBase<UIMainDlg>.Instance.shopDlg.isOpen)
		{
			MonoSingletonBase<UIMainDlg>.Instance.shopDlg.statList.ResetData();
		}
	}
}
