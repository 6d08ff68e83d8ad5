/*
 * One achievement record: an id, an index, and an on/off state that the Google Play handlers set
 * when the achievement is unlocked. IsSuccess always returns false.
 */
using UnityEngine;

public class AchievementCloud {
    public enum eSTATE
    {
        on = 0,
        off,
    }

    public string id;
    public int index;
    public eSTATE state = eSTATE.off;

    public AchievementCloud(string _id, int _index, eSTATE _state = eSTATE.off)
    {
        id = _id;
        index = _index;
        state = _state;
    }

    public bool IsSuccess()
    {
        return false;
    }
}
