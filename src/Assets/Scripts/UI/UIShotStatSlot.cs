/*
 * One stat row in the shop, showing the current value, the level against the group's cap, the
 * per-level gain and the gold cost, with colours for the affordable and maxed states. Open
 * supplies both StatUpData and StatData, and ResetData draws nothing until StatData is set.
 * Pressing up spends gold to raise the stat's level and saves. It then refreshes the whole list,
 * the soldier preview and the equip effect.
 */
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class UIShotStatSlot : UIListItem 
{
    public Button btnUp;

    public Text textAdd;
    public Text textLevel;
    public Text textCost;
    public Text textStat;
    public Text textName;

    public Color normal;
    public Color needGold;
    public Color maxlevel;

    public GameObject effect;

    StatUpData statUpData = null;
    StatData statData = null;

    public void Open(StatUpData _statUpData, StatData _statData)
    {
        gameObject.SetActive(true);

        statData = _statData;
        statUpData = _statUpData;

        ResetData();
    }

    public override void ResetData()
    {
        base.ResetData();

        if (null == statData)
            return;

        if (statData.type == eSTAT.attack)
        {
            // Attack shows a range from the stored value up to that value plus Define.GetMaxAttack
            // for the group level.
            int min = GameInfoMgr.Instance.statData.GetStatValue(statUpData.statKind, eSTAT.attack);
            int max = min + Define.GetMaxAttack(min, statUpData.lv);
            textStat.text = string.Format("{0} ~ {1}", min, max);
        }
        else
        {
            textStat.text = MathUtil.GetGoldString( GameInfoMgr.Instance.statData.GetStatValue(statUpData.statKind, statData.type));
        }

        textLevel.text = string.Format("Lv.{0}(max {1})", statData.level, statUpData.getRecord.GetMaxLv(statUpData.lv));

        textName.text = StatRecord.GetStatText(statUpData.statKind, statData.type);
        textAdd.text = string.Format("+{0}", MathUtil.GetGoldString(statUpData.getRecord.GetStatRecord(statData.type).stat_lv));

        int need = statUpData.getRecord.GetStatNeed(statData.level);
        textCost.text = MathUtil.GetGoldString(need);
        // The cost switches to the needGold colour when it exceeds current gold; the level
        // switches to the maxlevel colour once it reaches the cap.
        textCost.color = (need <= GameInfoMgr.Instance.gameData.getGold) ? normal : needGold;

        textLevel.color = (statData.level < statUpData.getRecord.GetMaxLv(statUpData.lv)) ? normal : maxlevel;
    }

    void OnClick_Up()
    {
        //max level
        if (statUpData.getRecord.GetMaxLv(statUpData.lv) <= statData.level)
        {
            return;
        }

        int needGold = statUpData.getRecord.GetStatNeed(statData.level);
        if(needGold > GameInfoMgr.Instance.gameData.getGold)
        {
            UIGoldShopDlg.OpenDlg();
            return;
        }

        statData.level++;
        GameInfoMgr.Instance.gameData.AddGold(-needGold);
        GameInfoMgr.Instance.gameData.Save();
        GameInfoMgr.Instance.statData.Save();

        // The whole list is redrawn, not just this slot, because the purchase changes the gold
        // that every slot's cost colour depends on.
        MonoSingletonBase<UIMainDlg>.Instance.shopDlg.statList.ResetData();

        MonoSingletonBase<UIMainDlg>.Instance.ResetSoldier(statUpData.statKind);

        MonoSingletonBase<UIMainDlg>.Instance.EquipEffect(statUpData.statKind, statData.type);

        if (null != effect)
        {
            // Turning the effect off and then on again restarts it on every purchase, even if it
            // is still active.
            effect.SetActive(false);
            effect.SetActive(true);
        }
    }

    void Awake()
    {
        if (null != btnUp)
        {
            btnUp.onClick.AddListener(OnClick_Up);
            btnUp.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
        }

        if (null != effect)
        {
            effect.SetActive(false);
        }
    }
}
