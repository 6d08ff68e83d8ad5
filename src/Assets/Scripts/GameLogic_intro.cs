using UnityEngine;

// no battle running: out of the Play scene, or its result shown
public class GameLogic_intro : FsmState< eGAME_FSM >
{
    public GameLogic_intro()
        : base( eGAME_FSM.INTRO )
    {
    }

    public override void Enter()
    {
    }

    public override void Update()
    {
    }

    public override void End()
    {
    }
}
