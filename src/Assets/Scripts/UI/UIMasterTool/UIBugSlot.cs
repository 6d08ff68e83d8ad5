/*
 * Displays one bug report in input fields and offers two actions. Selecting copies its UUID into
 * the master tool's game id field. The reward button sends a delete request for the report's BugID
 * through the master tool's bugDelete sender.
 */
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

    public BugData bugData;

    public void Open(BugData _bugData)
    {
        bugData = _bugData;
        ResetData();
    }

	void OnClick_select()
	{
		MonoSingletonBase<UIMasterTool>.Instance.game_id.text = bugData.UUID;
	}

	override public void ResetData()
	{
		base.ResetData();

        // With no data, the fields keep their previous text.
        if (null == bugData) return;
		
		textDest.text  		  = bugData.dest;
		textDate.text         = bugData.date;
        textType.text         = bugData.BugType.ToString();
        textEmail.text        = bugData.email;
		textUUID.text 		  = bugData.UUID;
	}

	void OnClick_Reward()
	{
        if (null == bugData)
            return;

        if (null != MonoSingletonBase<UIMasterTool>.Instance)
        {
            // A click is ignored while a request is in flight. Otherwise the loading overlay opens
            // and the sender gets its id, pass and BugID before Send starts. The coroutine runs on
            // this slot, so destroying the slot stops it.
            if (MonoSingletonBase<UIMasterTool>.Instance.bugDelete.isConnecting) return;

            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();

            MonoSingletonBase<UIMasterTool>.Instance.bugDelete.id = MonoSingletonBase<UIMasterTool>.Instance.id.text;
            MonoSingletonBase<UIMasterTool>.Instance.bugDelete.pass = MonoSingletonBase<UIMasterTool>.Instance.pass.text;
            MonoSingletonBase<UIMasterTool>.Instance.bugDelete.BugID = bugData.BugID;
            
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
