/*
 * Horizontal list of stat slots for one StatUpData, with one slot for each stat in its record.
 * Open rebuilds the slots, ResetData only redraws the existing ones after a purchase, and
 * ResetList sizes and centres the container.
 */
using UnityEngine;

public class UIShopStatList : UIList
{
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public virtual void Open(StatUpData _data)
    {
        gameObject.SetActive(true);

        Clear();

        for(int i = 0; i < _data.getRecord.statList.Count; ++i)
        {
            // GetStat supplies the StatData for each stat type, in record order.
            CreateItem(_data, _data.GetStat(_data.getRecord.statList[i].stat));
        }

        ResetList();
    }

    public void ResetData()
    {
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            m_itemList[i].ResetData();
        }
    }

    public void CreateItem(StatUpData _statdata, StatData _data)
    {
        GameObject go = ResUtil.CreateGameObject("UI/UIShotStatSlot", listAttackParent.transform);
        if (null == go)
            return;

        UIShotStatSlot slot = go.GetComponent<UIShotStatSlot>();
        slot.Open(_statdata, _data);
        m_itemList.Add(slot);
    }

    public override void ResetList()
    {
        RectTransform rt = attachParent.GetComponent< RectTransform>();
        if (null == rt)
            return;

        // For example, 4 slots of width 120 with spacing 8 give 504, raised to minWidth if that is
        // larger.
        float width = this.width * m_itemList.Count + spacing * (m_itemList.Count - 1);
        if (minWidth > width)
            width = minWidth;

        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        Vector2 v = new Vector3(0.0f, 0.0f);
        // Shifts x by half the extra width; 504 against a minWidth of 300 gives 102.
        v.x = (width - minWidth) * 0.5f;

        rt.transform.localPosition = v;
    }
}
