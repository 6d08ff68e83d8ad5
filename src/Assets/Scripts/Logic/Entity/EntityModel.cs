using UnityEngine;

/// <summary>
/// 유닛 모델 : size, dummies, shadow, hit colour, equipment of an entity's model
/// </summary>
public abstract class EntityModel
{
	protected const float matColorTime = 0.2f;

	protected Entity m_entity;
	protected float m_size = 1.0f;
	protected Transform m_shadow;
	protected Renderer[] m_renderers;
	protected Color[] m_colors;
	protected float m_matTime;

	// 0 : weapon, 1 : shield
	protected string[] m_equipDummy = { "weapon", "shield" };
	protected GameObject[] m_equip = new GameObject[2];
	protected int[] m_equipIdx = new int[2];

	public EntityModel(Entity _entity)
	{
		m_entity = _entity;
		m_shadow = GetDummy("shadow");
		m_renderers = _entity.GetComponentsInChildren<Renderer>();
		m_colors = new Color[m_renderers.Length];
		for (int i = 0; i < m_renderers.Length; ++i)
		{
			m_colors[i] = m_renderers[i].material.color;
		}
	}

	public abstract float GetColliderWidth();
	public abstract float GetColliderHeight();

	public float GetSize()
	{
		return m_size;
	}

	public void SetSize(float _size)
	{
		m_size = _size;
		m_entity.transform.localScale = Vector3.one * _size;
	}

	/// <summary>
	/// the model's child of that name, null when it has none
	/// </summary>
	public Transform GetDummy(string _name)
	{
		return ResUtil.FindName(m_entity.transform, _name);
	}

	/// <summary>
	/// the dummy named as _dummy, the entity itself when the model has none
	/// </summary>
	public Transform GetDummy(eDUMMY _dummy)
	{
		Transform dummy = GetDummy(_dummy.ToString());
		return (null != dummy) ? dummy : m_entity.transform;
	}

	public Vector3 GetDummyPos(eDUMMY _dummy)
	{
		return GetDummy(_dummy).position;
	}

	public Quaternion GetDummyRot(eDUMMY _dummy)
	{
		return GetDummy(_dummy).rotation;
	}

	public void SetShowShadow(bool _isShow)
	{
		if (null != m_shadow)
			m_shadow.gameObject.SetActive(_isShow);
	}

	/// <summary>
	/// tints the model (hit) for a moment
	/// </summary>
	public void SetMatColor(Color _color)
	{
		for (int i = 0; i < m_renderers.Length; ++i)
		{
			m_renderers[i].material.color = _color;
		}
		m_matTime = matColorTime;
	}

	public void ResetMaterial()
	{
		m_matTime = 0.0f;
		for (int i = 0; i < m_renderers.Length; ++i)
		{
			m_renderers[i].material.color = m_colors[i];
		}
	}

	/// <summary>
	/// puts the item's model (its path) on the weapon (index 0) or shield (index 1) dummy
	/// </summary>
	public virtual void SetEquip(InvenData _inven)
	{
		int slot = _inven.index;
		if (slot < 0 || slot >= m_equip.Length)
			return;

		if (null != m_equip[slot] && m_equipIdx[slot] == _inven.tableIdx)
			return;

		if (null != m_equip[slot])
			Object.Destroy(m_equip[slot]);
		m_equip[slot] = null;
		m_equipIdx[slot] = _inven.tableIdx;

		ItemRecord record = _inven.getItemRecord;
		Transform dummy = GetDummy(m_equipDummy[slot]);
		if (null == record || null == dummy || string.IsNullOrEmpty(record.path))
			return;

		m_equip[slot] = ResUtil.CreateGameObject(record.path, dummy);
	}

	public virtual void UpdateLogic()
	{
		if (m_matTime <= 0.0f)
			return;

		m_matTime -= Time.deltaTime;
		if (m_matTime <= 0.0f)
			ResetMaterial();
	}
}


/// <summary>
/// 3D 유닛 모델 : collider size from its CharacterController
/// </summary>
public class EntityModel_3D : EntityModel
{
	private CharacterController m_cc;

	public EntityModel_3D(Entity _entity, CharacterController _cc) : base(_entity)
	{
		m_cc = _cc;
	}

	public override float GetColliderWidth()
	{
		return (null != m_cc) ? m_cc.radius * m_size : 0.0f;
	}

	public override float GetColliderHeight()
	{
		return (null != m_cc) ? m_cc.height * m_size : 0.0f;
	}
}


/// <summary>
/// 타워 모델 : collider size from the tower's sphere collider
/// </summary>
public class EntityModel_3DTower : EntityModel
{
	private SphereCollider m_collider;

	public EntityModel_3DTower(Entity _entity, CharacterController _cc) : base(_entity)
	{
		m_collider = _entity.GetComponentInChildren<SphereCollider>();
	}

	public override float GetColliderWidth()
	{
		return (null != m_collider) ? m_collider.radius * m_size : 0.0f;
	}

	public override float GetColliderHeight()
	{
		return (null != m_collider) ? m_collider.radius * 2.0f * m_size : 0.0f;
	}
}
