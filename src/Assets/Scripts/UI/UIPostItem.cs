/*
 * Shows one post entry and claims its reward when its button is pressed. Open stores the PostData
 * and redraws through ResetData, which fills the text, a formatted date and a reward icon chosen
 * by reward type. IsSame lets the owning list find the slot by post index. A claim goes through
 * the UIMasterTool singleton's postDelete request when that tool exists, and through HttpMgr's
 * postReceive request otherwise; both paths show the loading box first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPostItem : UIListItem
{
    public Text textDest;
    public Text textDate;

    public Button btnReward;

    public GameObject gold;
    public GameObject seed;
    public Text textRewardCount;
    public GameObject imgOnlyText;

    public PostData postData;

    public void Open(PostData _postData)
    {
        postData = _postData;
        ResetData();
    }

    /// <summary>
    /// Matches on postIdx; a slot with no data never matches, so UIPostList.DeleteItem passes over
    /// it.
    /// </summary>
    public override bool IsSame(int _index)
    {
        if (postData == null)
            return false;

        if (postData.postIdx == _index)
            return true;

        return false;
    }

    public override void ResetData()
    {
        base.ResetData();

        if (postData == null)
            return;

        if (null != textDest)
        {
            textDest.text = postData.textDest;
        }

        if (null != textDate)
        {
            // DateTime.Parse throws on a date string it cannot read; minutes are not zero-padded,
            // so 9:05 shows as 9:5.
            DateTime dt = DateTime.Parse(postData.textDate);
            textDate.text = string.Format("{0}.{1}.{2} {3}:{4}", dt.Year, dt.Month, dt.Day,dt.Hour, dt.Minute);
        }

        // rewardType 2 shows the gold object, 1 the seed object and 0 the text-only image; any
        // other value hides all three, and the count appears only for 1 or 2.
        if(gold != null)
            gold.SetActive(postData.rewardType == 2);

        if (seed != null)
            seed.SetActive(postData.rewardType == 1);

        if (imgOnlyText != null)
            imgOnlyText.SetActive(postData.rewardType == 0);

        if (textRewardCount != null)
        {
            if (postData.rewardType == 1 || postData.rewardType == 2)
            {
                textRewardCount.gameObject.SetActive(true);
                textRewardCount.text = MathUtil.GetGoldString(postData.rewardAmount);
            }
            else
            {
                textRewardCount.gameObject.SetActive(false);
            }
        }
    }

    void OnClick_Reward()
    {
        if (null == postData)
            return;

        if(MonoSingletonBase<UIMasterTool>.Instance != null)
        {
            // A request already in flight turns the click into a no-op, so repeated taps do not
            // send twice.
            if(MonoSingletonBase<UIMasterTool>.Instance.postDelete.isConnecting == true)
            {
                return;
            }

            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();

            MonoSingletonBase<UIMasterTool>.Instance.postDelete.id = MonoSingletonBase<UIMasterTool>.Instance.id.text;
            MonoSingletonBase<UIMasterTool>.Instance.postDelete.pass = MonoSingletonBase<UIMasterTool>.Instance.pass.text;
            MonoSingletonBase<UIMasterTool>.Instance.postDelete.PostID = postData.postIdx;

            StartCoroutine(MonoSingletonBase<UIMasterTool>.Instance.postDelete.Send());
        }
        else
        {
            if (HttpMgr.Instance.isConnecting == true)
            {
                return;
            }

            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();

            HttpMgr.Instance.postReceive.postId = postData.postIdx;

            HttpMgr.Instance.SendHttp(HttpMgr.Instance.postReceive);
        }

    }

    // Use this for initialization
    void Awake()
    {
        if (null != btnReward)
        {
            btnReward.onClick.AddListener(OnClick_Reward);
            btnReward.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
        }
    }

}
