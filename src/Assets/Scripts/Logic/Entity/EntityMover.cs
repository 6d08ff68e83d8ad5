/*
 * Moves an entity's transform toward a point on its own height, either as a normal walk, a knock
 * back or a dash. SetMove, SetBackward and SetTeleport record the kind of move and the target and
 * then restart the base Mover. Update runs every frame while the mover is not stopped: it picks
 * the speed, turns toward the target only during a walk, and hands each step to the subclass's
 * MoveDelta. EntityMover_3D applies those steps through a CharacterController when one is enabled,
 * and otherwise through the transform.
 */
using UnityEngine;

/// <summary>
/// 유닛 이동 : moves its entity's transform toward a target (walk, knock back, dash)
/// </summary>
public abstract class EntityMover : Mover
{
	/// <summary>
	/// The move kind sets the speed that Update uses. A walk can also be refused while a knock back
	/// or a dash is running.
	/// </summary>
	public enum eMOVE_TYPE
	{
		none,
		move,
		backward,
		teleport,
	}

	/// <summary>
	/// Fixed speeds for knock back and dash, used in place of the entity's stat speed, so these
	/// moves ignore speed changes.
	/// </summary>
	protected const float backSpeed = 10.0f;
	protected const float teleportSpeed = 20.0f;

	protected Entity m_entity;
	protected eMOVE_TYPE m_moveType = eMOVE_TYPE.none;

	public EntityMover(Entity _entity)
	{
		m_entity = _entity;
	}

	public eMOVE_TYPE getMoveType
	{
		get { return m_moveType; }
	}

	public Vector3 GetPos()
	{
		return m_entity.transform.position;
	}

	public Quaternion GetRot()
	{
		return m_entity.transform.rotation;
	}

	public override void SetPos(Vector3 _pos)
	{
		base.SetPos(_pos);
		m_entity.transform.position = _pos;
	}

	public void SetRot(Quaternion _rot)
	{
		m_rot = _rot;
		m_entity.transform.rotation = _rot;
	}

	public void SetTargetRot(Vector3 _target)
	{
		SetRot(Mover.GetLookRotateY(GetPos(), _target));
	}

	public override void Stop()
	{
		base.Stop();
		m_moveType = eMOVE_TYPE.none;
	}

	/// <summary>
	/// 초기화 (revival) : stopped, collider back on
	/// </summary>
	public virtual void Init()
	{
		Stop();
		m_curPos = GetPos();
		m_rot = GetRot();
		SetActiveCollider(true);
	}

	/// <summary>
	/// walk to _target; false when it cannot (knocked back, dashing) or is already there
	/// </summary>
	public bool SetMove(Vector3 _target)
	{
		// A walk order cannot cut short a knock back or a dash. SetBackward and SetTeleport have
		// no such check, so they override any move.
		if (m_moveType == eMOVE_TYPE.backward || m_moveType == eMOVE_TYPE.teleport)
			return false;

		// The target is put on the entity's own height, so the distance check and the movement are
		// horizontal only.
		_target.y = GetPos().y;
		// Example: an entity at (0,0,0) ordered to (0.05,3,0) is flattened to (0.05,0,0), which is
		// under 0.1 away, so nothing starts.
		if (Vector3.Distance(GetPos(), _target) < 0.1f)
			return false;

		SetMoveType(eMOVE_TYPE.move, _target);
		return true;
	}

	public void SetBackward(Vector3 _target)
	{
		_target.y = GetPos().y;
		SetMoveType(eMOVE_TYPE.backward, _target);
	}

	public void SetTeleport(Vector3 _target)
	{
		_target.y = GetPos().y;
		SetMoveType(eMOVE_TYPE.teleport, _target);
	}

	protected void SetMoveType(eMOVE_TYPE _type, Vector3 _target)
	{
		m_moveType = _type;
		SetTarget(_target);
		Start();
	}

	public abstract void SetActiveCollider(bool _isActive);

	protected abstract void MoveDelta(Vector3 _delta);

	public override void Update()
	{
		if (isStop)
			return;

		// A walk reloads the stat speed each frame, so changes in the entity data apply at once.
		// The stat speed replaces the original speed, and any added speed still counts through
		// getMoveSpeed.
		float speed = getMoveSpeed;
		switch (m_moveType)
		{
		case eMOVE_TYPE.backward: speed = backSpeed; break;
		case eMOVE_TYPE.teleport: speed = teleportSpeed; break;
		default:
			SetOrgMoveSpeed(m_entity.getData.GetMoveSpeed());
			speed = getMoveSpeed;
			break;
		}

		Vector3 dir = m_target - GetPos();
		// Any height difference is dropped again, because the target may have been set from
		// another height.
		dir.y = 0;
		float step = speed * Time.deltaTime;

		// Only walking turns the entity, easing toward the move direction at getRotSpeed per
		// second. Knock back and dash keep the current facing.
		if (m_moveType == eMOVE_TYPE.move)
			SetRot(Mover.GetRotateY(GetRot(), dir, getRotSpeed * Time.deltaTime));

		// If this frame's step would reach or pass the target, the entity moves exactly the rest
		// of the way and stops, which also resets the move kind. Example: speed 5 at deltaTime
		// 0.02 gives step 0.1, so a remaining distance of 0.08 finishes this frame.
		if (step >= dir.magnitude)
		{
			m_delta = dir;
			MoveDelta(dir);
			Stop();
		}
		else
		{
			m_delta = dir.normalized * step;
			MoveDelta(m_delta);
		}
		// The position is read back after the move, because a CharacterController may have stopped
		// short of the full delta.
		m_curPos = GetPos();
	}
}


/// <summary>
/// 3D 유닛 이동 : through its CharacterController (or its transform when it has none)
/// </summary>
public class EntityMover_3D : EntityMover
{
	private CharacterController m_cc;
	private Collider m_collider;

	public EntityMover_3D(Entity _entity, CharacterController _cc) : base(_entity)
	{
		m_cc = _cc;
		// A CharacterController is itself a Collider, so it is the one that gets toggled. Without
		// one, the first collider found under the entity is used.
		m_collider = (null != _cc) ? _cc : _entity.GetComponentInChildren<Collider>();
	}

	public override void SetActiveCollider(bool _isActive)
	{
		if (null != m_collider)
			m_collider.enabled = _isActive;
	}

	protected override void MoveDelta(Vector3 _delta)
	{
		// CharacterController.Move applies collisions. A missing or disabled controller falls back
		// to moving the transform directly, with no collision.
		if (null != m_cc && m_cc.enabled)
			m_cc.Move(_delta);
		else
			m_entity.transform.position += _delta;
	}
}
