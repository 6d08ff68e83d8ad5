using UnityEngine;
using UnityEngine.UI;

// a short notice over the battle, closed after showTime
public class UIPlayInfoDlg : UIBaseDlg
{
    public Text text;
    public float showTime = 2.0f;

    private float m_time = 0;

    public void OpenText(string _text)
    {
        Open();

        text.text = _text;
        // Resetting the timer means a new text always stays up for the full showTime.
        m_time = 0;
    }

    void Update()
    {
        m_time += Time.deltaTime;
        if (m_time > showTime)
        {
            Close();
        }
    }
}
