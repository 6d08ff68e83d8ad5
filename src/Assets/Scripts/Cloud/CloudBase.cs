/*
 * Platform-neutral cloud interface with empty defaults: IsLogin returns false, GetAchievement
 * returns 0, and every other method does nothing. A platform that overrides nothing therefore acts
 * as signed out and all its calls have no effect. AndroidNative_Cloud overrides every method
 * except LoadScoreList.
 */
using UnityEngine;

public class CloudBase : MonoBehaviour {

    public virtual void Init()
    {
        
    }

    public virtual bool IsLogin()
    {
        return false;
    }

    public virtual void Login()
    {
    }

    public virtual void ShowRanking(string _id)
    {
    }

    public virtual void ShowAchievement()
    {
    }

    public virtual void SetScore(long _score)
    {
        
    }

    public virtual void SetAchievement(string _achievement, float _percent = 100.0f)
    {
    }

    public virtual void SetAchievement_step(string _achievement, int _step)
    {
    }

    public virtual float GetAchievement(string _achievement)
    {
        return 0;
    }

    public virtual void LoadAchievements()
    {
    }

    public virtual void LoadScore()
    {
    }

    public virtual void LoadScoreList()
    {
    }

    public virtual void WriteData()
    {

    }

    public virtual void ReadData()
    {

    }
}
