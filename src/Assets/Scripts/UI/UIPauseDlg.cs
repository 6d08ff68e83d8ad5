/*
 * Pause menu: opening it pauses the game, and each button plays the button sound before running
 * its own handler. Close, Exit and Restart all clear the pause, while Continue only opens the
 * touch-move dialog of the battle screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseDlg : UIBaseDlg
{
    public Button btnCont;
    public Button btnClose;
    public Button btnExit;
    public Button btnRestart;

    void Awake()
    {
        // Each button is optional. The sound listener is added first so it plays before the action
        // runs.
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(OnClick_Close);
        }
        if (null != btnExit)
        {
            btnExit.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnExit.onClick.AddListener(OnClick_Exit);
        }
        if (null != btnCont)
        {
            btnCont.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnCont.onClick.AddListener(OnClick_Cont);
        }
        if (null != btnRestart)
        {
            btnRestart.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRestart.onClick.AddListener(OnClick_Restart);
        }
    }

    public void OnClick_Cont()
    {
        // This neither unpauses the game nor closes this dialog.
        MonoSingletonBase<UIPlayBattleDlg>.Instance.touchMoveDlg.Open();
    }

    public void OnClick_Restart()
    {
        // Reloads the stage from the current map record's index, then lifts the pause.
        GameBaseMgr.Instance.OpenStage(GameBaseMgr.Instance.getMapRecord.index);
        GameBaseMgr.Instance.SetPause(false);
    }

    public void OnClick_Close()
    {
        GameBaseMgr.Instance.SetPause(false);
        Close();
    }

    public void OnClick_Exit()
    {
        // The pause is cleared before the main scene is opened.
        GameBaseMgr.Instance.SetPause(false);
        GameBaseMgr.Instance.OpenMainScene();
    }

    public override void Open()
    {
        base.Open();

        GameBaseMgr.Instance.SetPause(true);
    }

    public override void Close()
    {
        base.Close();
    }
}
