/*
 * Spawns reward icons that fly from a point in the 3D world to the gold, exp, cash or token anchor
 * on the UI. The counted overload maps the world point into the UI camera's space and spreads
 * extra copies around it. The other overload takes an idle pooled icon of the same kind, or clones
 * that kind's prefab, then starts its flight. Icons switch themselves off when the flight ends,
 * which returns them to the pool; the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShowPanelMgr : MonoSingletonBase<UIShowPanelMgr>
{
    public enum eSHOW_PANEL_KIND
    {
        gold,
        exp,
        cash,
        token,
    }

    public Camera uiCamera;
    public GameObject panel_gold;
    public GameObject panel_exp;
    public GameObject panel_cash;
    public GameObject panel_token;

    public Transform goldPos;
    public Transform expPos;
    public Transform cashPos;
    public Transform tokenPos;

    public void ShowPanel( Vector3 _pos, int _count, eSHOW_PANEL_KIND _kind )
    {
        if ( null == Camera.main )
        {
            return;
        }
        if ( null == uiCamera )
        {
            return;
        }

        // The main camera turns the world point into screen pixels. The UI camera's ray through
        // that pixel starts on its near plane, giving the point in UI-camera world space; z is
        // then flattened to 0.
        _pos = Camera.main.WorldToScreenPoint(_pos);
        Ray ray = uiCamera.ScreenPointToRay(_pos);
        _pos = ray.origin;
        _pos.z = 0;

        // The target is the anchor's local position, with z set to 0.
        Vector3 targetPos = Vector3.zero;
        switch (_kind)
        {
            case eSHOW_PANEL_KIND.cash: targetPos = cashPos.localPosition; break;
            case eSHOW_PANEL_KIND.exp: targetPos = expPos.localPosition; break;
            case eSHOW_PANEL_KIND.token: targetPos = tokenPos.localPosition; break;
            case eSHOW_PANEL_KIND.gold: targetPos = goldPos.localPosition; break;
        }
        targetPos.z = 0;


        // A zero or negative count shows nothing.
        for ( int i = 0; i < _count; i++ )
        {
            Vector3 startPos = _pos;
            // The first icon starts on the exact point, and each other one is pushed 10 to 150
            // units in a random direction in the XY plane. For 90 degrees and 100 units,
            // Vector3.left turns into (0, -1, 0), giving an offset of (0, -100, 0).
            if ( i != 0 )
            {
                startPos = _pos + Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.forward) * Vector3.left * Random.Range(10f, 150f);
            }

            ShowPanel(startPos, targetPos, _kind);
        }
        
    }

    private List<UIPanelShow> m_panelList = new List<UIPanelShow>();
    public void ShowPanel( Vector3 _pos, Vector3 _target, eSHOW_PANEL_KIND _kind )
    {
        UIPanelShow p = m_panelList.Find((_search) =>
        {
            // An icon is free when its object is inactive. Its kind must match because each kind
            // uses its own prefab.
            return (false == _search.gameObject.activeSelf && _search.kind == _kind);
        });

        
        if ( null == p )
        {
            GameObject obj = null;
            switch ( _kind )
            {
                case eSHOW_PANEL_KIND.gold:
                    obj = GameObject.Instantiate(panel_gold);
                    break;
                case eSHOW_PANEL_KIND.exp:
                    obj = GameObject.Instantiate(panel_exp);
                    break;
                case eSHOW_PANEL_KIND.cash:
                    obj = GameObject.Instantiate(panel_cash);
                    break;
                case eSHOW_PANEL_KIND.token:
                    obj = GameObject.Instantiate(panel_token);
                    break;
            }
            // Reached when the kind matches no case above; the error is logged and no icon is
            // shown.
            if ( null == obj )
            {
                Debug.LogError("UIShowPanelMgr::ShowPanel()[ null ]: " +_kind);
                return;
            }

            // New icons are parented under this manager and keep their kind for later pool
            // searches.
            ResUtil.SetAttach(obj.transform, transform);
            p = obj.GetComponent<UIPanelShow>();
            p.kind = _kind;
            m_panelList.Add(p);
        }

        p.Open(_pos, _target);

    }
}
