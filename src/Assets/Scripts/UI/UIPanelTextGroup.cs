/*
 * Holds several text variants and on each Open shows exactly one, picked at random, while closing
 * the rest. UpdateLogic closes the whole group once the chosen variant's animation stops playing.
 */
using UnityEngine;

public class UIPanelTextGroup : MonoBehaviour
{
    public UIPanelText[] textList;
    private UIPanelText curText;

    public void Open(bool _isMyTeam, UIPanelMgr.eSHOW_TEXT_KIND _kind, string _text)
    {
        gameObject.SetActive(true);

        // random index
        int randomIndex = Random.Range(0, textList.Length);
        for ( int i=0; i < textList.Length; i++ )
        {
            if ( randomIndex == i )
            {
                curText = textList[i];
                textList[i].Open(_isMyTeam, _kind, _text);
            }
            else
            {
                textList[i].Close();
            }
        }
    }

    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void UpdateLogic()
    {
        // No variant has been chosen yet, so nothing can keep the group open.
        if ( null == curText )
        {
            Close();
            return;
        }
        if ( false == curText.ani.isPlaying )
        {
            Close();
        }
    }
}
