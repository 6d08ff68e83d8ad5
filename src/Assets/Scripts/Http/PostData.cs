/*
 * Copies one mail entry out of a deserialized JSON object, with missing numbers defaulting to -1
 * and missing or null text to an empty string; the date is read from the createData key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PostData
{
    public int postIdx;
    public string textDest;
    public string textDate;
    public int rewardType;
    public int rewardAmount;

    public PostData(Dictionary<string, object> _data)
    {
        postIdx = (int)HttpBase.GetData(_data, "PostID", -1);

        rewardType = (int)HttpBase.GetData(_data, "postType", -1);
        rewardAmount = (int)HttpBase.GetData(_data, "postValue", -1);

        textDest = HttpBase.GetData(_data, "postText");

        textDate = HttpBase.GetData(_data, "createData");

    }

}
