/*
 * Flies one reward icon from a start point to a target with a uTools position tween, after a
 * random 0.05 to 0.2 delay so a burst of icons staggers. When the tween finishes, the object
 * deactivates itself, which lets UIShowPanelMgr hand it out again.
 */
using UnityEngine;
using uTools;

public class UIPanelShow : MonoBehaviour
{
    public uTweenPosition tweenPos;

    void Awake()
    {
        tweenPos.onFinished.AddListener(OnFinished);
    }

    public UIShowPanelMgr.eSHOW_PANEL_KIND kind;
    public void Open(Vector3 _pos, Vector3 _target)
    {
        tweenPos.from = _pos;
        tweenPos.to = _target;
        tweenPos.delay = Random.Range(0.05f, 0.2f);
        tweenPos.ResetPosition();
        gameObject.SetActive(true);
    }

    void OnFinished()
    {
        gameObject.SetActive(false);

        switch ( kind )
        {
            case UIShowPanelMgr.eSHOW_PANEL_KIND.exp:
                break;
            case UIShowPanelMgr.eSHOW_PANEL_KIND.gold:
                break;
            case UIShowPanelMgr.eSHOW_PANEL_KIND.token:
                break;
            case UIShowPanelMgr.eSHOW_PANEL_KIND.cash:
                break;
        }
    }
}
