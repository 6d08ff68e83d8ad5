using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One state of a state machine, known by its type value.
/// </summary>
public abstract class FsmState<T>
{
	private T m_stateType;

	public FsmState(T _stateType)
	{
		m_stateType = _stateType;
	}

	public T getStateType
	{
		get { return m_stateType; }
	}

	public abstract void Enter();
	public abstract void Update();
	public abstract void End();
}

/// <summary>
/// A state machine. SetState only books the next state; Update ends the current one, enters the booked one
/// and then updates the current state. With no state yet the types read default(T).
/// </summary>
[System.Serializable]
public class FsmClass<T>
{
	private Dictionary<T, FsmState<T>> m_stateList = new Dictionary<T, FsmState<T>>();
	private FsmState<T> m_curState = null;
	private FsmState<T> m_nextState = null;

	public T getCurStateType
	{
		get { return null == m_curState ? default(T) : m_curState.getStateType; }
	}

	/// <summary>
	/// The state taken on the next Update: the booked one, else the current one.
	/// </summary>
	public T getNextStateType
	{
		get { return null == m_nextState ? getCurStateType : m_nextState.getStateType; }
	}

	public void AddFsm(FsmState<T> _state)
	{
		// Adding a state whose type is already present replaces the earlier one.
		m_stateList[_state.getStateType] = _state;
	}

	public void SetState(T _type)
	{
		FsmState<T> state;
		if (false == m_stateList.TryGetValue(_type, out state))
		{
			// An unknown type leaves any earlier booking in place.
			Debug.LogError("FsmClass::SetState()[ no state : " + _type);
			return;
		}
		// Booking twice before Update keeps only the last booking. Booking the current type again
		// makes Update end it and enter it anew.
		m_nextState = state;
	}

	public void Update()
	{
		if (null != m_nextState)
		{
			FsmState<T> next = m_nextState;
			// Cleared before End and Enter run, so a SetState made inside them is kept and taken
			// on the following Update.
			m_nextState = null;

			if (null != m_curState)
				m_curState.End();

			m_curState = next;
			m_curState.Enter();
		}

		// The state that has just been entered is also updated in the same call.
		if (null != m_curState)
			m_curState.Update();
	}

	/// <summary>
	/// Drops the current and booked states, keeping the states added.
	/// </summary>
	public void Init()
	{
		m_curState = null;
		m_nextState = null;
	}

	/// <summary>
	/// Drops every state.
	/// </summary>
	public void Clear()
	{
		m_stateList.Clear();
		Init();
	}
}
