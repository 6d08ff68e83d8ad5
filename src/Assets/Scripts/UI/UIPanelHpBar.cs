/*
 * A health bar widget that fills an image by the hp-to-max ratio and optionally shows hp/max text,
 * with open, close and visibility helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelHpBar : MonoBehaviour
{
    public Image hpbar;
    public Text textHp;



    public void SetFillRate(int _hp, int _maxhp)
    {
		// Float division, so 30 of 120 gives 0.25 rather than integer 0.
		float rate = _hp / (float)_maxhp;
        hpbar.fillAmount = rate;

		if(null != textHp) {
			textHp.text = string.Format("{0}/{1}",_hp,_maxhp);
		}
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

	public bool isOpen {
		get {
			return gameObject.activeSelf;
		}
	}

}
