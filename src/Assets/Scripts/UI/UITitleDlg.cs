/*
 * Title banner that restarts its scale tween each time it opens and closes itself once more than
 * two seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class UITitleDlg : UIBaseDlg
{
    public Text textTitle;
    public Text textDest;
    public uTweenScale tscale;

    float m_time = 0.0f;

    public override void Open()
    {
        base.Open();

        m_time = 0.0f;

        if (null != tscale)
        {
            tscale.ResetPosition();
        }
    }


    public void Open(string _title, string _dest)
    {
        Open();

        textTitle.text = _title;
        textDest.text = _dest;
    }

    void Update()
    {
        m_time += Time.deltaTime;

        // Time.deltaTime follows the time scale, so with a time scale of 0 the banner stays open.
        if(m_time > 2.0f)
        {
            Close();
        }
    }
}
