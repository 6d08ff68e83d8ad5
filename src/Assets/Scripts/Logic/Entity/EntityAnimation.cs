using UnityEngine;

/// <summary>
/// 유닛 애니메이션
/// </summary>
public abstract class EntityAnimation
{
	public abstract void Play(string _name, float _speed = 1.0f, bool _isLoop = true, float _fadeTime = 0.3f);

	/// <summary>
	/// the last played (non-looping) clip has ended
	/// </summary>
	public abstract bool IsStop();
}


/// <summary>
/// the model's legacy Animation component
/// </summary>
public class EntityAni_animation : EntityAnimation
{
	private Animation m_ani;
	private string m_name = string.Empty;

	public EntityAni_animation(Animation _ani)
	{
		m_ani = _ani;
	}

	public override void Play(string _name, float _speed = 1.0f, bool _isLoop = true, float _fadeTime = 0.3f)
	{
		m_name = _name;
		if (null == m_ani)
			return;

		AnimationState state = m_ani[_name];
		if (null == state)
		{
			Debug.LogError("EntityAni_animation::Play()[ no clip : " + _name);
			return;
		}

		state.speed = _speed;
		state.wrapMode = _isLoop ? WrapMode.Loop : WrapMode.Once;
		m_ani.CrossFade(_name, _fadeTime);
	}

	public override bool IsStop()
	{
		if (null == m_ani)
			return true;

		return false == m_ani.IsPlaying(m_name);
	}
}


/// <summary>
/// a model without animation (tower): nothing plays, so every action ends at once
/// </summary>
public class EntityAni_NoAni : EntityAnimation
{
	public override void Play(string _name, float _speed = 1.0f, bool _isLoop = true, float _fadeTime = 0.3f)
	{
		// no clips to play
	}

	public override bool IsStop()
	{
		return true;
	}
}
