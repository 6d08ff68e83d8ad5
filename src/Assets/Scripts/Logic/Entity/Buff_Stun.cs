using UnityEngine;

/// <summary>
/// 스턴 : holds the entity in the STUN state for its time
/// </summary>
public class Buff_Stun : Buff
{
	public Buff_Stun(Entity _entity, PontencyRecord _record, float _duration, int _skillIdx)
		: base(_entity, _record, _duration, _skillIdx)
	{
	}

	public override void Start()
	{
		base.Start();
		m_entity.getMover.Stop();
		m_entity.getLogic.SetState(eFSM_STATE.STUN);
	}

	public override void End()
	{
		base.End();
		if (Entity.IsLife(m_entity) && m_entity.getLogic.IsState(eFSM_STATE.STUN))
			m_entity.getLogic.SetState(eFSM_STATE.IDLE);
	}
}
