/*
 * A floating panel that follows one entity, showing its level, health bar and pop-up texts.
 * SetEntity binds an entity, resets death state and open texts, and looks up a hud dummy on its
 * model to anchor to. UpdateLogic then tracks the anchor, refreshes level and health, updates open
 * text objects, and releases queued buff texts one at a time. When the entity stops being alive,
 * the panel drops it, sets the death flag and closes. ShowTextPanel holds one queued buff total
 * per text kind.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class ShowTextPanel {

	public int amount;
	public UIPanelMgr.eSHOW_TEXT_KIND kind;

	public ShowTextPanel(int _amount,UIPanelMgr.eSHOW_TEXT_KIND _kind)
	{
		amount = _amount;
		kind = _kind;
	}
}
public class UIPanelEntity : UIPanelObject {
	public Entity entity;

	public Transform m_hud;
	public UIPanelHpBar hpBar;

	public eENTITY_TYPE entityType;



	List<UIPanelTextGroup> m_damageTextList = new List<UIPanelTextGroup>();

	public Text textLevel;
	public Image imgLevel;

	int m_level;

	float m_deathTime;
	bool m_isDeath;

	float m_buffTime = float.MaxValue;
	List<ShowTextPanel>	m_showBuffTextList = new List<ShowTextPanel>();

	/// <summary>
	/// Buffs of a kind already queued are summed, so +5 then -2 of one kind later shows once as +3.
	/// </summary>
	public void AddBuff(UIPanelMgr.eSHOW_TEXT_KIND _kind,int _amount) {
		for(int i = 0; i < m_showBuffTextList.Count; i++) {
			if(m_showBuffTextList[i].kind == _kind) {
				m_showBuffTextList[i].amount += _amount;
				return;
			}
		}

		m_showBuffTextList.Add(new ShowTextPanel(_amount,_kind));
	}

	public GameObject damageText;

	public void ShowText(UIPanelMgr.eSHOW_TEXT_KIND _kind, string _text)
	{
		// Reuses any closed text object before instantiating a new one from damageText, so the
		// pool only grows.
		UIPanelTextGroup textObj = m_damageTextList.Find(_search => !_search.isOpen);

		if(null == textObj) {

			GameObject obj = Object.Instantiate(damageText);

			textObj = obj.GetComponent<UIPanelTextGroup>();

			ResUtil.SetAttach(obj.transform,attach.transform);

			m_damageTextList.Add(textObj);
		}

		// Entities of type USER pass true for isMyTeam, as does no other type or a null entity.
		bool isMyTeam = entity != null && entity.getEntityType == eENTITY_TYPE.USER;

		textObj.Open(isMyTeam,_kind,_text);
	
	}

	public virtual void SetEntity(Entity _entity) {
		entity = _entity;

		if(null != entity) {
			m_isDeath = false;
			m_deathTime = 0.0f;
			Open();


			// Without a hud dummy, UpdateLogic falls back to the mover position.
			m_hud = entity.getModel.GetDummy("hud");



			for(int i = 0; i < m_damageTextList.Count; i++) {
				m_damageTextList[i].Close();
			}
			
			// Runs one update right away so the position, level and health are set before the next
			// frame.
			UpdateLogic();
			
			entityType = _entity.getEntityType;
		}
		else {
			Close();
		}


	}

	public override void UpdateLogic() {

		if(m_isDeath) {
			// While flagged dead, time accumulates and Close is called again once more than 5
			// seconds have passed.
			m_deathTime += Time.deltaTime;

			if(m_deathTime > 5.0f) {
				Close();
			}
			return;
		}

		//오브젝트가 없거나 죽은 상태으면 자신을 닫는다.
		if(!Entity.IsLife(entity)) {
			m_isDeath = true;
			entity = null;
			Close();
			return;
		}
		
		base.UpdateLogic();

		Transform hud = m_hud;

		if(null != hud) {
			m_targetPos = hud.position;
		}
		else {
			m_targetPos = entity.getMover.GetPos();
		}





		if(null != textLevel) {
            // The label and color change only when the level changes; levels other than 1 to 3
            // keep whatever color was set before.
            if (entity.getData.getLevel != m_level)
            {
                m_level = entity.getData.getLevel;
                textLevel.text = m_level.ToString();

                if (null != imgLevel)
                {
                    switch (m_level)
                    {
                        case 1:
                            imgLevel.color = Color.white;
                            break;
                        case 2:
                            imgLevel.color = Color.green;
                            break;
                        case 3:
                            imgLevel.color = Color.red;
                            break;
                    }
                }
            }
		}


		for(int i = 0; i < m_damageTextList.Count; i++) {
			if(!m_damageTextList[i].isOpen) continue;

			m_damageTextList[i].UpdateLogic();
		}


		// FARM entities get their health bar closed instead of updated.
		if(entity.getRecord.entityKind == eENTITY_KIND.FARM) {
			if(hpBar.isOpen) {
				hpBar.Close();
			}
		}
		else {
			hpBar.SetFillRate(entity.getData.getHp,entity.getData.GetMaxHp());
		}


		// The timer stops growing past 10. It starts at float.MaxValue, which skips this step and
		// passes the 0.5 check, so the first queued buff shows at once.
		if(m_buffTime < 10.0f) {
			m_buffTime += Time.deltaTime;
		}

		// At most one buff text every 0.5 seconds, oldest first. Positive amounts get a plus sign,
		// so 3 becomes +3; zero and negatives print as is.
		if(m_showBuffTextList.Count > 0 && m_buffTime > 0.5f) {

			if(m_showBuffTextList[0].amount > 0) {
				ShowText(m_showBuffTextList[0].kind,
				         string.Format("+{0}",m_showBuffTextList[0].amount));
			}
			else {
				ShowText(m_showBuffTextList[0].kind,
				         m_showBuffTextList[0].amount.ToString());
			}

			m_showBuffTextList.RemoveAt(0);

			m_buffTime = 0.0f;
		}
	}

}
