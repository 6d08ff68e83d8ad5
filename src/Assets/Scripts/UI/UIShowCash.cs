/*
 * Displays the player's cash as formatted text, polling the game data every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowCash : MonoBehaviour
{
    public Text textGold;

    /// <summary>
    /// Starts at long.MinValue so the first poll differs and writes the text; later polls skip
    /// unchanged amounts.
    /// </summary>
    private long m_gold = long.MinValue;

    void SetGold( long _gold )
    {
        if ( m_gold == _gold ) return;

        m_gold = _gold;

        if (null != textGold )
        {
            textGold.text = MathUtil.GetGoldString(m_gold);
        }
    }

	// Use this for initialization
	void Start () 
    {
        SetGold(GameInfoMgr.Instance.gameData.getCash);
	}
	
	// Update is called once per frame
	void Update () 
    {
        SetGold(GameInfoMgr.Instance.gameData.getCash);
	}
}
