/*
 * Loads, stores and writes back action records, each holding an animation name, attack times, a
 * weapon attachment and a list of effect or sound cues. ActionTable passes its ReadDataDelegate
 * and WriteDataDelegate to GarderioUtil, and each record then reads or writes its own fields,
 * nesting ActionEffectData entries inside. Read and write code must keep the same field order,
 * because the binary stream carries no field names. At run time a caller fetches a record by index
 * and calls PlayAction on its effect entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class ActionEffectData
{
	[SerializeField] public eACTION_EFFECT_TYPE effectType;
	[SerializeField] public string path = string.Empty;
	[SerializeField] public bool isCheckHitState;
	[SerializeField] public float time;
	[SerializeField] public bool isSelf;
	[SerializeField] public bool isAttach;
	[SerializeField]	public eDUMMY dummy;

	public ActionEffectData(){}
	public ActionEffectData(eACTION_EFFECT_TYPE _type)
	{
		effectType = _type;
	}
	/// <summary>
	/// Reads the exact order Write emits: type, hit-state flag, path, time, self flag, attach flag,
	/// dummy.
	/// </summary>
	public ActionEffectData(BinaryReader br)
	{
		effectType = (eACTION_EFFECT_TYPE)br.ReadInt32();
		isCheckHitState = br.ReadBoolean();
		path = br.ReadString();
		time  = br.ReadSingle();
		isSelf = br.ReadBoolean();
		isAttach = br.ReadBoolean();
		dummy = (eDUMMY)br.ReadInt32();
	}
	public void Write(BinaryWriter bw)
	{
		bw.Write((int)effectType);
		bw.Write(isCheckHitState);
		bw.Write(path);
		bw.Write(time);
		bw.Write(isSelf);
		bw.Write(isAttach);
		bw.Write((int)dummy);
	}

	/// <summary>
	/// Effects go on the owner when isSelf is set and on the target otherwise, and the call returns
	/// quietly when that entity is null. Sounds ignore both entities and only play the path.
	/// </summary>
	public void PlayAction(Entity _owner, Entity _target, bool _checkAction = false)
	{
		if(effectType == eACTION_EFFECT_TYPE.effect)
		{
			Entity								target_en = _owner;
			if(isSelf == false)		target_en = _target;
			if(null == target_en)		return;
			
			// An attached effect is bound to the entity and its dummy, while the other two
			// branches spawn at a computed world position.
			if(isAttach)
			{
				EffectMgr.Instance.Play(target_en, path, dummy, target_en.getModel.GetSize());
			}
			else if(dummy == eDUMMY.middle_arround)
			{
				// This placement needs both entities even when isSelf chose the owner, so nothing
				// plays if either is missing.
				if(null != _owner && null != _target)
				{
					Vector3							v_dir = MathUtil.GetDirection(_owner.getMover.GetPos(), _target.getMover.GetPos()).normalized;
					// Moves out from the target's position along the normalized direction by the
					// target's collider width, then raises the point by the owner's collider
					// height.
					v_dir								= _target.getMover.GetPos() + v_dir * _target.getModel.GetColliderWidth();
					v_dir.y							+= _owner.getModel.GetColliderHeight();
					EffectMgr.Instance.Play(path, v_dir, Quaternion.identity, _owner.getModel.GetSize());
				}
			}
			else
			{
				EffectMgr.Instance.Play(path, target_en.getModel.GetDummyPos(dummy), target_en.getModel.GetDummyRot(dummy), target_en.getModel.GetSize());
			}
		}
		else if(effectType == eACTION_EFFECT_TYPE.sound)
		{
			SoundMgr.Instance.PlayEffectSound(path);
		}
	}
	public void PlayAction(Vector3 _pos, float _size)
	{
		if(effectType == eACTION_EFFECT_TYPE.effect)
		{
			EffectMgr.Instance.Play(path, _pos, Quaternion.identity, _size);
		}
		else if(effectType == eACTION_EFFECT_TYPE.sound)
		{
			SoundMgr.Instance.PlayEffectSound(path);
		}
	}
}


public class ActionRecord
{
	public int index;
	public string aniName = string.Empty;
	public List<float> attackTime = new List<float>();
	public string weaponPath = string.Empty;
	public eDUMMY weaponDummy;
	public List<ActionEffectData> actionEffectList = new List<ActionEffectData>();

	public ActionRecord(int _index)
	{
		index = _index;
	}
	/// <summary>
	/// Reads the layout Write produces: index, animation name, a count-prefixed list of attack
	/// times, weapon path and dummy, then a count-prefixed list of effects.
	/// </summary>
	public ActionRecord(BinaryReader br)
	{
		index = br.ReadInt32();
		aniName = br.ReadString();
		// attack time
		int	count = br.ReadInt32();
		attackTime.Clear();
		for(int i=0; i<count; ++i) {
			attackTime.Add(br.ReadSingle());
		}
		// weapon
		weaponPath = br.ReadString();
		weaponDummy = (eDUMMY)br.ReadInt32();
		// action effect
		count = br.ReadInt32();
		actionEffectList.Clear();
		for(int i=0; i<count; ++i) {
			ActionEffectData						data = new ActionEffectData(br);
			actionEffectList.Add(data);
		}
	}
	public void Write(BinaryWriter bw)
	{
		bw.Write(index);
		bw.Write(aniName);
		bw.Write(attackTime.Count);
		for(int i=0; i<attackTime.Count; ++i) {
			bw.Write(attackTime[i]);
		}
		bw.Write(weaponPath);
		bw.Write((int)weaponDummy);
		bw.Write(actionEffectList.Count);
		foreach(var effectData in actionEffectList) {
			effectData.Write(bw);
		}
	}
}

public class ActionTable
{
	/// <summary>
	/// The map is sorted by index, so WriteDataDelegate emits records in ascending index order
	/// whatever order they were added in.
	/// </summary>
	private SortedDictionary<int, ActionRecord> m_recordList = new SortedDictionary<int, ActionRecord>();

	public ActionTable(string _filename)
	{
		GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
	}
	public void WriteTable(string _filename)
	{
		GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
	}

	public void ReadDataDelegate(BinaryReader br)
	{
		int		count = br.ReadInt32();
		for(int i=0 ; i<count ; i++)
		{
			ActionRecord						record = new ActionRecord(br);
			// On a duplicate index the first record wins and the later one is logged and dropped,
			// but its bytes were already read, so the stream stays aligned.
			if(m_recordList.ContainsKey(record.index))
			{
				Debug.LogError("ActionTable::ReadDataDelegate()[ exist key : " + record.index);
				continue;
			}
			m_recordList.Add(record.index, record);
		}
	}
	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write(m_recordList.Count);

		foreach(var item in m_recordList)
		{
			item.Value.Write(bw);
		}		
	}

	public ActionRecord GetRecord(int _index)
	{
		if(m_recordList.ContainsKey(_index) == false )
		{
			Debug.LogError("ActionTable::GetRecord()[ActionTable::GetRecord()[not find : " + _index);
			return null;
		}
		return m_recordList[_index];
	}
	/// <summary>
	/// Returns the existing record when the index is taken, and otherwise creates and stores an
	/// empty one, so callers can fill in the result in place.
	/// </summary>
	public ActionRecord AddRecord(int _index)
	{
		if(false ==  m_recordList.ContainsKey(_index))
		{
			m_recordList.Add(_index, new ActionRecord(_index));
		}
		return m_recordList[_index];
	}
	/// <summary>
	/// Unlike the index overload, this replaces any record already stored under the same index;
	/// null is ignored.
	/// </summary>
	public void AddRecord(ActionRecord _record)
	{
		if(_record == null)	return;
		if(m_recordList.ContainsKey(_record.index))
		{
			m_recordList[_record.index] = _record;
		}
		else
		{
			m_recordList.Add(_record.index, _record);
		}
	}
}
