/*
 * Rebuilds a vertical list of post slots from whichever source is present: HttpMgr's post info
 * when UIMainDlg exists, otherwise UIMasterTool's post list. Slots are instantiated from a prefab
 * and tracked in m_itemList. DeleteItem removes one slot by post index, and ResetList resizes the
 * container to fit.
 */
using UnityEngine;


public class UIPostList : UIList
{
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void DeleteItem(int _idx)
    {
        // Stops at the first match, so only one slot is removed even if post indexes repeat.
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            if (m_itemList[i].IsSame(_idx))
            {
                GameObject.Destroy(m_itemList[i].gameObject);
                m_itemList.RemoveAt(i);
                break;
            }
        }
    }

    public override void Open()
    {
        gameObject.SetActive(true);

        Clear();

        // for main tool
        if (MonoSingletonBase<UIMainDlg>.Instance != null)
        {
            for (int i = 0; i < HttpMgr.Instance.postInfo.postDataList.Count; ++i)
            {
                PostData item = HttpMgr.Instance.postInfo.postDataList[i];
                CreateItem(item);
            }
        }
        else if(MonoSingletonBase<UIMasterTool>.Instance != null)
        {
            for (int i = 0; i < MonoSingletonBase<UIMasterTool>.Instance.postList.postDataList.Count; ++i)
            {
                PostData item = MonoSingletonBase<UIMasterTool>.Instance.postList.postDataList[i];
                CreateItem(item);
            }
        }

        ResetList();
    }

    public void CreateItem(PostData _data)
    {
        GameObject go = ResUtil.CreateGameObject("UI/UIPostSlot", listAttackParent.transform);
        if (null == go)
            return;

        UIPostItem slot = go.GetComponent<UIPostItem>();
        slot.Open(_data);
        m_itemList.Add(slot);
    }

    public override void ResetList()
    {
        RectTransform rt = attachParent.GetComponent<RectTransform>();
        if (null == rt)
            return;

        // Each slot takes width plus spacing; for example, 3 slots of width 100 with spacing 10
        // give 320, raised to minWidth if that is larger.
        float height = width * m_itemList.Count + spacing * (m_itemList.Count - 1);
        if (minWidth > height)
            height = minWidth;

        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        Vector2 v = new Vector3(0.0f, 0.0f);
        // Moves the container down by half its growth past minWidth; 320 against a minWidth of 200
        // puts it at y = -60.
        v.y = -(height - minWidth) * 0.5f;

        rt.transform.localPosition = v;
    }
}
