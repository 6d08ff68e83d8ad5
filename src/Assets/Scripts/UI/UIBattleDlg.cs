/*
 * Battle menu dialog whose local-play button asks GameBaseMgr to open the play scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleDlg : UIBaseDlg
{
    public Button btnPlay;
    public Button btnLocalPlay;

    void OnClick_Play()
    {
    }

    void OnClick_LocalPlay()
    {
        GameBaseMgr.Instance.OpenPlayScene();
    }

    void Awake()
    {
        // Each button field is optional in the inspector; a null one is skipped and gets no
        // listener.
        if (null != btnPlay)
        {
            btnPlay.onClick.AddListener(OnClick_Play);
        }

        if (null != btnLocalPlay)
        {
            btnLocalPlay.onClick.AddListener(OnClick_LocalPlay);
        }

    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
