/*
 * Intro screen that starts cloud login, ads, purchasing and analytics in Awake, and whose start
 * button plays a click sound and then picks the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIntroDlg : UIBaseDlg
{
    public Button btnStart;

    void Awake()
    {
        CloudMgr.Instance.Init();
        CloudMgr.Instance.Login();

        AdMgr.Instance.Init();

        InappMgr.Instance.InitializePurchasing();

        AnalyticsMgr.Instance.Init();

        if (null != btnStart)
        {
            btnStart.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnStart.onClick.AddListener(OnClick_Start);
        }
    }

    void OnClick_Start()
    {
        // A missing "tutorial" key reads as 0, so a first launch goes to the tutorial scene.
        if (PlayerPrefs.GetInt("tutorial", 0) == 0)
        {
            GameBaseMgr.Instance.OpenTutorialScene();
        }
        else
        {
            GameBaseMgr.Instance.OpenMainScene();
        }
    }
}
