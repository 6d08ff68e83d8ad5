using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide numbers and rules. Statics for the rules; XcSingleton<Define> for the ad settings.
/// </summary>
public class Define
{
	// store and page links of the game
	public const string review_url = "market://details?id=com.garderio.towerdefence";
	public const string facebook_url = "https://www.facebook.com/garderio.towerdefence";

	// cash per level to raise a unit's stat level cap (UIShopCharUpDlg)
	public const int needUpCost = 20;

	// max attack grows 5% of the attack per upgrade level (UIShopCharUpDlg shows "lv*5 %")
	private const int maxAttackRatePerLevel = 5;

	// each battle level above 1 adds 10% of the base stat
	private const int levelUpAddRate = 10;

	// cash of the cash shop's three packs (InappMgr getGold_1..3); its files call the cash "gold"
	private static readonly long[] ms_rewardGold = { 100L, 550L, 1200L };

	#region ads
	// AdMob units: Google's published sample ids until the game's own are set
	public string banner_id = "ca-app-pub-3940256099942544/6300978111";
	public string interstitial_id = "ca-app-pub-3940256099942544/1033173712";
	public string rewarded_video_id = "ca-app-pub-3940256099942544/5224354917";

	private string unityAds_android_id = "1000000";

	public long showAds_reward_gold = 100L;
	public long showAds_reward_cash = 10L;

	public string getUnityAdsId
	{
		get { return unityAds_android_id; }
	}
	#endregion

	/// <summary>
	/// The extra attack above the attack value a hit may add at this upgrade level.
	/// </summary>
	public static int GetMaxAttack(int _attack, int _level)
	{
		return _attack * _level * maxAttackRatePerLevel / 100;
	}

	/// <summary>
	/// What the battle level adds to a base stat (level 1 adds nothing).
	/// </summary>
	public static int GetLevelUpAdd(int _value, int _level)
	{
		if (_level <= 1)
			return 0;

		return _value * (_level - 1) * levelUpAddRate / 100;
	}

	/// <summary>
	/// Cash of the cash shop's pack at this slot.
	/// </summary>
	public static long GetRewardGold(int _slot)
	{
		return ms_rewardGold[_slot];
	}

	/// <summary>
	/// The nearest living entity of the other side, or null.
	/// </summary>
	public static Entity Find_enemy_near(Entity _entity)
	{
		if (null == _entity)
			return null;

		List<Entity> list = (_entity.getEntityType == eENTITY_TYPE.USER) ? EntityMgr.Instance.monsterList : EntityMgr.Instance.userList;

		Entity near = null;
		float nearDistance = float.MaxValue;
		Vector3 pos = _entity.getMover.GetPos();
		for (int i = 0; i < list.Count; ++i)
		{
			Entity target = list[i];
			if (target == _entity || false == Entity.IsLife(target))
				continue;

			if (target.getTeam == _entity.getTeam)
				continue;

			float distance = Vector3.Distance(pos, target.getMover.GetPos());
			if (distance < nearDistance)
			{
				near = target;
				nearDistance = distance;
			}
		}
		return near;
	}

	/// <summary>
	/// A rewarded ad was watched to the end: grant the reward AdMgr holds and count the ad mission.
	/// </summary>
	public static void RewardAdShow()
	{
		switch (AdMgr.Instance.getRewardType)
		{
			case eREWARD_TYPE.gold: GameInfoMgr.Instance.gameData.AddGold(AdMgr.Instance.getRewardAmount); break;
			case eREWARD_TYPE.cash: GameInfoMgr.Instance.gameData.AddCash(AdMgr.Instance.getRewardAmount); break;
		}
		GameInfoMgr.Instance.gameData.Save();

		GameInfoMgr.Instance.misstionData.ShowAds();
		GameInfoMgr.Instance.misstionData.Save();
	}
}
