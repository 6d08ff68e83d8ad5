/*
 * Plays a short image sequence on Open. Image i stays up for maxTime[i] seconds, or 0.5 when no
 * time is given, and the dialog closes once the index passes the last image.
 */
using UnityEngine;

public class UIReadyDlg : UIBaseDlg
{
    public GameObject[] img;
    public float[]    maxTime;

    private int m_index = 0;
    private float m_time = 0;

    public void SetImage(int _index)
    {
        m_index = _index;
        for ( int i=0; i < img.Length; i++ )
        {
            img[i].SetActive(m_index == i);
        }
        // An index past the end hides every image and closes the dialog.
        if (m_index >= img.Length )
        {
            Close();
        }
    }

    public override void Open()
    {
        base.Open();

        m_time = 0;
        SetImage(0);
    }

	void Update ()
    {
        m_time += Time.deltaTime;

        float max_t = 0.5f;
        if ( maxTime.Length > m_index )
        {
            max_t = maxTime[m_index];
        }

        // Example: with two images and times {1, 2}, image 0 leaves after just over 1 second and
        // image 1 after just over 2 more, then the dialog closes. The reset drops any leftover
        // time.
        if ( m_time > max_t)
        {
            m_time = 0;
            m_index++;
            SetImage(m_index);
        }
	}
}
