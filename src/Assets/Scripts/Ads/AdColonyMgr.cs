/*
 * Video-ad hook: ShowVideo reports that no video was shown, and OnVideoFinished grants the reward
 * only when an ad was shown.
 */
using UnityEngine;

public class AdColonyMgr : MonoBehaviour {

    public void Init()
    {
    }

    void OnVideoFinished(bool ad_shown){
        if(ad_shown == false)
            return;

        Define.RewardAdShow();
    }

    public bool ShowVideo(){
        return false;
    }
}
