/*
 * Lazily created singleton that creates, pools, updates and counts user and monster entities.
 * Entities are kept in userList or monsterList under a parent object for each side. Creation first
 * reuses a closed entity whose key matches the hash of its record's resource path and calls
 * Revival on it. Otherwise it instantiates the prefab, adds an Entity component, calls Init and
 * sets the layer. Create_cor also applies stats, from player stat data for users or from the map
 * record scaled by stat_rate for monsters, and then enters SPAWN. Each unpaused frame, Update runs
 * UpdateLogic on open living entities and Deletes dead ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntityMgr : MonoBehaviour {

	/// <summary>
	/// int.MinValue marks a layer not yet looked up; the getters resolve it by name on first use
	/// and cache the result.
	/// </summary>
	static protected int monster_layer = int.MinValue;
	static protected int user_layer = int.MinValue;

	static private EntityMgr m_instance = null;
	/// <summary>
	/// On first access, when no instance is set, this creates a new GameObject carrying the
	/// component. The instance field is assigned only here.
	/// </summary>
	static public EntityMgr Instance
	{
		get
		{
			if(m_instance == null)
			{
				GameObject pool = new GameObject("EntityMgr");
				m_instance = pool.AddComponent<EntityMgr>();
			}
			return m_instance;
		}
	}

	static public int getMonsterLayer
	{
		get
		{
			if(monster_layer == int.MinValue)
				monster_layer = LayerMask.NameToLayer("MONSTER");

			return monster_layer;
		}
	}

	static public int getUserLayer
	{
		get
		{
			if(user_layer == int.MinValue)
				user_layer = LayerMask.NameToLayer("USER");

			return user_layer;
		}
	}

	/// <summary>
	/// Parents are created on demand by GetParentTransform; Clear_User sets parent_user back to
	/// null, so the next request builds a new one.
	/// </summary>
	public GameObject parent_user = null;
	public GameObject parent_monster = null;
	/// <summary>
	/// Nothing in this class removes single entries; userList is emptied only by Clear_User.
	/// </summary>
	public List<Entity> userList = new List<Entity>();
	public List<Entity> monsterList = new List<Entity>();

	/// <summary>
	/// Counts open, living monsters of one kind and skips null entries. Unlike GetMonsterCount(), a
	/// catapult counts once here.
	/// </summary>
	public int	GetMonsterCount(eENTITY_KIND _kind)
	{
		int _count = 0;
		
		for(int i=0; i<monsterList.Count; ++i)
		{
			Entity cur_entity = monsterList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			
			if(cur_entity.getRecord.entityKind == _kind)
				++_count;
		}

		return _count;
	}

	/// <summary>
	/// Sends every living WORKER of the given side to HOME. Any type other than USER uses the
	/// monster list.
	/// </summary>
	public void Home(eENTITY_TYPE _type)
	{
		List<Entity> _list = monsterList;
		if(_type == eENTITY_TYPE.USER) _list = userList;

		for(int i=0; i< _list.Count; ++i)
		{
			Entity cur_entity = _list[i];

			if(false == Entity.IsLife(cur_entity))
				continue;

			if(cur_entity.getRecord.entityKind != eENTITY_KIND.WORKER)
				continue;

			cur_entity.getLogic.SetState(eFSM_STATE.HOME);
		}
	}
	
	/// <summary>
	/// Sets every living WORKER of the given side back to IDLE. Any type other than USER uses the
	/// monster list.
	/// </summary>
	public void ToWork(eENTITY_TYPE _type)
	{
		List<Entity> _list = monsterList;
		if(_type == eENTITY_TYPE.USER) _list = userList;
		
		for(int i=0; i< _list.Count; ++i)
		{
			Entity cur_entity = _list[i];
			
			if(false == Entity.IsLife(cur_entity))
				continue;
			
			if(cur_entity.getRecord.entityKind != eENTITY_KIND.WORKER)
				continue;
			
			cur_entity.getLogic.SetState(eFSM_STATE.IDLE);
		}
	}
			 
	/// <summary>
	/// Catapults count as 2 here, so three swords and one catapult give 5. Null, closed and dead
	/// entries are skipped.
	/// </summary>
	public int	GetMonsterCount()
	{
		int _count = 0;
		
		for(int i=0; i<monsterList.Count; ++i)
		{
			Entity cur_entity = monsterList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.CATAPULT)
				_count += 2;
			else
				++_count;
		}
		
		return _count;
	}

	public int	GetUserCount()
	{
		int _count = 0;
		
		for(int i=0; i<userList.Count; ++i)
		{
			Entity cur_entity = userList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.CATAPULT)
				_count += 2;
			else
				++_count;
		}
		
		return _count;
	}

	public int	GetUserCount(eENTITY_KIND _kind)
	{
		int _count = 0;
		
		for(int i=0; i<userList.Count; ++i)
		{
			Entity cur_entity = userList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(_kind != cur_entity.getRecord.entityKind) continue;

			++_count;
		}
		
		return _count;
	}

	/// <summary>
	/// Counts every open, living user except workers.
	/// </summary>
	public int	GetUserAttackCount()
	{
		int _count = 0;
		
		for(int i=0; i<userList.Count; ++i)
		{
			Entity cur_entity = userList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.WORKER) continue;
			
			++_count;
		}
		
		return _count;
	}

	/// <summary>
	/// Excludes workers, swords, militia and spears, so only the remaining kinds, such as archers
	/// and catapults, are counted.
	/// </summary>
	public int	GetUserAttackArrowCount()
	{
		int _count = 0;
		
		for(int i=0; i<userList.Count; ++i)
		{
			Entity cur_entity = userList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.WORKER) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.SWORD) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.MILITIA) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.SPEAR) continue;
			
			++_count;
		}
		
		return _count;
	}


	/// <summary>
	/// Returns true as soon as any open, living non-worker user is strictly within 10 units of the
	/// position.
	/// </summary>
	public bool IsUserAttackWarning(Vector3 _pos)
	{
		for(int i=0; i<userList.Count; ++i)
		{
			Entity cur_entity = userList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.WORKER) continue;

			if(Vector3.Distance(cur_entity.getMover.GetPos(), _pos) < 10f)
				return true;
		}
		
		return false;
	}

	public int	GetMonsterAttackCount()
	{
		int _count = 0;
		
		for(int i=0; i<monsterList.Count; ++i)
		{
			Entity cur_entity = monsterList[i];
			if(null == cur_entity) continue;
			if(false == cur_entity.isOpen) continue;
			if(cur_entity.isDeath) continue;
			if(cur_entity.getRecord.entityKind == eENTITY_KIND.WORKER) continue;
			
			++_count;
		}
		
		return _count;
	}


	/// <summary>
	/// Creates the side's parent object on first request and attaches it under this manager. Any
	/// type other than USER gets the monster parent.
	/// </summary>
	public Transform	GetParentTransform(eENTITY_TYPE _entityType)
	{
		if(_entityType == eENTITY_TYPE.USER)
		{
			if(null == parent_user)
			{
				parent_user = new GameObject("user");
				ResUtil.SetAttach(parent_user.transform, this.transform);
			}
			
			return parent_user.transform;
		}
		
		if(null == parent_monster)
		{
			parent_monster = new GameObject("monster");
			ResUtil.SetAttach(parent_monster.transform, this.transform);
		}
		
		return parent_monster.transform;
	}
	
	/// <summary>
	/// Finds a pooled entity that is not open and whose key matches. It returns the first match in
	/// list order, or null when there is none.
	/// </summary>
	private Entity	GetEntity(int _key, List<Entity> _list)
	{
		return _list.Find(delegate(Entity _search)
		                             {
			return false == _search.isOpen && _search.getResIdx == _key;
		});
	}

	/// <summary>
	/// Maps side and kind to an entity table index; user and monster indices differ for the same
	/// kind. A kind not listed yields 0.
	/// </summary>
	public int	GetTableIndex(eENTITY_TYPE _type, eENTITY_KIND _kind)
	{
		int _ret = 0;
		if(_type == eENTITY_TYPE.USER)
		{
			switch(_kind)
			{
			case eENTITY_KIND.WORKER:	_ret = 1;		break;
			case eENTITY_KIND.SWORD:	_ret = 2;		break;
			case eENTITY_KIND.ARCHER:	_ret = 3;		break;
			case eENTITY_KIND.SPEAR:	_ret = 4;		break;
			case eENTITY_KIND.MILITIA:	_ret = 5;		break;
			case eENTITY_KIND.CATAPULT:	_ret = 6;		break;
			}
		}
		else
		{
			switch(_kind)
			{
			case eENTITY_KIND.WORKER:	_ret = 100;		break;
			case eENTITY_KIND.SWORD:	_ret = 104;		break;
			case eENTITY_KIND.ARCHER:	_ret = 102;		break;
			case eENTITY_KIND.SPEAR:	_ret = 103;		break;
			case eENTITY_KIND.MILITIA:	_ret = 101;		break;
			case eENTITY_KIND.CATAPULT:	_ret = 105;		break;
			}
		}

		return _ret;
	}

	/// <summary>
	/// Coroutine form of creation, so it must be run with StartCoroutine. A missing record logs an
	/// error and ends without an entity.
	/// </summary>
	public IEnumerator	Create_cor(eENTITY_TYPE _entityType, eENTITY_KIND _kind, Vector3 _pos, Quaternion _rot)
	{
		int _tableIdx = GetTableIndex(_entityType, _kind);
		int _team = (_entityType == eENTITY_TYPE.USER)? eTEAM.USER : eTEAM.MONSTER;
		Transform _parent = GetParentTransform(_entityType);

		EntityRecord _record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(_tableIdx);
		if(null == _record)
		{
			Debug.LogError("EntityMgr::Create_user()[ EntityRecord == null ] : " + _tableIdx);
			yield break;
		}

		// The key is the hash of the resource path, so entities that share a prefab path share one
		// pool.
		int _key = _record.path.GetHashCode();

		List<Entity> _list = _entityType == eENTITY_TYPE.USER? userList : monsterList;

		Entity _entity = GetEntity(_key, _list);
		if(null == _entity)
		{
			// Only a fresh instantiate waits on LoadAsync; a reused entity is set up without
			// yielding.
			ResourceRequest request = Resources.LoadAsync(_record.path);
			yield return request;
			
			GameObject _resObj = request.asset as GameObject;

			GameObject _obj = GameObject.Instantiate(_resObj);
			
			if(null == _obj)
				yield break;
			
			ResUtil.SetAttach(_obj.transform, _parent);
			
			_entity = _obj.AddComponent<Entity>();
			_entity.Init(_key, _entityType, _team, _record, _pos, _rot);
			
			// This path always adds new entities to the list and sets their layer, unlike Create
			// called with _isListAdd false.
			if(_entityType == eENTITY_TYPE.USER)
			{	_entity.gameObject.layer = getUserLayer;
				userList.Add(_entity);
			}
			else
			{	_entity.gameObject.layer = getMonsterLayer;
				monsterList.Add(_entity);
			}
		}
		else
		{
			_entity.Revival(_pos, _rot, _team, _record);
		}
		
		if(_entityType == eENTITY_TYPE.USER)
		{
			switch(_kind)
			{
			case eENTITY_KIND.WORKER:
				// User stats come from the player's stat data. Max attack is derived from the
				// attack value and the upgrade level of the converted kind.
				_entity.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.WORKER), 1));
				_entity.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.WORKER, eSTAT.hp));
				_entity.getData.SetAttack(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.WORKER, eSTAT.attack));
				_entity.getData.SetMaxPoint(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.WORKER, eSTAT.bag));
				_entity.getData.SetMaxAttack(Define.GetMaxAttack(_entity.getData.GetAttackValue(), GameInfoMgr.Instance.statData.GetLevel(UpStatTable.GetConvertKind(_kind))));
				break;
				
			case eENTITY_KIND.SWORD:
				_entity.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.SWORD), 1));
				_entity.getModel.SetEquip(new InvenData(1, GameInfoMgr.Instance.statData.GetShieldIdx(eSTAT_KIND.SWORD), 1));
				_entity.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SWORD, eSTAT.hp));
				_entity.getData.SetAttack(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SWORD, eSTAT.attack));
				_entity.getData.SetDefence(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SWORD, eSTAT.defence));
				_entity.getData.SetMaxAttack(Define.GetMaxAttack(_entity.getData.GetAttackValue(), GameInfoMgr.Instance.statData.GetLevel(UpStatTable.GetConvertKind(_kind))));
				break;
				
			case eENTITY_KIND.ARCHER:
				_entity.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.ARCHER), 1));
				_entity.getModel.SetEquip(new InvenData(1, GameInfoMgr.Instance.statData.GetShieldIdx(eSTAT_KIND.ARCHER), 1));
				_entity.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.ARCHER, eSTAT.hp));
				_entity.getData.SetAttack(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.ARCHER, eSTAT.attack));
				_entity.getData.SetDefence(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.ARCHER, eSTAT.defence));
				_entity.getData.SetMaxAttack(Define.GetMaxAttack(_entity.getData.GetAttackValue(), GameInfoMgr.Instance.statData.GetLevel(UpStatTable.GetConvertKind(_kind))));
				break;
				
			case eENTITY_KIND.SPEAR:
				_entity.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.SPEAR), 1));
				_entity.getModel.SetEquip(new InvenData(1, GameInfoMgr.Instance.statData.GetShieldIdx(eSTAT_KIND.SPEAR), 1));
				_entity.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.hp));
				_entity.getData.SetAttack(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.attack));
				_entity.getData.SetDefence(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.defence));
				_entity.getData.SetMaxAttack(Define.GetMaxAttack(_entity.getData.GetAttackValue(), GameInfoMgr.Instance.statData.GetLevel(UpStatTable.GetConvertKind(_kind))));
				break;

			case eENTITY_KIND.MILITIA:
				// Militia use the sword weapon index and the spawn_milittia stats, and their max
				// attack is fixed at 1.
				_entity.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.SWORD), 1));
				_entity.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.spawn_milittia, eSTAT.hp));
				_entity.getData.SetAttack(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.spawn_milittia, eSTAT.attack));
				_entity.getData.SetMaxAttack(1);
				break;

			case eENTITY_KIND.CATAPULT:
				// The catapult takes hp and attack from the SPEAR row and gets no equipment or max
				// attack in this branch.
				_entity.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.hp));
				_entity.getData.SetAttack(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.attack));
				break;
			}
			StageMgr.Instance.ResetLocationPosition(false);

		}
		else
		{
			// Monster stats are a percentage of the map record: value * stat_rate / 100, so hp 250
			// at rate 120 gives 300.
			int _rate = GameBaseMgr.Instance.getMapRecord.stat_rate;
			switch(_kind)
			{
			case eENTITY_KIND.WORKER:
				_entity.getModel.SetEquip(new InvenData(0, GameBaseMgr.Instance.getMapRecord.GetWeaponIdx(eSTAT_KIND.WORKER), 1));
				_entity.getData.SetMaxHp(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.WORKER, eSTAT.hp) * _rate / 100);
				_entity.getData.SetAttack(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.WORKER, eSTAT.attack) * _rate / 100);
				_entity.getData.SetMaxPoint(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.WORKER, eSTAT.bag) * _rate / 100);
				break;
				
			case eENTITY_KIND.SWORD:
				_entity.getModel.SetEquip(new InvenData(0, GameBaseMgr.Instance.getMapRecord.GetWeaponIdx(eSTAT_KIND.SWORD), 1));
				_entity.getModel.SetEquip(new InvenData(1, GameBaseMgr.Instance.getMapRecord.GetShieldIdx(eSTAT_KIND.SWORD), 1));
				_entity.getData.SetMaxHp(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SWORD, eSTAT.hp) * _rate / 100);
				_entity.getData.SetAttack(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SWORD, eSTAT.attack) * _rate / 100);
				_entity.getData.SetDefence(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SWORD, eSTAT.defence) * _rate / 100);
				break;
				
			case eENTITY_KIND.ARCHER:
				_entity.getModel.SetEquip(new InvenData(0, GameBaseMgr.Instance.getMapRecord.GetWeaponIdx(eSTAT_KIND.ARCHER), 1));
				_entity.getModel.SetEquip(new InvenData(1, GameBaseMgr.Instance.getMapRecord.GetShieldIdx(eSTAT_KIND.ARCHER), 1));
				_entity.getData.SetMaxHp(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.ARCHER, eSTAT.hp) * _rate / 100);
				_entity.getData.SetAttack(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.ARCHER, eSTAT.attack) * _rate / 100);
				_entity.getData.SetDefence(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.ARCHER, eSTAT.defence) * _rate / 100);
				break;
				
			case eENTITY_KIND.SPEAR:
				_entity.getModel.SetEquip(new InvenData(0, GameBaseMgr.Instance.getMapRecord.GetWeaponIdx(eSTAT_KIND.SPEAR), 1));
				_entity.getModel.SetEquip(new InvenData(1, GameBaseMgr.Instance.getMapRecord.GetShieldIdx(eSTAT_KIND.SPEAR), 1));
				_entity.getData.SetMaxHp(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.hp) * _rate / 100);
				_entity.getData.SetAttack(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.attack) * _rate / 100);
				_entity.getData.SetDefence(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.defence) * _rate / 100);
				break;

			case eENTITY_KIND.MILITIA:
				_entity.getModel.SetEquip(new InvenData(0, GameBaseMgr.Instance.getMapRecord.GetWeaponIdx(eSTAT_KIND.MILITIA), 1));
				_entity.getData.SetMaxHp(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.MILITIA, eSTAT.hp) * _rate / 100);
				_entity.getData.SetAttack(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.MILITIA, eSTAT.attack) * _rate / 100);
				break;

			case eENTITY_KIND.CATAPULT:
				// Unlike the other monster kinds, the catapult uses SPEAR values without stat_rate
				// scaling.
				_entity.getData.SetMaxHp(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.hp));
				_entity.getData.SetAttack(GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.SPEAR, eSTAT.attack));
				break;
			}

			// Max attack for monsters is set after the switch, using the map record's level for
			// every kind.
			int _maxAttack = Define.GetMaxAttack(_entity.getData.GetAttackValue(), GameBaseMgr.Instance.getMapRecord.GetLevel(UpStatTable.GetConvertKind(_kind)));
			_entity.getData.SetMaxAttack(_maxAttack);

			MonsterStageMgr.Instance.ResetLocationPosition(false);
		}

		// Data Init runs only after all stats are set, and SPAWN is entered last.
		_entity.getData.Init();

		_entity.getLogic.SetState(eFSM_STATE.SPAWN);
		
	}


	/// <summary>
	/// Chooses the team from the side and forwards to the full overload.
	/// </summary>
	public Entity	Create(eENTITY_TYPE _entityType, int _tableIdx, Vector3 _pos, Quaternion _rot, bool _isListAdd = true)
	{
		return Create(_entityType, (_entityType == eENTITY_TYPE.USER)? eTEAM.USER : eTEAM.MONSTER, _tableIdx, _pos, _rot, _isListAdd);
	}

	/// <summary>
	/// Synchronous pooled creation that returns null when the record is missing or the object is
	/// not created. It applies no stats and no SPAWN state. With _isListAdd false, a new entity is
	/// neither listed nor given a layer, so this manager never updates it or finds it for reuse.
	/// </summary>
	public Entity	Create(eENTITY_TYPE _entityType, int _team, int _tableIdx, Vector3 _pos, Quaternion _rot, bool _isListAdd = true)
	{
		Transform _parent = GetParentTransform(_entityType);

		EntityRecord _record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(_tableIdx);
		if(null == _record)
		{
			Debug.LogError("EntityMgr::Create_user()[ EntityRecord == null ] : " + _tableIdx);
			return null;
		}

		int _key = _record.path.GetHashCode();

		List<Entity> _list = _entityType == eENTITY_TYPE.USER? userList : monsterList;

		Entity _entity = GetEntity(_key, _list);
		if(null == _entity)
		{
			GameObject _obj = ResUtil.CreateGameObject(_record.path, _parent);
			if(null == _obj)
				return null;

			_entity = _obj.AddComponent<Entity>();
			_entity.Init(_key, _entityType, _team, _record, _pos, _rot);

			if(_isListAdd == true)
			{
				if(_entityType == eENTITY_TYPE.USER)
				{	_entity.gameObject.layer = getUserLayer;
					userList.Add(_entity);
				}
				else
				{	_entity.gameObject.layer = getMonsterLayer;
					monsterList.Add(_entity);
				}
			}
		}
		else
		{
			_entity.Revival(_pos, _rot, _team, _record);
		}
		
		
		return _entity;
	}

	public void	Clear()
	{
		Clear_User();
		Clear_Monster();
	}

	/// <summary>
	/// Destroys the user parent object, then empties userList.
	/// </summary>
	public void	Clear_User()
	{
		if(null != parent_user)
		{
			GameObject.Destroy(parent_user);
			parent_user = null;
		}
		
		userList.Clear();
	}

	/// <summary>
	/// Calls Delete on each monster and logs null entries; monsterList itself is not emptied.
	/// </summary>
	public void	Clear_Monster()
	{
		for(int i=0; i<monsterList.Count; ++i)
		{
			Entity cur_entity = monsterList[i];
			if(null == cur_entity)
			{
				Debug.LogError("Clear_Monster");
				continue;
			}
			cur_entity.Delete();
		}
	}


	/// <summary>
	/// Users update before monsters each frame, and nothing updates while the game is paused.
	/// </summary>
	void Update()
	{
		if(GameBaseMgr.Instance.isPause)
			return;

		UpdateEntity(userList);
		UpdateEntity(monsterList);
	}

	/// <summary>
	/// Closed entities are skipped; an open entity that is dead is Deleted instead of updated.
	/// </summary>
	public void UpdateEntity(List<Entity> _list)
	{
		for(int i=0; i<_list.Count; ++i)
		{
			Entity cur_entity = _list[i];
			if(null == cur_entity)
				continue;

			if(false == cur_entity.isOpen)
				continue;

			if(cur_entity.isDeath)
			{
				cur_entity.Delete();
			}
			else
			{
				cur_entity.UpdateLogic();
			}
		}
	}


}
