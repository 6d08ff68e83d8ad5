/*
 * Fades an image's alpha between transparent and opaque, changing it by speed per second in
 * Update; with speed 1 a full fade takes about one second. Open(UnityAction) starts opaque and
 * fades out, Close(UnityAction) starts transparent and fades in, and the callback fires when alpha
 * crosses the end. The parameterless Open shows a transparent image with no fade running. Close()
 * just hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIFade : MonoBehaviour 
{
	//===================================================================================
	//Data
    // --------------------------------------------------------------
    public Image img;
    private UnityEngine.Events.UnityAction endEvent;
    public float speed = 1f;
    public Color m_color = Color.black;

	/// <summary>
	/// off means fading out, on means fading in, and none means idle.
	/// </summary>
	private eSTATE m_isfadeOff = eSTATE.none;

	//fade state
	public enum eSTATE
	{
		off = 0,
		on,
		
		none,
	}
    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        m_isfadeOff = eSTATE.none;
        m_color.a = 0f;
        img.color = m_color;

        endEvent = null;
    }

	public void Open(UnityAction _event)
	{
        gameObject.SetActive(true);
        m_isfadeOff = eSTATE.off;
        m_color.a = 1f;

        endEvent = _event;
	}

	public void Close(UnityAction _event)
	{
        gameObject.SetActive(true);

		endEvent = _event;

		m_color.a = 0f;
		m_isfadeOff = eSTATE.on;
	}

    public void Close()
    {
        gameObject.SetActive(false);
    }

	void Start()
    {
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (m_isfadeOff == eSTATE.off)
		{
			m_color.a -= Time.deltaTime * speed;
			img.color = m_color;
			
			if (m_color.a <= 0f)
			{
                // The state returns to none only after the callback runs, so each fade fires its
                // callback once.
                if (null != endEvent)
                {
					endEvent.Invoke();
					m_isfadeOff = eSTATE.none;
                }
            }
        }
        else if (m_isfadeOff == eSTATE.on)
        {
            m_color.a += Time.deltaTime * speed;
			img.color = m_color;
			if (m_color.a >= 1f)
            {
                if (null != endEvent)
                {
                    endEvent.Invoke();
                    m_isfadeOff = eSTATE.none;
                }
            }
        }
	}
}
