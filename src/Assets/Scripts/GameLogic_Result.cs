/*
 * Waits in the result state until more than two seconds of frame time have passed since Enter,
 * then opens the battle result dialog and switches the game FSM to intro.
 */
using UnityEngine;

public class GameLogic_Result : FsmState< eGAME_FSM >
{
    private float m_time;

    public GameLogic_Result()
        : base( eGAME_FSM.RESULT )
    {
    }

    public override void Enter()
    {
        m_time = 0f;
    }

    public override void Update()
    {
        m_time += UnityEngine.Time.deltaTime;

        if( m_time > 2f )
        {
            MonoSingletonBase<UIPlayBattleDlg>.Instance.resultDlg.Open();
            GameBaseMgr.Instance.getLogic.SetState( eGAME_FSM.INTRO );
        }
    }

    public override void End()
    {

    }
}
