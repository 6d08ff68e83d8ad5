// The battle in the Player's Play scene, as a user drives it, and the rules it rests on.
public class BattleTests : TestGame
{
	/// <summary>
	/// User is the player's side and Enemy the monster side; each of these is read anew on every
	/// use, so after a reload they give whichever instance is current then.
	/// </summary>
	static StageMgr User => StageMgr.Instance;
	static MonsterStageMgr Enemy => MonsterStageMgr.Instance;
	static UIPlayBattleDlg Dlg => MonoSingletonBase<UIPlayBattleDlg>.Instance;
	static eGAME_FSM State => GameBaseMgr.Instance.getLogic.getCurStateType;
	static StatDataManagement Stats => GameInfoMgr.Instance.statData;

	/// <summary>
	/// Alive returns a new list of the living entities of one kind, so a later death or spawn does
	/// not change a list a test already holds.
	/// </summary>
	static List<Entity> Alive(List<Entity> _list, eENTITY_KIND _kind) => _list.Where(e => Entity.IsLife(e) && e.getRecord.entityKind == _kind).ToList();
	static List<Entity> Users(eENTITY_KIND _kind) => Alive(EntityMgr.Instance.userList, _kind);
	static List<Entity> Monsters(eENTITY_KIND _kind) => Alive(EntityMgr.Instance.monsterList, _kind);

	// the stage's Play scene as the menu's start button opens it (the saved game's upgrades set first), run to the battle
	static void Battle(int _stage = 1, Action _upgrade = null)
	{
		// Scenes are registered first so that OpenStage can load the Play scene by name.
		Scenes.RegisterAll();
		// Seeding Random with the stage number makes each stage's run go the same way from test to
		// test.
		UnityEngine.Random.InitState(_stage);
		GameBaseMgr.Instance.CheckLoad();
		CloudMgr.Instance.Login();
		// The Play tutorial pref is set before the stage opens; the menu-driven test, which does
		// not set it, closes that popup by hand.
		PlayerPrefs.SetInt("tutorial_popup_PLAY", 1);
		// Upgrades run after the game data is loaded and before the stage opens, so the Play scene
		// is built with them.
		_upgrade?.Invoke();
		GameBaseMgr.Instance.OpenStage(_stage);
		// The ready countdown runs first; if PLAY is not reached within ten seconds, the test
		// fails.
		Assert.True(Engine.RunUntil(() => State == eGAME_FSM.PLAY, 10f));
		// One more frame runs in the PLAY state before the test goes on.
		Engine.Step();
	}

	static List<Entity> Spawn(eENTITY_TYPE _type, eENTITY_KIND _kind, int _count, float _z)
	{
		// The new entities are taken as those past the list's old length, so CreateEntity is
		// expected to append them to the end of that side's list.
		var list = _type == eENTITY_TYPE.USER ? EntityMgr.Instance.userList : EntityMgr.Instance.monsterList;
		int before = list.Count;
		for (int i = 0; i < _count; ++i)
		{
			// Units stand 1.5 apart along x starting at 0: a count of 3 gives x 0, 1.5 and 3 at
			// the given z.
			GameBaseMgr.Instance.CreateEntity(_type, _kind, new Vector3(i * 1.5f, 0f, _z), Quaternion.identity);
		}
		// One frame lets the new units run Start before the caller uses them.
		Engine.Step();
		return list.Skip(before).ToList();
	}

	static void Unlock(params eSTAT_KIND[] _kinds)
	{
		// Level 1 is what makes a kind show in the battle's dialogs, as the make and skill tests
		// check.
		foreach (eSTAT_KIND kind in _kinds) Stats.GetStatUpData(kind).lv = 1;
	}

	#region play
	/// <summary>
	/// Driven from the menu as a user would play: Do sends a command, and the show output is
	/// searched for object paths and their texts.
	/// </summary>
	[Fact]
	public void ReadyCountdownThenWorkersFarmAndTheTowerEarns()
	{
		Menu();
		Do("click stage1/btnClick");
		Do("click readyDlg/btnStart");
		Assert.Equal("Play", Scene);
		// Right after start the countdown shows 3 and no worker exists yet.
		Assert.Contains("readyDlg/img0/label \"3\"", Do("show"));
		Assert.Empty(Users(eENTITY_KIND.WORKER));

		// Four seconds cover the countdown; the two workers are out once it ends.
		Do("wait 4");
		Assert.False(Dlg.readyDlg.isOpen);
		float time = GameBaseMgr.Instance.playTime;   // the first battle's how-to popup does not stop the battle
		Do("wait 1");
		Assert.True(GameBaseMgr.Instance.playTime > time);
		Do("click UITutorialPopupDlg(Clone)/btnClose");
		Assert.Equal(eGAME_FSM.PLAY, State);
		Assert.Equal(2, Users(eENTITY_KIND.WORKER).Count);

		// a load carried home raises the gold with its "+gold" text over the tower
		long gold = User.getGold;
		Assert.True(Engine.RunUntil(() => User.getGold > gold, 20f));
		// Each of the two workers carries at most its bag, so the first rise lies between 1 and
		// twice the bag.
		Assert.InRange(User.getGold - gold, 1, Stats.GetStatValue(eSTAT_KIND.WORKER, eSTAT.bag) * 2);
		// The "+gold" text is looked for 0.6 s after the gold rose.
		Engine.Run(0.6f);
		Assert.Contains("userTower/attach/damageText(Clone)/text", Do("show"));
		Assert.Contains("\"+", Do("show"));

		// the tower earns its own every 15 s
		Engine.RunUntil(() => GameBaseMgr.Instance.playTime > 14.9f, 15f);
		gold = User.getGold;
		Engine.RunUntil(() => GameBaseMgr.Instance.playTime > 15.05f, 1f);
		Assert.True(User.getGold - gold >= Stats.GetStatValue(eSTAT_KIND.TOWER, eSTAT.gold));
	}

	[Fact]
	public void MakeSlotsBuyUnlockedUnitsWithCoolDownAndCancelRefunds()
	{
		// Before the stage opens, the archer is unlocked and the sword's attack and hp are raised
		// to levels 6 and 4.
		Battle(1, () =>
		{
			Unlock(eSTAT_KIND.ARCHER);
			Stats.GetStatUpData(eSTAT_KIND.SWORD).GetStat(eSTAT.attack).level = 6;
			Stats.GetStatUpData(eSTAT_KIND.SWORD).GetStat(eSTAT.hp).level = 4;
		});
		string show = Do("show");
		Assert.Contains("makeDlg/sword/btnClick [button] \"Swordsman\"", show);
		Assert.Contains("makeDlg/archer/btnClick [button] \"Archer\"", show);
		// Kinds that are not unlocked get no slot at all.
		Assert.DoesNotContain("makeDlg/spear/", show);
		Assert.DoesNotContain("makeDlg/catapult/", show);

		int cost = XcSingleton<TableMgr>.Instance.upstatTable.GetRecord(eSTAT_KIND.SWORD).spawnNeed;
		long gold = User.getGold;
		Do("click sword/btnClick");
		Do("click sword/btnClick");
		// Each click charges spawnNeed at once: with cost c, two clicks take 2c and queue two
		// units.
		Assert.Equal(gold - 2 * cost, User.getGold);
		Assert.Contains("makeDlg/sword/textCount \"2\"", Do("show"));
		Assert.Contains("makeDlg/sword/cooltime/imgCooltime/label", Do("show"));
		// Cancel takes one queued unit back and refunds its cost, leaving gold - c and no sword
		// yet.
		Do("click sword/btnCancel");
		Assert.Equal(gold - cost, User.getGold);
		Assert.Empty(Users(eENTITY_KIND.SWORD));

		// made when the cool-down ends, with the upgraded stats and weapon
		Assert.True(Engine.RunUntil(() => Users(eENTITY_KIND.SWORD).Count == 1, 5f));
		Entity sword = Users(eENTITY_KIND.SWORD)[0];
		Assert.Equal(Stats.GetStatValue(eSTAT_KIND.SWORD, eSTAT.hp), sword.getData.GetMaxHp());
		Assert.Equal(Stats.GetStatValue(eSTAT_KIND.SWORD, eSTAT.attack), sword.getData.GetAttackValue());
		// The made unit's attack is above the table's level-0 value, so the upgrade levels were
		// applied to it.
		Assert.True(sword.getData.GetAttackValue() > XcSingleton<TableMgr>.Instance.upstatTable.GetRecord(eSTAT_KIND.SWORD).GetStatValue(eSTAT.attack, 0));
		string weapon = XcSingleton<TableMgr>.Instance.itemTable.GetRecord(Stats.GetWeaponIdx(eSTAT_KIND.SWORD)).path;
		Assert.Equal(1, sword.getModel.GetDummy("weapon").childCount);
		// The weapon object's name starts with the last part of the item's path; a path a/b/x, for
		// example, gives x.
		Assert.StartsWith(weapon.Substring(weapon.LastIndexOf('/') + 1), sword.getModel.GetDummy("weapon").GetChild(0).name);
		Assert.Matches("sword\\(Clone\\) \\[unit USER USER SWORD hp \\d+/\\d+\\]", Do("show"));
		// After 3.5 s more there is still one sword, so the cancelled unit was not made later.
		Engine.Run(3.5f);
		Assert.Single(Users(eENTITY_KIND.SWORD));

		// not enough gold: nothing bought
		User.SetGold(cost - 1);
		Do("click archer/btnClick");
		Assert.Equal(cost - 1, User.getGold);
		Assert.DoesNotContain("makeDlg/archer/textCount \"1\"", Do("show"));
	}

	[Fact]
	public void OrdersAttackDefendFlagAndHome()
	{
		// Three swords stand at z -20; each order sets every unit's locationPosition, and the
		// frames that follow check that the units walk there.
		Battle();
		List<Entity> army = Spawn(eENTITY_TYPE.USER, eENTITY_KIND.SWORD, 3, -20f);
		Engine.Run(0.5f);

		Do("click btnAttack");
		Assert.Contains("btnAttack [button] \"Attack\" \"(on)\"", Do("show"));
		// Attack puts every target within 5 of the enemy tower or beyond it, and five seconds
		// later all units are past z -15.
		Assert.All(army, e => Assert.True(e.locationPosition.z > Enemy.towerPos.position.z - 5f));
		Engine.Run(5f);
		Assert.All(army, e => Assert.True(e.getMover.GetPos().z > -15f));

		Do("click btnDefence");
		// Defence puts the target on the soldiers' place, to 3 decimals; after 5 s all units are
		// back behind z -16.
		Assert.All(army, e => Assert.Equal(User.soldierPos.position.z, e.locationPosition.z, 3));
		Engine.Run(5f);
		Assert.All(army, e => Assert.True(e.getMover.GetPos().z < -16f));

		Do("click btnFlag");
		Assert.Contains("(tap the ground)", Do("show"));
		// The tap's numbers are ground x and z: the flag stands at (3, 0, -5), every target z is
		// -5, and after 8 s each unit is within 1 of it.
		Do("tap 3 -5");
		Assert.True(User.flag.activeSelf);
		Assert.True(Vector3.Distance(new Vector3(3f, 0f, -5f), User.flag.transform.position) < 0.01f);
		Assert.All(army, e => Assert.Equal(-5f, e.locationPosition.z, 3));
		Engine.Run(8f);
		Assert.All(army, e => Assert.InRange(e.getMover.GetPos().z, -6f, -4f));

		// home: the workers shelter in the tower and open its attacks by their number; again: back to work
		Do("click btnHome");
		Assert.Contains("(workers inside)", Do("show"));
		// Fifteen seconds bound the workers' walk home; the extra frame lets the tower count them.
		Assert.True(Engine.RunUntil(() => Users(eENTITY_KIND.WORKER).Count == 0, 15f));
		Engine.Step();
		Assert.Equal(2, User.workerCount);
		// With two workers inside, only the first of the three tower attacks is open.
		Assert.Equal(new[] { true, false, false }, User.towerAttack.Select(a => a.isOpen));
		Do("click btnHome");
		// A second Home sends the workers out again and closes every tower attack.
		Engine.Run(0.5f);
		Assert.Equal(2, Users(eENTITY_KIND.WORKER).Count);
		Assert.All(User.towerAttack, a => Assert.False(a.isOpen));
		Assert.DoesNotContain("(workers inside)", Do("show"));
	}

	[Fact]
	public void SkillsActOnTheTappedGroundThenCoolDown()
	{
		// Meteor, heal and militia take quick slots 0, 1 and 2; each slot's cool-down is waited
		// out before it is used.
		Battle(1, () => Unlock(eSTAT_KIND.meteo_skill, eSTAT_KIND.heal_skill, eSTAT_KIND.spawn_milittia));
		Assert.Contains("quickDlg/meteor/btnClick", Do("show"));
		Assert.True(Engine.RunUntil(() => !Dlg.quickDlg.quickSlotList[0].cooltime.isShow, 30f));

		// meteor on the enemies where the ground is tapped
		List<Entity> enemies = Spawn(eENTITY_TYPE.MONSTER, eENTITY_KIND.SWORD, 2, -5f);
		// The two enemies stand at x 0 and 1.5 with auto attack off, and the tap at x 0.75 lands
		// between them, so the meteor has to hurt both.
		foreach (Entity e in enemies) e.isAutoAttack = false;
		Do("click meteor/btnClick");
		Assert.Contains("meteor/activeImg/label \"(tap the ground)\"", Do("show"));
		Do("tap 0.75 -5");
		Engine.Run(1.5f);
		Assert.All(enemies, e => Assert.True(e.getData.getHp < e.getData.GetMaxHp()));
		// Using the skill starts its cool-down and removes the tap prompt.
		Assert.True(Dlg.quickDlg.quickSlotList[0].cooltime.isShow);
		Assert.DoesNotContain("meteor/activeImg", Do("show"));

		// heal on the own hurt units
		Entity sword = Spawn(eENTITY_TYPE.USER, eENTITY_KIND.SWORD, 1, -20f)[0];
		// The sword is set to 10 hp, and the heal is tapped on its own x and z.
		sword.getData.SetHp(10);
		Assert.True(Engine.RunUntil(() => !Dlg.quickDlg.quickSlotList[1].cooltime.isShow, 30f));
		Do("click heal/btnClick");
		Do("tap " + sword.getMover.GetPos().x + " " + sword.getMover.GetPos().z);
		Engine.Run(0.5f);
		Assert.True(sword.getData.getHp > 10);
		Assert.True(Dlg.quickDlg.quickSlotList[1].cooltime.isShow);

		// militia called to the support place
		Assert.True(Engine.RunUntil(() => !Dlg.quickDlg.quickSlotList[2].cooltime.isShow, 30f));
		int militia = Users(eENTITY_KIND.MILITIA).Count;
		Do("click militia/btnClick");
		Engine.Run(0.5f);
		// Militia needs no tap: one click adds the stat's count of militia, and the next check
		// keeps the test from passing with a count of 0.
		Assert.Equal(militia + Stats.GetStatValue(eSTAT_KIND.spawn_milittia, eSTAT.count), Users(eENTITY_KIND.MILITIA).Count);
		Assert.True(Users(eENTITY_KIND.MILITIA).Count > militia);
		Assert.True(Dlg.quickDlg.quickSlotList[2].cooltime.isShow);
	}

	[Fact]
	public void EnemyAiSpawnsSendsPullsBackAndCallsSupport()
	{
		// Stage 3 runs the enemy with MobAi_2 and as many enemy workers as the map record sets.
		Battle(3);
		MapRecord map = GameBaseMgr.Instance.getMapRecord;
		Assert.Equal(map.worker_count, Monsters(eENTITY_KIND.WORKER).Count);
		Assert.IsType<MobAi_2>(Enemy.getAi);

		// its tower's gold comes on the player's clock
		var rewardTime = typeof(StageBase).GetField("m_rewardGoldTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Engine.Run(1f);
		Assert.Equal((float)rewardTime.GetValue(User), (float)rewardTime.GetValue(Enemy), 3);

		// it spends its own gold on units, and sends them on when it outnumbers the player
		long gold = Enemy.getGold;
		Assert.True(Engine.RunUntil(() => EntityMgr.Instance.GetMonsterAttackCount() >= 3, 40f));
		// Tower and workers keep adding gold, so staying under the start plus 200 shows that gold
		// was spent on units.
		Assert.True(Enemy.getGold < gold + 200);
		// At least one living enemy sword must reach the player's half, at z below 0.
		Assert.True(Engine.RunUntil(() => Alive(EntityMgr.Instance.monsterList, eENTITY_KIND.SWORD).Any(e => e.locationPosition.z < 0f), 20f));

		// outnumbered, it pulls back to its soldiers' place
		Spawn(eENTITY_TYPE.USER, eENTITY_KIND.SWORD, 12, -25f);
		Assert.True(Engine.RunUntil(() => Monsters(eENTITY_KIND.SWORD).All(e => e.locationPosition.z > 10f), 20f));

		// its tower below nine tenths calls the support
		Enemy.SetGold(0);
		int count = EntityMgr.Instance.monsterList.Count(e => Entity.IsLife(e));
		Enemy.tower.getData.SetHp(Enemy.tower.getData.GetMaxHp() * 8 / 10);
		Engine.Run(0.3f);
		Assert.Contains("Enemy reinforcements are coming!", Do("show"));
		Assert.Equal(count + map.support_count, EntityMgr.Instance.monsterList.Count(e => Entity.IsLife(e)));
	}

	[Fact]
	public void UnitsFindAndHitEnemiesWithTextsAndBars_StunHolds_TheDeadLeave()
	{
		Battle();
		Entity sword = Spawn(eENTITY_TYPE.USER, eENTITY_KIND.SWORD, 1, -10f)[0];
		Entity mob = Spawn(eENTITY_TYPE.MONSTER, eENTITY_KIND.SWORD, 1, -5f)[0];
		// The sword is sent forward with Attack and the enemy toward the player's tower, so the
		// two meet between z -10 and -5.
		Do("click btnAttack");
		Enemy.ResetLocationPosition(User.towerPos.position);
		Assert.True(Engine.RunUntil(() => mob.getData.getHp < mob.getData.GetMaxHp() && sword.getData.getHp < sword.getData.GetMaxHp(), 10f));
		// Both must have been hurt within 10 s; 0.6 s more lets the hp bars and damage texts
		// appear.
		Engine.Run(0.6f);
		string show = Do("show");
		Assert.Contains("panel_player(Clone)/attach/hpBar/textHp \"" + sword.getData.getHp + "/" + sword.getData.GetMaxHp() + "\"", show);
		Assert.Contains("panel_enemy(Clone)/attach/hpBar/textHp", show);
		Assert.Matches("damageText\\(Clone\\)/text\\d \"-\\d+\"", show);

		// stun holds the unit; the dead leave
		PontencyRecord stun = XcSingleton<TableMgr>.Instance.pontencyTable.GetRecord(4).Find(r => r.type == ePONTENCY_TYPE.STUN);
		// The stun comes from the STUN record of the table's group 4; one frame later the mob is
		// in STUN, and it keeps its place for 0.8 s.
		mob.getBuffMgr.AddBuff(new Buff_Stun(mob, stun, 1f, 4));
		Engine.Step();
		Vector3 at = mob.getMover.GetPos();
		Assert.Equal(eFSM_STATE.STUN, mob.getLogic.getCurStateType);
		Engine.Run(0.8f);
		Assert.Equal(at, mob.getMover.GetPos());
		// a stun skill lasts its record's duration
		mob.getBuffMgr.ClearBuffList();
		Engine.Step();
		// With Duration 1.5 the mob is still stunned at 1.2 s and free again by 1.7 s.
		PontencyRecord stun15 = new PontencyRecord(new Dictionary<string, string> { { "Type", "STUN" }, { "Calc_Type", "2" }, { "Calc_Factor1", "100" }, { "Duration", "1.5" } });
		PontencyTable.UsePontency_Stun(mob, new SkillData(4) { level = 1 }, stun15);
		Engine.Run(1.2f);
		Assert.Equal(eFSM_STATE.STUN, mob.getLogic.getCurStateType);
		Engine.Run(0.5f);
		Assert.NotEqual(eFSM_STATE.STUN, mob.getLogic.getCurStateType);

		// a hit with no skill ends at once
		sword.getAttack.SetSkill(null);
		// Without a skill, the HIT state ends within 0.2 s.
		sword.getLogic.SetState(eFSM_STATE.HIT);
		Engine.Run(0.2f);
		Assert.NotEqual(eFSM_STATE.HIT, sword.getLogic.getCurStateType);
		// At 15 hp the mob dies within 10 s, and 1.5 s later it is closed and no longer listed.
		mob.getData.SetHp(15);
		Assert.True(Engine.RunUntil(() => false == Entity.IsLife(mob), 10f));
		Engine.Run(1.5f);
		Assert.False(mob.isOpen);
		Assert.DoesNotContain("mob_sword(Clone) [unit", Do("show"));
	}

	[Fact]
	public void ArchersShootArrowsThatHitThroughTheirTriggers()
	{
		// The archer at z -20 and the mob at -13 start 7 apart; the mob's target is its own place,
		// and enemy gold 0 keeps other enemies out.
		Battle();
		Enemy.SetGold(0);
		Entity archer = Spawn(eENTITY_TYPE.USER, eENTITY_KIND.ARCHER, 1, -20f)[0];
		Entity mob = Spawn(eENTITY_TYPE.MONSTER, eENTITY_KIND.SWORD, 1, -13f)[0];
		mob.isAutoAttack = false;
		mob.locationPosition = mob.getMover.GetPos();
		// The first arrow appears under WeaponMgr and carries a WeaponTrigger; the mob is still
		// unhurt at that moment, so its damage comes later, from the arrow.
		Assert.True(Engine.RunUntil(() => WeaponMgr.Instance.GetComponentsInChildren<WeaponArrow>().Length > 0, 5f));
		WeaponArrow arrow = WeaponMgr.Instance.GetComponentsInChildren<WeaponArrow>()[0];
		Assert.NotNull(arrow.GetComponent<WeaponTrigger>());
		Assert.Equal(mob.getData.GetMaxHp(), mob.getData.getHp);
		Assert.True(Engine.RunUntil(() => mob.getData.getHp < mob.getData.GetMaxHp(), 2f));
		// The two are still more than 5 apart after the hit, so the archer did not walk up to the
		// mob.
		Assert.True(Vector3.Distance(archer.getMover.GetPos(), mob.getMover.GetPos()) > 5f);
	}

	[Fact]
	public void TowerAttacksShootEnemiesInRange()
	{
		// Home puts the workers in the tower, which opens its first attack; a mob 10 in front of
		// the tower, held in place and with enemy gold at 0, must be hurt within 6 s.
		Battle();
		Do("click btnHome");
		Assert.True(Engine.RunUntil(() => User.towerAttack[0].isOpen, 15f));
		Entity mob = Spawn(eENTITY_TYPE.MONSTER, eENTITY_KIND.SWORD, 1, User.towerPos.position.z + 10f)[0];
		Enemy.SetGold(0);
		mob.isAutoAttack = false;
		mob.locationPosition = mob.getMover.GetPos();
		Assert.True(Engine.RunUntil(() => mob.getData.getHp < mob.getData.GetMaxHp(), 6f));
	}

	[Fact]
	public void PauseStopsTheBattleAndItsButtonsWork()
	{
		Battle();
		Entity worker = Users(eENTITY_KIND.WORKER)[0];
		// Pause must freeze both the play clock and a worker's position for 2 s.
		Do("click btnPause");
		Assert.True(GameBaseMgr.Instance.isPause);
		float time = GameBaseMgr.Instance.playTime;
		Vector3 at = worker.getMover.GetPos();
		Do("wait 2");
		Assert.Equal(time, GameBaseMgr.Instance.playTime);
		Assert.Equal(at, worker.getMover.GetPos());
		Assert.Contains("pauseDlg/title \"Pause\"", Do("show"));

		Do("click pauseDlg/btnCont");
		// Continue opens the touch-move settings with toggleDelta2 on; closing both dialogs lets
		// the clock run again.
		Assert.Contains("touchMoveDlg/toggleDelta2 [toggle on]", Do("show"));
		Do("click touchMoveDlg/btnClose");
		Do("click pauseDlg/btnClose");
		Assert.False(GameBaseMgr.Instance.isPause);
		Do("wait 1");
		Assert.True(GameBaseMgr.Instance.playTime > time);

		Do("click btnPause");
		// Restart lifts the pause and goes back to READY with the countdown open.
		Do("click pauseDlg/btnRestart");
		Assert.False(GameBaseMgr.Instance.isPause);
		Assert.Equal(eGAME_FSM.READY, State);
		Assert.True(Dlg.readyDlg.isOpen);

		Do("click btnPause");
		// Exit returns to the Main scene with the pause lifted.
		Do("click pauseDlg/btnExit");
		Assert.Equal("Main", Scene);
		Assert.False(GameBaseMgr.Instance.isPause);
	}

	// the army sent on the enemy tower, which is nearly down
	static void Win()
	{
		// Three swords 3 in front of the enemy tower, which is set to 20 hp, are sent on it; the
		// result dialog must open within 60 s.
		Spawn(eENTITY_TYPE.USER, eENTITY_KIND.SWORD, 3, Enemy.towerPos.position.z - 3f);
		Enemy.tower.getData.SetHp(20);
		Do("click btnAttack");
		Assert.True(Engine.RunUntil(() => Dlg.resultDlg.isOpen, 60f));
	}

	[Fact]
	public void WinningGivesStarsRewardRecordAndNextStage()
	{
		// The first win of stage 1 gives 3 stars and the map's reward, makes stage 2 the next
		// index and adds one to the kill_tower mission count.
		Battle();
		int reward = GameBaseMgr.Instance.getMapRecord.reward;
		long gold = GameInfoMgr.Instance.gameData.getGold;
		int kills = GameInfoMgr.Instance.misstionData.GetMisstionSaveData(eMISSTION_TYPE.kill_tower).complete_count;
		Win();
		Assert.True(GameBaseMgr.Instance.isSuccess);
		string show = Do("show");
		Assert.Contains("resultDlg/star/title \"Victory\"", show);
		Assert.Equal(3, Dlg.resultDlg.star.starList.Count(s => s.activeSelf));
		Assert.Contains("resultDlg/textTime \"0:", show);
		Assert.Contains("resultDlg/textReward \"" + MathUtil.GetGoldString(reward) + "\"", show);
		Assert.DoesNotContain("resultDlg/failed", show);
		Assert.Equal(gold + reward, GameInfoMgr.Instance.gameData.getGold);
		Assert.Equal(3, GameInfoMgr.Instance.stageData.GetStage(1).star);
		Assert.Equal(2, GameInfoMgr.Instance.stageData.stageIdx);
		Assert.Equal(kills + 1, GameInfoMgr.Instance.misstionData.GetMisstionSaveData(eMISSTION_TYPE.kill_tower).complete_count);

		// again: a tenth of the reward
		Do("click resultDlg/btnRestart");
		Assert.Equal(eGAME_FSM.READY, State);
		Assert.True(Engine.RunUntil(() => State == eGAME_FSM.PLAY, 10f));
		gold = GameInfoMgr.Instance.gameData.getGold;
		Win();
		// Winning a stage again pays reward / 10 in integer division, so a reward of 155 gives 15.
		Assert.Equal(gold + reward / 10, GameInfoMgr.Instance.gameData.getGold);
		Do("click resultDlg/btnMenu");
		Assert.Equal("Main", Scene);
	}

	[Fact]
	public void AfterAWinTheBattleDialogPlaysTheNextStage()
	{
		Battle();
		Win();
		// After a win the menu shows a tutorial popup, which is closed first; local play in the
		// battle dialog then opens stage 2.
		Do("click resultDlg/btnMenu");
		Do("click UITutorialPopupDlg(Clone)/btnClose");
		Do("click stageDlg/btnBattle");
		Do("click battleDlg/btnLocalPlay");
		Assert.Equal("Play", Scene);
		Assert.Equal(2, GameBaseMgr.Instance.getMapRecord.index);
	}

	[Fact]
	public void WithEveryStageWonTheBattleDialogPlaysTheLastStage()
	{
		Menu();
		int last = XcSingleton<TableMgr>.Instance.mapTable.getRecordList.Keys.Last();
		// Every map index from 1 to the table's last key is marked won, with 60 and 3 stars; local
		// play then opens the last stage, which must reach PLAY with an enemy tower.
		for (int idx = 1; idx <= last; idx++)
			Info.stageData.AddStage(idx, 60, 3);
		Do("click stageDlg/btnBattle");
		Do("click battleDlg/btnLocalPlay");
		Assert.Equal(last, GameBaseMgr.Instance.getMapRecord.index);
		Assert.True(Engine.RunUntil(() => State == eGAME_FSM.PLAY, 10f));
		Assert.NotNull(Enemy.tower);
	}

	[Fact]
	public void LosingTheTowerShowsTheFailedResult()
	{
		Battle();
		// The player's tower at 20 hp, three enemy swords 2.5 in front of it and the enemy's
		// target set on it lead to a defeat within 60 s, and no stage gains a star.
		User.tower.getData.SetHp(20);
		Spawn(eENTITY_TYPE.MONSTER, eENTITY_KIND.SWORD, 3, User.towerPos.position.z + 2.5f);
		Enemy.ResetLocationPosition(User.towerPos.position);
		Assert.True(Engine.RunUntil(() => Dlg.resultDlg.isOpen, 60f));
		Assert.False(GameBaseMgr.Instance.isSuccess);
		string show = Do("show");
		Assert.Contains("resultDlg/failed/title \"Defeat\"", show);
		Assert.DoesNotContain("resultDlg/star", show);
		Assert.Null(GameInfoMgr.Instance.stageData.stageList.Find(s => s.star > 0));
		Do("click resultDlg/btnMenu");
		Assert.Equal("Main", Scene);
	}

	[Fact]
	public void DraggingMovesTheCameraAlongTheField()
	{
		Battle();
		// The camera starts at z -12 and x 0; a drag moves it more than 3 along z toward the enemy
		// while x stays 0, and a longer drag back stops it at its start, -CameraZ, to 3 decimals.
		Assert.Contains("camera at z -12]", Do("show"));
		Do("drag 10 -12 -5 -12");
		float z = Camera.main.transform.position.z;
		Assert.True(z > -PlayScene.CameraZ + 3f);
		Assert.Equal(0f, Camera.main.transform.position.x);
		Do("drag -20 0 30 0");
		Assert.Equal(-PlayScene.CameraZ, Camera.main.transform.position.z, 3);
		Assert.Contains("camera at z -12]", Do("show"));
	}
	#endregion

	#region rules
	/// <summary>
	/// Builds a MonsterAiLogic with a given spawn list, so GetNeedKind can be checked without a
	/// battle.
	/// </summary>
	class AiProbe : MonsterAiLogic
	{
		public AiProbe(params (eSTAT_KIND, int)[] _counts) { foreach (var c in _counts) m_spawnList.Add(new MonsterSpawn(c.Item1, c.Item2)); }
	}

	[Fact]
	public void Rule_AiSpawnsTheKindItHasFewestOf_WorkersFirstUpToFive_CatapultsWeighTriple()
	{
		// Four workers, fewer than five, are picked before a single sword.
		Assert.Equal(eSTAT_KIND.WORKER, new AiProbe((eSTAT_KIND.WORKER, 4), (eSTAT_KIND.SWORD, 1)).GetNeedKind());
		// At five workers the pick is the fewest of the rest: 3 swords against 4 archers.
		Assert.Equal(eSTAT_KIND.SWORD, new AiProbe((eSTAT_KIND.WORKER, 5), (eSTAT_KIND.SWORD, 3), (eSTAT_KIND.ARCHER, 4)).GetNeedKind());
		// Two catapults count as 6, more than 5 archers, so the archers are picked.
		Assert.Equal(eSTAT_KIND.ARCHER, new AiProbe((eSTAT_KIND.CATAPULT, 2), (eSTAT_KIND.ARCHER, 5)).GetNeedKind());
		// 11 workers are not picked even against 40 swords, so workers past the limit drop out of
		// the choice.
		Assert.Equal(eSTAT_KIND.SWORD, new AiProbe((eSTAT_KIND.WORKER, 11), (eSTAT_KIND.SWORD, 40)).GetNeedKind());
		// An empty spawn list gives NONE.
		Assert.Equal(eSTAT_KIND.NONE, new AiProbe().GetNeedKind());
	}

	[Fact]
	public void Rule_AWorkerFillsItsBagAtTheFarmAndEmptiesItAtTheTower()
	{
		Battle();
		Entity worker = Users(eENTITY_KIND.WORKER)[0];
		// The first worker must hold a farm, fill its bag to its max point and reach the FARM
		// state.
		Assert.True(Engine.RunUntil(() => worker.getData.getPoint > 0, 15f));
		Assert.Contains(User.farmList, f => f.worker == worker);
		Assert.True(Engine.RunUntil(() => worker.getLogic.IsState(eFSM_STATE.FARM), 15f));
		int load = worker.getData.getPoint;
		Assert.Equal(worker.getData.GetMaxPoint(), load);
		long gold = User.getGold;
		// Emptying the bag adds at least the load to the gold, and it happens within 2.5 of the
		// tower.
		Assert.True(Engine.RunUntil(() => worker.getData.getPoint == 0, 10f));
		Assert.True(User.getGold >= gold + load);
		Assert.True(Vector3.Distance(worker.getMover.GetPos(), User.towerPos.position) < 2.5f);

		// with no farm to go to, a new worker waits
		User.farmList.Clear();
		Spawn(eENTITY_TYPE.USER, eENTITY_KIND.WORKER, 1, -20f);
		// The text logged during the 0.5 s run must hold no exception.
		Assert.DoesNotContain("Exception", Output(() => Engine.Run(0.5f)));
	}

	[Fact]
	public void Rule_LocationOrdersLineUpInRowsOfSixTakingSwordsAndArchersByTurns()
	{
		Battle();
		List<Entity> swords = Spawn(eENTITY_TYPE.USER, eENTITY_KIND.SWORD, 7, -20f);
		List<Entity> archers = Spawn(eENTITY_TYPE.USER, eENTITY_KIND.ARCHER, 2, -20f);
		// Seven swords and two archers are ordered to z 4.
		User.ResetLocationPosition(new Vector3(0f, 0f, 4f));
		float[] xs = { -4.5f, -3f, -1.5f, 0f, 1.5f, 3f };
		// The first row takes six swords at x -4.5 to 3, in steps of 1.5.
		for (int i = 0; i < 6; ++i) Assert.Equal(new Vector3(xs[i], 0f, 4f), swords[i].locationPosition);
		// the next row takes the archers first
		Assert.Equal(new Vector3(-4.5f, 0f, 2.5f), archers[0].locationPosition);
		Assert.Equal(new Vector3(-3f, 0f, 2.5f), archers[1].locationPosition);
		// The second row lies 1.5 back at z 2.5; after the two archers, the seventh sword takes
		// the third place, x -1.5.
		Assert.Equal(new Vector3(-1.5f, 0f, 2.5f), swords[6].locationPosition);
		Assert.All(swords.Concat(archers), e => Assert.True(e.isCheckRePosition));

		// the enemy's rows go the other way
		List<Entity> mobs = Spawn(eENTITY_TYPE.MONSTER, eENTITY_KIND.SWORD, 7, 20f);
		Enemy.ResetLocationPosition(new Vector3(0f, 0f, 10f));
		// The enemy's second row lies 1.5 further on, at z 11.5, with its seventh sword in the
		// first place, x -4.5.
		Assert.Equal(new Vector3(-4.5f, 0f, 11.5f), mobs[6].locationPosition);
	}
	#endregion
}
