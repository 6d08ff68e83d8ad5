/*
 * Spawns and drives skill projectiles. Weapons are built from each action's weaponPath prefab and
 * reused once closed. PlayWeapon and PlayPlayerWeapon both pass through Open, which gets a pooled
 * or new Weapon from GetWeapon, loads it with owner, target, skill, team and damage data, turns it
 * toward the target and opens it. Update then advances only the open weapons each frame while the
 * game is not paused. Instance builds the manager's own GameObject on first access.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 무기 관리 : weapons made from the action's weaponPath prefab, pooled by path, updated each frame
/// </summary>
public class WeaponMgr : MonoBehaviour
{
    /// <summary>
    /// int.MinValue means the layer has not been looked up yet. NameToLayer gives -1 for an unknown
    /// name, and that -1 is also cached, so each name is looked up once.
    /// </summary>
    static protected int weapon_layer = int.MinValue;
    static protected int terrain_layer = int.MinValue;

    static private WeaponMgr m_instance = null;
    static public WeaponMgr Instance
    {
        get
        {
            // Unity's == also counts a destroyed manager as null, so a fresh one is made after the
            // old object is gone.
            if (m_instance == null)
            {
                GameObject obj = new GameObject("WeaponMgr");
                m_instance = obj.AddComponent<WeaponMgr>();
            }
            return m_instance;
        }
    }

    static public int getWeaponLayer
    {
        get
        {
            if (weapon_layer == int.MinValue)
                weapon_layer = LayerMask.NameToLayer("WEAPON");
            return weapon_layer;
        }
    }

    static public int getTerrainLayer
    {
        get
        {
            if (terrain_layer == int.MinValue)
                terrain_layer = LayerMask.NameToLayer("TERRAIN");
            return terrain_layer;
        }
    }

    /// <summary>
    /// the team a skill's weapon hits: its owner's own team for me/my_team skills, else the other team
    /// </summary>
    static public int GetAttackTeam(Entity _owner, SkillData _skillData)
    {
        // Any target kind other than enemy keeps the owner's team. For enemy, USER maps to MONSTER
        // and every other team maps to USER.
        if (_skillData.getSkillRecord.skillTarget != eSKILL_TARGET.enemy)
            return _owner.getTeam;

        return (_owner.getTeam == eTEAM.USER) ? eTEAM.MONSTER : eTEAM.USER;
    }

    private List<Weapon> m_weaponList = new List<Weapon>();

    private Weapon GetWeapon(string _path)
    {
        // A weapon is reused only when it is closed and its key, the hash of its path, matches.
        // Open weapons stay in the list untouched, so the pool grows to the largest number of one
        // path in flight at once.
        int key = _path.GetHashCode();
        Weapon weapon = m_weaponList.Find(_search => false == _search.isOpen && _search.getKey == key);
        if (null != weapon)
            return weapon;

        // New weapons are parented under the manager and put on the WEAPON layer before they join
        // the pool.
        GameObject obj = ResUtil.CreateGameObject(_path, transform);
        if (null == obj)
            return null;

        weapon = obj.GetComponent<Weapon>();
        if (null == weapon)
        {
            Debug.LogError("WeaponMgr::GetWeapon()[ null == Weapon ] path : " + _path);
            return null;
        }

        obj.layer = getWeaponLayer;
        weapon.SetKey(key);
        m_weaponList.Add(weapon);
        return weapon;
    }

    private Weapon Open(Entity _owner, Entity _target, Vector3 _start, Vector3 _targetPos, SkillData _skillData, ActionRecord _actionRecord, int _team, int _attack, int _maxAttack)
    {
        if (null == _actionRecord)
            return null;

        Weapon weapon = GetWeapon(_actionRecord.weaponPath);
        if (null == weapon)
            return null;

        // All setters run before weapon.Open, so Open sees the full setup. Ownerless player
        // weapons get 0 critical rate and value.
        weapon.SetOwner(_owner);
        weapon.SetTarget(_target);
        weapon.SetSkill(_skillData);
        weapon.SetActionRecord(_actionRecord);
        weapon.SetAttackTeam(_team);
        weapon.SetAttack(_attack);
        weapon.SetMaxAttack(_maxAttack);
        weapon.SetNt(_skillData.getSkillRecord.nt);
        weapon.SetCriRate(null != _owner ? _owner.getData.GetCriRate() : 0);
        weapon.SetCriValue(null != _owner ? _owner.getData.GetCriValue() : 0);
        weapon.transform.rotation = Mover.GetLookRotateY(_start, _targetPos);
        weapon.Open(_start, _targetPos);
        return weapon;
    }

    /// <summary>
    /// an entity's weapon (arrow, stone...) from its weapon dummy to the target
    /// </summary>
    public Weapon PlayWeapon(Entity _owner, Entity _target, SkillData _skillData, ActionRecord _actionRecord, int _team, int _attack, int _maxAttack)
    {
        // A dead owner or a missing target spawns nothing. The aim point is one unit above the
        // target's position.
        if (false == Entity.IsLife(_owner) || null == _target)
            return null;

        return Open(_owner, _target, _owner.getModel.GetDummyPos(_actionRecord.weaponDummy), _target.getMover.GetPos() + Vector3.up,
            _skillData, _actionRecord, _team, _attack, _maxAttack);
    }

    /// <summary>
    /// the player's weapons (towers, skills): _count of them, the ones after the first spread around the target
    /// </summary>
    public void PlayPlayerWeapon(Vector3 _start, Vector3 _target, SkillData _skillData, ActionRecord _actionRecord, int _team, int _attack, int _count, int _maxAttack)
    {
        // A _count of 0 or less still fires one weapon. With 3, the first goes straight, and the
        // other two each get a random x/z offset between -2 and 2. That offset is added to both
        // start and target, so their paths run parallel.
        for (int i = 0; i < Mathf.Max(1, _count); ++i)
        {
            Vector3 spread = Vector3.zero;
            if (i > 0)
                spread = new Vector3(Random.Range(-2f, 2f), 0, Random.Range(-2f, 2f));

            Open(null, null, _start + spread, _target + spread, _skillData, _actionRecord, _team, _attack, _maxAttack);
        }
    }

    void Update()
    {
        // While paused, open weapons freeze in place. Closed or destroyed entries are skipped but
        // stay in the list.
        if (GameBaseMgr.Instance.isPause)
            return;

        for (int i = 0; i < m_weaponList.Count; ++i)
        {
            Weapon weapon = m_weaponList[i];
            if (null == weapon || false == weapon.isOpen)
                continue;

            weapon.UpdateLogic();
        }
    }
}
