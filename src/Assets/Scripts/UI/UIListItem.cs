/*
 * Base classes for simple lists. UIList owns spawned UIListItem components, sizes the attachParent
 * rect to fit them and moves a selection highlight onto the chosen item. Subclasses fill
 * m_itemList and then call ResetList to resize; Clear destroys every item and restores a fixed
 * default width and position. UIListItem provides virtual hooks that by default match nothing and
 * refresh nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIList : MonoBehaviour 
{
    // -------------------------------------------------------------
    public GameObject attachParent;
    public GameObject listAttackParent;
    public GameObject selectImg;
    public float width;
    public float minWidth;
    public List<UIListItem> m_itemList = new List<UIListItem>();
    public float spacing = 25f;

    virtual public void Open()
    {
        SetSelectSlot(null);
    }

    /// <summary>
    /// A null selection hides the highlight. Otherwise the highlight is shown and placed at the
    /// selected item's world position.
    /// </summary>
    virtual public void SetSelectSlot(UIListItem _select)
    {
        if (null == _select)
        {
            if (null != selectImg)
            {
                selectImg.SetActive(false);
            }
            return;
        }

        if (null != selectImg)
        {
            selectImg.SetActive(true);
            selectImg.GetComponent<RectTransform>().position = _select.gameObject.GetComponent<RectTransform>().position;
        }
    }

    virtual public void Clear()
    {
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            if (null != m_itemList[i])
            {
                // Null entries are skipped, which covers items whose objects are already gone.
                GameObject.Destroy(m_itemList[i].gameObject);
            }
        }

        m_itemList.Clear();

        RectTransform rect = attachParent.GetComponent<RectTransform>();
        if (null == rect)
            return;

        rect.localPosition = new Vector3(0f, 15f);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 586f);
    }

    virtual public void ResetList()
    {
        RectTransform rect = attachParent.GetComponent<RectTransform>();
        if (null == rect)
            return;

        // Allows one item width per item plus one spare. For example, width 100 with 4 items gives
        // 500, and the rect is shifted right by half of that, to 250.
        float width = this.width * m_itemList.Count + this.width;
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        Vector2 vPos = new Vector3(0f, 15f);
        vPos.x = width * 0.5f;
        rect.localPosition = vPos;
    }
}

public class UIListItem : MonoBehaviour 
{
    virtual public bool IsSame(int _index)
    {
        return false;
    }

    virtual public void ResetData()
    {
    }
}
