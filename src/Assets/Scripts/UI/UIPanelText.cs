/*
 * Shows one floating text label: it activates itself, writes the string and tints it by kind. It
 * then replays its animation at half speed when a state named "pannel" exists. Close just
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelText : MonoBehaviour
{
    public Text text;
    public Animation ani;

    public void Open(bool _isMyTeam, UIPanelMgr.eSHOW_TEXT_KIND _kind, string _text)
    {
        gameObject.SetActive(true);

        text.text = _text;

        switch ( _kind )
        {
            case UIPanelMgr.eSHOW_TEXT_KIND.damage:
                // Damage on the player's own team reads red; damage to the other side reads white.
                text.color = (_isMyTeam) ? Color.red : Color.white;
                break;
            case UIPanelMgr.eSHOW_TEXT_KIND.cri:
                break;
            case UIPanelMgr.eSHOW_TEXT_KIND.heal:
                text.color = Color.green;
                break;
            case UIPanelMgr.eSHOW_TEXT_KIND.gold:
                text.color = Color.yellow;
                break;
        }


        // test speed
        AnimationState aniState = ani["pannel"];
        // The indexer gives null when no state has that name, so speed changes only when that clip
        // is present. Play then starts the default clip.
        if (null != aniState)
        {
            aniState.speed = 0.5f;
        }
        ani.Play();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
