/*
 * Shows the end-of-stage screen with play time, stars and gold reward, and puts each living
 * non-tower unit in the player and monster lists into a victory or death state. Open reads the
 * outcome from GameBaseMgr. On success it pays gold and saves the stage record. It then saves
 * missions if they are flagged, reports to analytics and may show an ad popup. The menu and
 * restart buttons stop the result sound that Open started.
 */
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class UIResultDlg : UIBaseDlg
{
    public Button btnMenu;
    public Button btnRestart;
	public UIStar star;

    public Text textTime;
    public Text textReward;

    public GameObject failed;

    /// <summary>
    /// Holds the success or failure sound that Open starts, so that either button can stop it.
    /// </summary>
    Sound    m_sound = null;

	void OnClick_Menu()
    {
        // Unlike restart, this requests the scene change before stopping the sound.
        GameBaseMgr.Instance.OpenMainScene();

        if (null != m_sound)
        {
            m_sound.Stop();
        }
    }

    void OnClick_Restart()
    {
        if (null != m_sound)
        {
            m_sound.Stop();
        }

        GameBaseMgr.Instance.OpenStage(GameBaseMgr.Instance.getMapRecord.index);
    }

    void Awake()
    {
        if (null != btnMenu)
        {
            btnMenu.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnMenu.onClick.AddListener(OnClick_Menu);
        }

        if (null != btnRestart)
        {
            btnRestart.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRestart.onClick.AddListener(OnClick_Restart);
        }
    }

    public override void Open()
    {
        base.Open();

        // Reset to 0 so that a failed run shows no reward.
        textReward.text = "0";

        // Stars come from whole seconds: up to 120 gives 3, up to 240 gives 2, and anything longer
        // gives 1; for example, 185 s earns 2.
        int star = 1;

        int time = (int)GameBaseMgr.Instance.playTime;
        int minute = MathUtil.GetMinute(time);
        textTime.text = string.Format("{0}:{1}", minute, MathUtil.GetSecond(time));

        if(time  <= 120)
        {
            star = 3;
        }
        else if(time <= 240)
        {
            star = 2;
        }

        if (GameBaseMgr.Instance.isSuccess)
        {
            m_sound = SoundMgr.Instance.PlayEffectSound("sound/success");
            failed.SetActive(false);
            StageData stageDataSave = GameInfoMgr.Instance.stageData.GetStage(GameBaseMgr.Instance.getMapRecord.index);
            // The full reward is paid only when the stage has no saved record or zero stars; a
            // replay earns 10 percent with integer division, so a reward of 155 becomes 15.
            if(null == stageDataSave || stageDataSave.star <= 0)
            {
                textReward.text = MathUtil.GetGoldString(GameBaseMgr.Instance.getMapRecord.reward);
                GameInfoMgr.Instance.gameData.AddGold(GameBaseMgr.Instance.getMapRecord.reward);
                GameInfoMgr.Instance.gameData.Save();
            }
            else
            {
                int reward = GameBaseMgr.Instance.getMapRecord.reward * 10 / 100;
                textReward.text = MathUtil.GetGoldString(reward);
                GameInfoMgr.Instance.gameData.AddGold(reward);
                GameInfoMgr.Instance.gameData.Save();
            }


            // AddStage runs after the reward check so that the check sees the record from before
            // this clear.
            GameInfoMgr.Instance.stageData.AddStage(GameBaseMgr.Instance.getMapRecord.index, (int)GameBaseMgr.Instance.playTime, star);
            GameInfoMgr.Instance.stageData.Save();
			this.star.SetStar (star);


            CloudMgr.Instance.GameResult();

            // On success, surviving player units celebrate and surviving monsters are set to 0 HP
            // and killed; the failure branch swaps the roles, and towers are skipped in both.
            for (int i = 0; i < EntityMgr.Instance.userList.Count; ++i)
            {
                Entity item = EntityMgr.Instance.userList[i];
                if (false == Entity.IsLife(item))
                {
                    continue;
                }

                if (item.getRecord.entityKind == eENTITY_KIND.TOWER)
                {
                    continue;
                }

                item.getLogic.SetState(eFSM_STATE.VICTORY);
            }

            for (int i = 0; i < EntityMgr.Instance.monsterList.Count; ++i)
            {
                Entity item = EntityMgr.Instance.monsterList[i];
                if (false == Entity.IsLife(item))
                {
                    continue;
                }

                if (item.getRecord.entityKind == eENTITY_KIND.TOWER)
                {
                    continue;
                }

                item.getData.SetHp(0);
                item.getLogic.SetState(eFSM_STATE.DEATH);
            }
        }
        else
        {
            m_sound = SoundMgr.Instance.PlayEffectSound("sound/failed");
            failed.SetActive(true);
			this.star.gameObject.SetActive (false);

            for (int i = 0; i < EntityMgr.Instance.monsterList.Count; ++i)
            {
                Entity item = EntityMgr.Instance.monsterList[i];
                if (false == Entity.IsLife(item))
                {
                    continue;
                }

                if (item.getRecord.entityKind == eENTITY_KIND.TOWER)
                {
                    continue;
                }

                item.getLogic.SetState(eFSM_STATE.VICTORY);
            }

            for (int i = 0; i < EntityMgr.Instance.userList.Count; ++i)
            {
                Entity item = EntityMgr.Instance.userList[i];
                if (false == Entity.IsLife(item))
                {
                    continue;
                }

                if (item.getRecord.entityKind == eENTITY_KIND.TOWER)
                {
                    continue;
                }

                item.getData.SetHp(0);
                item.getLogic.SetState(eFSM_STATE.DEATH);
            }
        }

        // Missions are written only when their data flags a pending change.
        if(GameInfoMgr.Instance.misstionData.isNeedSave)
        {
            GameInfoMgr.Instance.misstionData.Save();

        }

        AnalyticsMgr.Instance.GameResult(GameBaseMgr.Instance.getMapRecord.index, GameBaseMgr.Instance.isSuccess, time);


        //ad
        if(false == InappMgr.Instance.IsAdsHave() && UnityEngine.Random.Range(0, 100) < 25)
        {
             AdMgr.Instance.OpenPopup();
        }
    }
}
