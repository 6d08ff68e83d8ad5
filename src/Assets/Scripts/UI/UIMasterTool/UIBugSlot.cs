using UnityEngine;
using UnityEngine.UI;

public class UIBugSlot : UIListItem 
{
	public InputField textDest;
    public InputField textDate;
	public InputField textType;
    public InputField textEmail;
	public InputField textUUID;

	public Button btnReward;
	public Button btnClick;

    public BugData postData;

    public void Open(BugData _saveData)
    {
        postData = _saveData;
        ResetData();
    }

	void OnClick_select()
	{
		MonoSingletonBase<UIMasterTool>.Instance.game_id.text = postData.UUID;
	}

	override public void ResetData()
	{
		base.ResetData();

        if (null == postData) return;
		
		textDest.text  		  = postData.dest;
		textDate.text         = postData.date;
        textType.text         = postData.BuyType.ToString();
        textEmail.text        = postData.email;
		textUUID.text 		  = postData.UUID;
	}

	void OnClick_Reward()
	{
        if (null == postData)
            return;

        if (null != MonoSingletonBase<UIMasterTool>.Instance)
        {
            if (MonoSingletonBase<UIMasterTool>.Instance.bugDelete.isConnecting) return;

            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();

            MonoSingletonBase<UIMasterTool>.Instance.bugDelete.id = MonoSingletonBase<UIMasterTool>.Instance.id.text;
            MonoSingletonBase<UIMasterTool>.Instance.bugDelete.pass = MonoSingletonBase<UIMasterTool>.Instance.pass.text;
            MonoSingletonBase<UIMasterTool>.Instance.bugDelete.BugID = postData.BugID;
            
            StartCoroutine(MonoSingletonBase<UIMasterTool>.Instance.bugDelete.Send());
        }
	}

	void Awake()
	{
		if (null != btnReward)
		{
			btnReward.onClick.AddListener(OnClick_Reward);
			btnReward.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
		}
		
        btnClick.onClick.AddListener(OnClick_select);
    }
}
