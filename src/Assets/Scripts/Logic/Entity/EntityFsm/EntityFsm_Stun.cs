/*
 * Stun state that plays the stun animation with an effect at the hud dummy sized to the model, and
 * closes that effect on exit.
 */
using UnityEngine;

public class EntityFsm_Stun : EntityFsm
{
    private Effect m_effect;

	public EntityFsm_Stun( Entity _entity)	:
		base( _entity, eFSM_STATE.STUN)
	{

	}

	public override void Enter()
	{
		getEntity.getAnimation.Play( "stun");	

        m_effect = EffectMgr.Instance.Play(getEntity, "Fx/fire_torch_mob", eDUMMY.hud, getEntity.getModel.GetSize(), true); 
    }

	public override void Update()
	{
	}

	public override void End()
	{
        if (m_effect != null) {m_effect.Close();}
    }
}
