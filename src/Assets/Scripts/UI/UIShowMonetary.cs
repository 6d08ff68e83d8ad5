/*
 * Currency counter whose showKind selects gold or cash from the game data, polled every frame; the
 * token kind never updates the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowMonetary : MonoBehaviour
{
    public enum eSHOW_KIND
    {
        gold,
        cash,
        token,
    }

    public Text textGold;
    public Animation scaleTween;
    public GameObject effect;

    public eSHOW_KIND showKind;

    /// <summary>
    /// Starts at long.MinValue so the first poll differs and writes the text; later polls skip
    /// unchanged amounts.
    /// </summary>
    private long m_gold = long.MinValue;

    /// <summary>
    /// Restarts the "uiani" animation and turns the effect off then on, so it replays even when it
    /// is already active.
    /// </summary>
    public void Action()
    {
        if(null != scaleTween)
        {
            scaleTween.Play("uiani");
        }
        if ( null != effect )
        {
            effect.SetActive(false);
            effect.SetActive(true);
        }
    }

    void SetGold(long _gold)
    {
        if (m_gold == _gold) return;

        m_gold = _gold;

        if (null != textGold)
        {
            textGold.text = MathUtil.GetGoldString(m_gold);
        }
    }

    public void ResetData()
    {
        // Token reads no value, so its label keeps whatever text it had in the scene.
        switch(showKind)
        {
            case eSHOW_KIND.gold:
                SetGold(GameInfoMgr.Instance.gameData.getGold);
                break;
            case eSHOW_KIND.cash:
                SetGold(GameInfoMgr.Instance.gameData.getCash);
                break;
            case eSHOW_KIND.token:
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        ResetData();

        if ( null != effect )
        {
            effect.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        ResetData();
    }
}
