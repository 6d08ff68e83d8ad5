/*
 * Return-home state for a worker. It plays the bag-run animation if carrying points and a plain
 * run otherwise, drops any follow target, heads to its side's tower and releases its farm slot.
 * Each Update, once within 2.5 units of the tower, it deposits any points as gold, deletes the
 * entity and adds one to that side's workerCount. Until then it keeps reissuing the move. Unlike
 * the farm state, the entity is removed instead of going back to IDLE.
 */
using UnityEngine;

public class EntityFsm_Home : EntityFsm
{
	private Transform m_bag;
	
	public EntityFsm_Home( Entity _entity)	:
		base( _entity, eFSM_STATE.HOME)
	{

	}

	public override void Enter()
	{
		// m_bag stays null when there are no points, so the bag bone is adjusted only while
		// carrying.
		if( getEntity.getData.getPoint > 0 )
		{
			getEntity.getAnimation.Play( "bag_run",1 , true );	
			m_bag = getEntity.getModel.GetDummy ( "Bone_bag" );
		}
		else
		{
			getEntity.getAnimation.Play( "run",1 , true );	
			m_bag = null;		
		}

		getEntity.getAttack.SetFollowEntity( null );

		if( getEntity.getEntityType == eENTITY_TYPE.USER )
		{
			getEntity.getMover.SetMove( StageMgr.Instance.towerPos.position );

			for ( int i=0 ; i<StageMgr.Instance.farmList.Count ; ++i)
			{
				if( StageMgr.Instance.farmList[i].worker == getEntity )
				{
					StageMgr.Instance.farmList[i].worker = null;
					break;
				}
			}			
		}
		else
		{
			getEntity.getMover.SetMove( MonsterStageMgr.Instance.towerPos.position );

			for ( int i=0 ; i<MonsterStageMgr.Instance.farmList.Count ; ++i)
			{
				if( MonsterStageMgr.Instance.farmList[i].worker == getEntity )
				{
					MonsterStageMgr.Instance.farmList[i].worker = null;
					break;
				}			
			}
		}

	}

	public override void Update()
	{
		if( getEntity.getEntityType == eENTITY_TYPE.USER )
		{
			if( Vector3.Distance( getEntity.getMover.GetPos() , StageMgr.Instance.towerPos.position) < 2.5f ) 
			{
				// A worker with zero points is still deleted and counted; only the gold step is
				// skipped.
				if( getEntity.getData.getPoint > 0 )
				{
					StageMgr.Instance.SetGold( StageMgr.Instance.getGold + getEntity.getData.getPoint );
					if( StageMgr.Instance.tower.GetPanel() != null ) 
					{
						StageMgr.Instance.tower.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.gold , getEntity.getData.getPoint);
					}
					getEntity.getData.SetPoint(0);		
				}
				
				// The entity is deleted and that side's workerCount rises by one, e.g. 3 becomes
				// 4.
				getEntity.Delete();
				StageMgr.Instance.workerCount++;				
			}
			else
			{
				getEntity.getMover.SetMove( StageMgr.Instance.towerPos.position );
			}
		}
		else
		{
			// Resets the bag bone each frame to unit scale and a fixed local offset, only for
			// non-user workers.
			if ( null != m_bag ) {
				m_bag.localScale = Vector3.one;
				m_bag.localPosition = new Vector3( -0.4f , 0 , 0.1f);
			}
			
			if( Vector3.Distance( getEntity.getMover.GetPos() , MonsterStageMgr.Instance.towerPos.position) < 2.5f ) 
			{
				if( getEntity.getData.getPoint > 0 )
				{
					MonsterStageMgr.Instance.SetGold( MonsterStageMgr.Instance.getGold + getEntity.getData.getPoint );
					if( MonsterStageMgr.Instance.tower.GetPanel() != null ) 
					{
						MonsterStageMgr.Instance.tower.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.gold , getEntity.getData.getPoint);
					}
					getEntity.getData.SetPoint(0);
				}
				
				getEntity.Delete();
				MonsterStageMgr.Instance.workerCount++;				
			}
			else
			{
				getEntity.getMover.SetMove( MonsterStageMgr.Instance.towerPos.position );
			}			
		}
	}

	public override void End()
	{
	}
}
