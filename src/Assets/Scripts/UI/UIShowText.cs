/*
 * Localized label that fills its text from string table entry destIdx, rewriting it only when the
 * game language differs from the last one applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowText : MonoBehaviour
{
    public int destIdx;

    public Text text;

    /// <summary>
    /// Unknown is the starting value, so the first pass writes the text; if the game language
    /// itself is Unknown, the text is never written.
    /// </summary>
    private SystemLanguage m_language = SystemLanguage.Unknown;

    void Awake()
    {
        if( text == null )
        {
            // GetComponentInParent also checks this object before its parents.
            text = gameObject.GetComponentInParent<Text>();
        }
        ResetText();
    }

	// Update is called once per frame
	void Update () 
    {
        ResetText();
	}

    void ResetText()
    {
        // Until the string table exists nothing is recorded, so the text is filled on a later
        // frame.
        if( XcSingleton<TableMgr>.Instance.stringTable == null)
            return;

        if (GameInfoMgr.Instance.gameData.getLanguage == m_language)
            return;

        if (null != text)
        {
            text.text = XcSingleton<TableMgr>.Instance.stringTable.GetText(destIdx);
        }
        else
        {
            Debug.LogError("text empty");
        }

        m_language = GameInfoMgr.Instance.gameData.getLanguage;
    }
}
