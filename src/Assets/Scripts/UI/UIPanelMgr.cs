/*
 * Keeps the world-anchored entity status panels: two fixed tower panels and a growing pool of
 * per-entity panels cloned from a player or an enemy prefab. A pooled panel is reused when it
 * holds no entity and its entity type matches the new entity. Otherwise a new clone is attached
 * under this manager and stays in the list for good. The owner must call UpdateLogic each frame,
 * and it only ticks panels that are open.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelMgr : MonoSingletonBase<UIPanelMgr>
{
    /// <summary>
    /// Kinds of floating text. UIPanelText colors damage, heal and gold, while cri and point keep
    /// whatever color the text already has.
    /// </summary>
    public enum eSHOW_TEXT_KIND
    {
        damage,
        heal,
        cri,
        point,
        gold,
    }

    public Camera uiCamera;

    public GameObject panel_player;             // player damaged
    public GameObject panel_enemy;              // enemy damaged

    public UIPanelEntity userTower;             // tower status
    public UIPanelEntity monsterTower;

    public UIPanelEntity CreateEntityPanel_tower(Entity _entity)
    {
        userTower.SetEntity(_entity);
        userTower.Open();
        return userTower;
    }
    public UIPanelEntity CreateEntityPanel_MonsterTower(Entity _entity)
    {
        monsterTower.SetEntity(_entity);
        monsterTower.Open();
        return monsterTower;
    }

    /// <summary>
    /// Both tower panels start hidden and appear only when the matching CreateEntityPanel_ call
    /// opens them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        userTower.Close();
        monsterTower.Close();
    }
	
    private List<UIPanelEntity> m_entityPanelList = new List<UIPanelEntity>();
    public UIPanelEntity CreateEntityPanel(Entity _entity)
    {
        // A free panel is one whose entity is null. The type must also match, so a panel built
        // from the other prefab is not recycled for this entity.
        UIPanelEntity ret = m_entityPanelList.Find((_search) =>
        {
            return (null == _search.entity && _entity.getEntityType == _search.entityType);
        });

        if (null == ret)
        {
            GameObject obj = panel_player;
            // Only monster-team entities get the enemy prefab; every other team uses the player
            // one.
            if (eTEAM.MONSTER == _entity.getTeam)
            {
                obj = panel_enemy;
            }
            GameObject inst = GameObject.Instantiate(obj);
            ret = inst.GetComponent<UIPanelEntity>();
            ResUtil.SetAttach(inst.transform, MonoSingletonBase<UIPanelMgr>.Instance.transform);
            m_entityPanelList.Add(ret);
        }
        
        // The entity is bound here without calling Open, unlike the two tower methods.
        ret.SetEntity(_entity);
        return ret;
    }


    // update ~
    public void UpdateLogic()
    {
        // Null entries and closed panels are skipped, so a pooled panel costs nothing while it is
        // hidden.
        for (int i = 0; i < m_entityPanelList.Count; ++i)
        {
            UIPanelEntity obj = m_entityPanelList[i];
            if (null == obj)
            {
                continue;
            }
            if (false == obj.isOpen)
            {
                continue;
            }
            obj.UpdateLogic();
        }

        if ( null != userTower && userTower.isOpen )
        {
            userTower.UpdateLogic();
        }

        if ( null != monsterTower && monsterTower.isOpen )
        {
            monsterTower.UpdateLogic();
        }
    }
}
