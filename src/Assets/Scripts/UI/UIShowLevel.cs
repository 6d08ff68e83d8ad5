/*
 * Level display that shows "Lv.N" and eases an exp bar's fill toward the current exp ratio through
 * a TargetValue, which ResetData steps every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowLevel : MonoBehaviour
{
    public Text textGold;
    public Image exp;
    public Animation scaleTween;
    public GameObject effect;
    
    private int m_level = int.MinValue;
    private int m_exp = int.MinValue;
    private int m_maxExp = int.MinValue;
    private float m_curExp;

    private TargetValue m_expValue = new TargetValue();

    void SetLevel(int _level)
    {
        if (m_level == _level) return;

        m_level = _level;

        if (null != textGold)
        {
            textGold.text = string.Format("Lv.{0}", m_level);
        }
    }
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
    /// <summary>
    /// The ratio is recomputed only when an input changes; a max of zero or less is clamped to 1,
    /// so there is no division by zero. Example: 30 of 120 gives 0.25.
    /// </summary>
    void SetExp(int _exp, int _maxExp)
    {
        if (m_exp == _exp && m_maxExp == _maxExp) return;

        m_exp = _exp;
        m_maxExp = _maxExp;

        if (m_maxExp <= 0)
        {
            m_maxExp = 1;
        }
        m_curExp = (float)m_exp / (float)m_maxExp;
    }

    public void ResetData()
    {
        m_expValue.SetTarget(m_curExp);
        m_expValue.Update();

        exp.fillAmount = m_expValue.getValue;
    }

    // Use this for initialization
    void Start()
    {
        ResetData();

        // The value is then set straight to the current ratio, and later changes move toward it at
        // speed 0.5.
        m_expValue.SetValue(m_curExp);
        m_expValue.SetSpeed(0.5f);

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
