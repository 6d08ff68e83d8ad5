/*
 * A pooled hit volume for a skill. Awake adds a WeaponTrigger to every collider under the object
 * and routes their contacts to TriggerAction. Open places the weapon and calls Life, which
 * activates it and resets its timer, its hit list and its triggers. An outside caller then calls
 * UpdateLogic every frame, which shows the trail and closes the weapon once lifeTime has passed.
 * AttackEntity applies damage, knock back and hit effects once to each entity on the matching
 * team, and m_AttackedList blocks repeat hits until Life or Close clears it. WeaponArrow flies
 * along a TargetCurveMover arc, and WeaponBomb stays on its owner and clears its hit list every
 * second so it can hit the same entities again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 스킬 관련 처리
/// </summary>
public class Weapon : MonoBehaviour
{
    public float lifeTime = 5.0f;
    public bool isTerrain = false;

    public float cameraShake_terrain = 0.0f;
    public float cameraShake_spawn = 0.0f;

    /// <summary>
    /// Entities already hit in this activation. IsHaveAttacked checks this list so that a piercing
    /// weapon or several colliders cannot damage the same entity twice.
    /// </summary>
    protected List<Entity> m_AttackedList = new List<Entity>();

    /// <summary>
    /// Only entities whose getTeam equals this value take hits, as checked in AttackEntity.
    /// </summary>
    [UnityEngine.SerializeField] protected int m_attackTeam = 0;
    public List<WeaponTrigger> triggerList = new List<WeaponTrigger>();
    
    /// <summary>
    /// Seconds since Life. It is compared with the public lifeTime limit and with the 0.3-second
    /// trail delay.
    /// </summary>
    protected float m_lifeTime = 0.0f;

    protected Entity m_owner = null;
    protected Entity m_target = null;
    
    protected int m_attack = 0;
    protected int m_maxAttack = 0;
    protected int m_criValue = 0;
    protected int m_criRate = 0;
    protected int m_nt = 0;
    protected bool m_isStop = false;

    protected SkillData m_skillData = null;
    protected ActionRecord m_actionRecord;

    protected int m_key = 0;

    public void SetKey(int _key) {  m_key = _key; }
    public int getKey { get { return m_key; } }

    public void SetNt(int _nt) { m_nt = _nt; }
    
    public void SetActionRecord(ActionRecord _record)
    {
        m_actionRecord = _record;
    }

    public void SetSkill(SkillData _skillData)
    {
        m_skillData = _skillData;
    }

    public void SetAttack(int _attack)
    {
        m_attack = _attack;
    }

    public void SetMaxAttack(int _attack)
    {
        m_maxAttack = _attack;
    }

    public void SetCriValue(int _cri)
    {
        m_criValue = _cri;
    }

    public void SetCriRate(int _rate)
    {
        m_criRate = _rate;
    }

    public void SetOwner(Entity _owner)
    {
        m_owner = _owner;
    }

    public void SetTarget(Entity _target)
    {
        m_target = _target;
    }

    public void SetAttackTeam(int _team)
    {
        m_attackTeam = _team;
    }

    public int getAttackTeam { get { return m_attackTeam; } }

    public bool isOpen { get { return gameObject.activeSelf; } }

    public TrailRenderer trailrender;

    /// <summary>
    /// Returns the weapon to its inactive, pooled state. isOpen reads false afterward, and the
    /// owner and target references are dropped.
    /// </summary>
    public void Close()
    {
        m_AttackedList.Clear();
        m_owner = null;
        m_target = null;

        gameObject.SetActive(false);
    }

    private void Awake()
    {
        Collider[] cols = gameObject.GetComponentsInChildren<Collider>();

        if (null == cols)
        {
            Debug.LogError("EntityWeaponBase::Awake()[ null == WeaponTrigger ]");
            return;
        }

        foreach (Collider col in cols)
        {
            // Every collider in the hierarchy gets its own WeaponTrigger, so one weapon can report
            // contacts from several colliders, and _trs in TriggerAction says which one.
            WeaponTrigger weaponTrigger = col.gameObject.AddComponent<WeaponTrigger>();
            weaponTrigger.Init(TriggerAction, col);

            triggerList.Add(weaponTrigger);
        }
    }

    public void EnableTrigger(bool _enable)
    {
        for (int i = 0; i < triggerList.Count; i++)
        {
            triggerList[i].SetEnable(_enable);
        }
        // Disabling the triggers also sets m_isStop, which subclasses check to skip their
        // movement.
        m_isStop = !_enable;
    }

    public virtual bool IsHaveAttacked(Entity _entity)
    {
        Entity tempEntity = m_AttackedList.Find(_search => _search == _entity);
        if (null != tempEntity)
            return true;

        return false;
    }

    public virtual void Life()
    {
        // The object is activated before the triggers are enabled and before the camera shake, so
        // a weapon reused from the pool starts fresh.
        gameObject.SetActive(true);

        m_AttackedList.Clear();
        m_lifeTime = 0.0f;
        m_isStop = false;

        EnableTrigger(true);

        if (null != trailrender)
        {
            // The trail is hidden at spawn, and UpdateLogic shows it again once m_lifeTime passes
            // 0.3 seconds.
            trailrender.gameObject.SetActive(false);
        }

        if (0.0f < cameraShake_spawn &&
            null != CameraMgr.Instance)
            CameraMgr.Instance.Shake(Vector3.one * cameraShake_spawn);
    }

    public virtual void Open(Vector3 _pos, Vector3 _target)
    {
        transform.position = _pos;

        Life();
    }

    public virtual void UpdateLogic()
    {
        if (m_lifeTime > 0.3f && trailrender != null && !trailrender.gameObject.activeSelf)
        {
            trailrender.gameObject.SetActive(true);
        }


        CheckLifeTime();

    }
    public virtual void CheckLifeTime()
    {
        m_lifeTime += Time.deltaTime;
        if (m_lifeTime >= lifeTime)
        {
            Close();
        }
    }

    public virtual void TriggerAction(Transform _trs, Collider other)
    {
        // Monsters and users can be hit, contacts with other weapons do nothing, and terrain only
        // matters when isTerrain is set. In that case the weapon plays its effects at its own
        // position and closes.
        if (EntityMgr.getMonsterLayer == other.gameObject.layer ||
            EntityMgr.getUserLayer == other.gameObject.layer)
        {
            AttackEntity(_trs, other, other.gameObject.GetComponent<Entity>());
        }
        else if (WeaponMgr.getWeaponLayer == other.gameObject.layer)
        {
        }
        else if (WeaponMgr.getTerrainLayer == other.gameObject.layer &&
            true == isTerrain)
        {
            if (0.0f < cameraShake_terrain)
                CameraMgr.Instance.Shake(Vector3.one * cameraShake_terrain);

            HitAction(_trs);

            Close();
        }
        
    }

    public void HitAction(Transform _trs, Entity _target)
    {
        if (m_actionRecord == null)
            return;

        if (null==_trs)
            return;

        for (int i = 0; i < m_actionRecord.actionEffectList.Count; i++)
        {
            ActionEffectData actionEffect = m_actionRecord.actionEffectList[i];
            if (actionEffect == null)
                continue;

            // An effect with dummy 0 plays at the trigger's position. Any other dummy plays at
            // that dummy point on the hit entity's model, and it is skipped when there is no
            // target.
            if (actionEffect.dummy == 0)
            {
                actionEffect.PlayAction(_trs.transform.position, 1.0f);
            }
            else if(null!=_target)
            {
                actionEffect.PlayAction(_target.getModel.GetDummyPos(actionEffect.dummy), 1.0f);
            }
            
        }
    }
    public void HitAction(Transform _trs)
    {
        if (m_actionRecord == null)
            return;

        for (int i = 0; i < m_actionRecord.actionEffectList.Count; i++)
        {
            ActionEffectData actionEffect = m_actionRecord.actionEffectList[i];
            if (actionEffect == null)
                continue;

            // Sound effects are skipped on this path. The others play at the weapon's own
            // position, not at _trs.
            if (actionEffect.effectType == eACTION_EFFECT_TYPE.sound)
                continue;

            actionEffect.PlayAction(base.transform.position, 1.0f);
        }
    }

    public virtual void AttackEntity(Transform _trs, Collider other, Entity _entity)
    {
        if (false == Entity.IsLife(_entity))
            return;

        if (null==_trs)
            return;

        if (null == m_skillData)
        {
            Close();
            return;
        }
        // Skill rows 500 and 501 treat towers differently: 500 plays its effects and closes on a
        // tower without dealing damage, and 501 ignores towers completely.
        if (m_skillData.tableIdx == 500)
        {
            if (_entity.getRecord.entityKind == eENTITY_KIND.TOWER)
            {
                HitAction(_trs);
                Close();
                return;
            }
        }
        else if (m_skillData.tableIdx == 501)
        {
            if (_entity.getRecord.entityKind == eENTITY_KIND.TOWER)
            {
                return;
            }
        }
        

        // The team check and the repeat-hit check come after the tower cases, so row 500 closes on
        // a tower of any team.
        if (getAttackTeam != _entity.getTeam)
            return;

        if (IsHaveAttacked(_entity))
            return;

        // Random.Range with ints excludes its upper bound. Example: attack 10 and max attack 5
        // give 10 to 14 damage, and a max attack of 0 always adds 0.
        PontencyTable.UsePontency(m_attack + UnityEngine.Random.Range(0, m_maxAttack), m_criRate, m_criValue, _entity, m_skillData);


        if (Entity.IsLife(m_owner))
        {
            // Only while the owner is alive does the hit entity follow the owner, and the owner
            // gains 1 experience for each hit.
            _entity.getAttack.SetFollowEntity(m_owner);
            m_owner.getData.AddExp(1);
        }

        

        HitAction(_trs, _entity);

        // The entity is recorded after the effects, so later contacts in this activation return at
        // the IsHaveAttacked check.
        m_AttackedList.Add(_entity);

        if (_entity.getRecord.entityKind != eENTITY_KIND.TOWER
            &&m_skillData.getSkillRecord.backDistance > 0.0f)
        {
            // Pushes the entity backDistance away from the hitting collider along the horizontal
            // line between them. SetBackward flattens the height, and it overrides any walk.
            _entity.getMover.SetBackward(_entity.getMover.GetPos() + (_entity.getMover.GetPos() - _trs.position).normalized * m_skillData.getSkillRecord.backDistance);
        }

        // Towers always close the weapon. Other entities close it only when the skill does not
        // pierce, so a piercing weapon goes on to hit others.
        if (_entity.getRecord.entityKind == eENTITY_KIND.TOWER)
        {
            Close();
        }
        else if (false == m_skillData.getSkillRecord.Pierce)
        {
            Close();
        }
    }
}

/// <summary>
/// 화살
/// </summary>
public class WeaponArrow : Weapon
{
    /// <summary>
    /// Drives the arrow's flight. Its position and rotation are copied onto the transform each
    /// frame.
    /// </summary>
    TargetCurveMover m_mover = new TargetCurveMover();
    public float speed = 1.0f;

    public override void Open(Vector3 _startPos, Vector3 _targetPos)
    {
        Vector3 tempDir = _targetPos - _startPos;
        tempDir.y = 0.0f;
        // The aim point is moved 1 unit farther along the horizontal direction of the shot, so the
        // arc ends beyond the target instead of at it. If the target is straight above or below,
        // the direction is zero and nothing is added.
        _targetPos += tempDir.normalized * 1.0f;

        base.Open(_startPos, _targetPos);

        // SetPos must come before SetTarget, because TargetCurveMover builds its curve from its
        // current position.
        m_mover.SetPos(_startPos);
        m_mover.SetTarget(_targetPos);
        m_mover.SetOrgMoveSpeed(speed);
        m_mover.Start();

        transform.position = _startPos;
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // base.UpdateLogic may already have closed the weapon, and disabled triggers also set
        // m_isStop, so movement stops after the flight ends.
        if (true == m_isStop)
            return;

        if (!m_mover.isStop)
        {
            // The mover is resynced from the transform each frame, so anything else that moves the
            // transform is taken into account.
            m_mover.SetPos(transform.position);
            m_mover.Update();
            transform.rotation = m_mover.getRot;
            transform.position = m_mover.getPos;
        }
        else
        {
            // Once the curve is finished, the arrow stops hitting but stays active until its
            // lifetime closes it.
            EnableTrigger(false);
        }
    }
    void OnDrawGizmos()
    {
        if (m_mover != null) m_mover.OnDrawGizmos();
    }
}
/// <summary>
/// 타원 폭탄
/// </summary>
public class WeaponBomb : Weapon
{

    float m_time = 0.0f;
    float m_maxTime =1.0f;

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // The bomb follows its owner's position every frame while an owner is set. Close clears
        // the owner, and so does every later Open.
        if(null!=m_owner)
        base.transform.position = m_owner.getMover.GetPos();

        m_time += Time.deltaTime;
        
        // Every m_maxTime seconds (1 by default) the hit list is cleared, so entities still inside
        // the bomb can be hit again, about once per second.
        if (m_time < m_maxTime)
            return;

        m_AttackedList.Clear();
        m_time = 0.0f;
    }
}
