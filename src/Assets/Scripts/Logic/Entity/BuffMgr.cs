/*
 * Buff holds a pontency record and counts its time each Update until it reaches the duration.
 * BuffMgr owns the active buffs: it starts each one as it is added, ends and drops it once
 * finished, and sums matching record values for stat queries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 버프 : a pontency applied to an entity for a time
/// </summary>
public abstract class Buff
{
	protected Entity m_entity;
	protected PontencyRecord m_record;
	protected float m_duration;
	protected float m_time;

	public Buff(Entity _entity, PontencyRecord _record, float _duration, int _skillIdx)
	{
		m_entity = _entity;
		m_record = _record;
		m_duration = _duration;
	}

	public ePONTENCY_TYPE getType { get { return m_record.type; } }
	public bool isEnd { get { return m_time >= m_duration; } }

	/// <summary>
	/// what the buff adds to a stat of that type and calc
	/// </summary>
	public int GetStatValue(ePONTENCY_TYPE _type, eCALC_TYPE _calc)
	{
		// Only a record with the same type and calc counts; for example, an ATK PLUS record with
		// factor 15 adds 15 to an ATK PLUS query and 0 to an ATK MULTIPLY query.
		if (m_record.type != _type || m_record.Calc_Fluc != _calc)
			return 0;

		return m_record.Calc_Factor1;
	}

	public virtual void Start()
	{
		m_time = 0.0f;
	}

	public virtual void Update()
	{
		m_time += Time.deltaTime;
	}

	public virtual void End()
	{
		// Setting the time to the duration makes isEnd true, so an ended buff reads as finished.
		m_time = m_duration;
	}
}


/// <summary>
/// 버프 관리
/// </summary>
[System.Serializable]
public class BuffMgr
{
	private List<Buff> m_buffList = new List<Buff>();

	public BuffMgr(Entity _entity)
	{
	}

	public void AddBuff(Buff _buff)
	{
		m_buffList.Add(_buff);
		_buff.Start();
	}

	public bool IsExistType(ePONTENCY_TYPE _type)
	{
		return m_buffList.Exists(_search => _search.getType == _type);
	}

	public int GetStatValue(ePONTENCY_TYPE _type, eCALC_TYPE _calc)
	{
		int value = 0;
		for (int i = 0; i < m_buffList.Count; ++i)
		{
			value += m_buffList[i].GetStatValue(_type, _calc);
		}
		return value;
	}

	public void ClearBuffList()
	{
		// The list is copied and cleared before each buff is ended, so no buff still counts in
		// GetStatValue while the others end.
		List<Buff> list = new List<Buff>(m_buffList);
		m_buffList.Clear();
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].End();
		}
	}

	public void Update()
	{
		for (int i = 0; i < m_buffList.Count;)
		{
			Buff buff = m_buffList[i];
			buff.Update();
			if (buff.isEnd)
			{
				// The buff is removed before End is called, and the index is not advanced because
				// the next buff has moved into slot i.
				m_buffList.RemoveAt(i);
				buff.End();
				continue;
			}
			++i;
		}
	}
}
