/*
 * A vertical list of bug reports. Open shows the panel, destroys the old slots, creates one
 * UIBugSlot for each entry in the master tool's bug list, and then resizes the content rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBugList : UIList 
{
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void DeleteItem(int _idx)
    {
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            // Stops after the first match, so each call removes at most one slot.
            if (m_itemList[i].IsSame(_idx))
            {
                GameObject.Destroy(m_itemList[i].gameObject);
                m_itemList.RemoveAt(i);
                break;
            }
        }

    }

    override public void Open()
    {
        gameObject.SetActive(true);

        Clear();

        for (int i = 0; i < MonoSingletonBase<UIMasterTool>.Instance.bugList.bugList.Count; ++i)
        {
            BugData bugData = MonoSingletonBase<UIMasterTool>.Instance.bugList.bugList[i];
            CreateItem(bugData);
        }

        ResetList();
    }

    public void CreateItem(BugData _data)
    {
        GameObject obj = ResUtil.CreateGameObject("UI/UIBugSlot", listAttackParent.transform);
        if (null == obj) return;

        UIBugSlot slot = obj.GetComponent<UIBugSlot>();
        slot.Open(_data);
        m_itemList.Add(slot);
    }

    override public void ResetList()
    {
        RectTransform rect = attachParent.GetComponent<RectTransform>();
        if (null == rect)
            return;

        // Height is one width per item plus spacing between items, with minWidth as the floor. For
        // example, width 80, spacing 25 and 3 items give 240 + 50 = 290. An empty list gives
        // -spacing, so minWidth applies. The rect then moves down by half the excess over
        // minWidth.
        float height = width * m_itemList.Count + spacing * (m_itemList.Count - 1);
        if (minWidth > height)
        {
            height = minWidth;
        }
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        Vector2 vPos = new Vector3(0f, 0f);
        vPos.y = -(height - minWidth) * 0.5f;
        rect.localPosition = vPos;
    }
}
