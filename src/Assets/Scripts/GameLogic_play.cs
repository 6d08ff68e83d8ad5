/*
 * Runs the play state. Enter zeroes the shared play time and runs the tutorial popup check for the
 * play stage. Each Update, unless the game is paused, advances play time by the frame delta and
 * updates monsters before the stage.
 */
using UnityEngine;

public class GameLogic_play : FsmState< eGAME_FSM >
{
    public GameLogic_play()
        : base( eGAME_FSM.PLAY )
    {
    }

    public override void Enter()
    {
        // time reset code...
        GameBaseMgr.Instance.playTime = 0f;
        UITutorialPopupDlg.Checking( MonoSingletonBase<UIMsgBoxMgr>.Instance.transform, UITutorialPopupDlg.eSTAT.PLAY );
    }

    public override void Update()
    {
        // pause check...
        if( false == GameBaseMgr.Instance.isPause )
        {
            // time update code...
            GameBaseMgr.Instance.playTime += UnityEngine.Time.deltaTime;

            // update code.
            // monster
            MonsterStageMgr.Instance.UpdateLogic();
            // stage
            StageMgr.Instance.UpdateLogic();
        }
    }

    public override void End()
    {
    }
}
