/*
 * Holds the ready state until the battle dialog's ready panel is no longer open. In that frame it
 * spawns two user workers at the stage spawn point, initializes the monster AI and switches the
 * FSM to play.
 */
using UnityEngine;

public class GameLogic_ready : FsmState< eGAME_FSM >
{
    public GameLogic_ready()
        : base( eGAME_FSM.READY )
    {
    }

    public override void Enter()
    {
    }

    public override void Update()
    {
        // check ready end...
        if( false == MonoSingletonBase<UIPlayBattleDlg>.Instance.readyDlg.isOpen )
        {
            // create worker..
            GameBaseMgr.Instance.CreateEntity( eENTITY_TYPE.USER, eENTITY_KIND.WORKER, StageMgr.Instance.spawnPos.position, Quaternion.identity );
            // The second identical call gives a second worker at the same position and rotation.
            GameBaseMgr.Instance.CreateEntity( eENTITY_TYPE.USER, eENTITY_KIND.WORKER, StageMgr.Instance.spawnPos.position, Quaternion.identity );

            // init monster..
            MonsterStageMgr.Instance.getAi.Init();
            // play!
            GameBaseMgr.Instance.getLogic.SetState( eGAME_FSM.PLAY );
        }
    }

    public override void End()
    {

    }
}
