// The player's progress kept on the device by GameInfoMgr (loaded at start by the Main menu, saved on change).
public class ProgressTests : TestGame
{
	public ProgressTests()
	{
		// The language is set before each test. AssertInit expects German, so a first run takes
		// its initial language from this setting.
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
	}

	/// <summary>
	/// These are the values of a fresh save. Both tests use them: one after a first start, the
	/// other after every save file was broken.
	/// </summary>
	static void AssertInit()
	{
		Assert.True(Info.isLoad);
		Assert.Equal(300L, Info.gameData.getGold);
		Assert.Equal(5L, Info.gameData.getCash);
		Assert.Equal(SystemLanguage.German, Info.gameData.getLanguage);
		foreach (eSTAT_KIND kind in new[] { eSTAT_KIND.TOWER, eSTAT_KIND.WORKER, eSTAT_KIND.SWORD })
			Assert.Equal(1, Info.statData.GetLevel(kind));
		Assert.Equal(0, Info.statData.GetLevel(eSTAT_KIND.ARCHER));
		Assert.Equal(1, Info.stageData.stageIdx);
		Assert.Equal(eSTAGE_STATE.READY, Info.stageData.GetStageState(1));
		Assert.Equal(eSTAGE_STATE.CLOSE, Info.stageData.GetStageState(2));
		Assert.Equal(0, Info.stageData.GetTotalStar());
		Assert.False(Info.misstionData.IsCompleteMisstion());
	}

	[Fact]
	public void FirstRunGetsInit_AndARestartRestoresEverySavedValue()
	{
		Game.Start("Main");
		AssertInit();

		Info.gameData.SetGold(1234);
		Info.gameData.SetCash(42);
		Info.gameData.SetLanguage(SystemLanguage.Korean);
		Info.statData.GetStatUpData(eSTAT_KIND.ARCHER).lv = 1;
		Info.statData.GetStatUpData(eSTAT_KIND.SWORD).GetStat(eSTAT.attack).level = 7;
		Info.stageData.AddStage(1, 90, 3);
		Info.stageData.AddStage(2, 120, 2);
		Info.misstionData.GameResult_star();
		Info.misstionData.KillMob();
		Info.misstionData.KillMob();
		Info.Save();
		Info.misstionData.SetMisstion(eMISSTION_TYPE.facebook); // only marks isNeedSave: GameInfoMgr writes it after saveTime
		// Four seconds of engine time let GameInfoMgr write the change marked just above. Without
		// them the facebook state would be lost on restart.
		Engine.Run(4f);
		// This snapshot of the whole save must match after the restart, which covers any field not
		// asserted one by one.
		string saved = Info.GetData();

		Restart();
		Assert.Equal(1234L, Info.gameData.getGold);
		Assert.Equal(42L, Info.gameData.getCash);
		Assert.Equal(SystemLanguage.Korean, Info.gameData.getLanguage);
		Assert.Equal(1, Info.statData.GetLevel(eSTAT_KIND.ARCHER));
		Assert.Equal(7, Info.statData.GetStatLevel(eSTAT_KIND.SWORD, eSTAT.attack));
		// Total stars are 3 + 2 = 5. With stages 1 and 2 won, stageIdx moves to 3.
		Assert.Equal(5, Info.stageData.GetTotalStar());
		Assert.Equal(3, Info.stageData.stageIdx);
		Assert.Equal(90, Info.stageData.GetStage(1).score);
		Assert.Equal(2, Info.misstionData.GetMisstionSaveData(eMISSTION_TYPE.kill_monster).complete_count);
		Assert.Equal(eMISSTION_STATE.reward, Info.misstionData.GetMisstionSaveData(eMISSTION_TYPE.facebook).state);
		Assert.Equal(saved, Info.GetData());
	}

	[Fact]
	public void AnUnreadableOrEmptySaveFallsBackToInit()
	{
		Game.Start("Main");
		Info.gameData.SetGold(999);
		Info.Save();
		// The save is split into four files ending in "_12.bytes". Each one is broken a different
		// way: plain text, empty, a hundred-byte block, and JSON with an empty data object.
		string[] files = Directory.GetFiles(m_path, "*_12.bytes");
		Assert.Equal(4, files.Length);
		File.WriteAllText(files[0], "not a save");
		File.WriteAllBytes(files[1], new byte[0]);
		File.WriteAllBytes(files[2], new byte[100]);
		File.WriteAllText(files[3], "{\"data\":\"{}\"}");

		Restart();
		// Since every part is unreadable, all parts fall back to init, and the 999 gold saved
		// earlier is not kept.
		AssertInit();
	}
}
