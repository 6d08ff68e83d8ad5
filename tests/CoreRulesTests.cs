public class CoreRulesTests
{
	#region state machine
	class LogState : FsmState<eGAME_FSM>
	{
		readonly List<string> m_log;
		public LogState(eGAME_FSM _type, List<string> _log) : base(_type) { m_log = _log; }
		public override void Enter() { m_log.Add("enter " + getStateType); }
		public override void Update() { m_log.Add("update " + getStateType); }
		public override void End() { m_log.Add("end " + getStateType); }
	}

	[Fact]
	public void Fsm_SetStateTakesEffectOnNextUpdate()
	{
		List<string> log = new List<string>();
		FsmClass<eGAME_FSM> fsm = new FsmClass<eGAME_FSM>();
		fsm.AddFsm(new LogState(eGAME_FSM.READY, log));
		fsm.AddFsm(new LogState(eGAME_FSM.PLAY, log));

		fsm.SetState(eGAME_FSM.READY);
		fsm.Update();
		fsm.SetState(eGAME_FSM.PLAY);
		Assert.Equal(eGAME_FSM.READY, fsm.getCurStateType);
		Assert.Equal(eGAME_FSM.PLAY, fsm.getNextStateType);
		Assert.Equal(new[] { "enter READY", "update READY" }, log);

		fsm.Update();
		Assert.Equal(eGAME_FSM.PLAY, fsm.getCurStateType);
		Assert.Equal(new[] { "enter READY", "update READY", "end READY", "enter PLAY", "update PLAY" }, log);
	}
	#endregion

	#region Converter
	[Fact]
	public void Converter_ReadsKindsAndFallsBackToDefault()
	{
		Dictionary<string, string> row = new Dictionary<string, string> {
			{ "i", "42" }, { "l", "9000000000" }, { "f", "1.5" }, { "b", "true" }, { "s", "text" },
			{ "e", "attack" }, { "n", "4" }, { "empty", "" }, { "bad", "x1" } };
		Assert.Equal(42, Converter.Get<int>(row, "i", 0));
		Assert.Equal(9000000000L, Converter.Get<long>(row, "l", 0L));
		Assert.Equal(1.5f, Converter.Get<float>(row, "f", 0f));
		Assert.True(Converter.Get<bool>(row, "b", false));
		Assert.Equal("text", Converter.Get<string>(row, "s"));
		Assert.Equal(eSTAT.attack, Converter.Get<eSTAT>(row, "e", eSTAT.none));
		Assert.Equal((eSTAT)4, Converter.Get<eSTAT>(row, "n", eSTAT.none));
		Assert.Equal(7, Converter.Get<int>(row, "missing", 7));
		Assert.Equal(7, Converter.Get<int>(row, "empty", 7));
		Assert.Equal(7, Converter.Get<int>(row, "bad", 7));
		Assert.Equal(eSTAT.hp, Converter.Get<eSTAT>(row, "bad", eSTAT.hp));

		// save data read back from JSON: whole numbers come as long, others as double
		Dictionary<string, object> json = new Dictionary<string, object> { { "lv", 3L }, { "rate", 0.25 }, { "s", "reward" } };
		Assert.Equal(3, Converter.Get<int>(json, "lv", 0));
		Assert.Equal(0.25f, Converter.Get<float>(json, "rate", 0f));
		Assert.Equal(eMISSTION_STATE.reward, Converter.Get<eMISSTION_STATE>(json, "s", eMISSTION_STATE.idle));
		Assert.Equal(eMISSTION_STATE.idle, Converter.Get<eMISSTION_STATE>(json, "none", eMISSTION_STATE.idle));
	}
	#endregion

	#region MathUtil
	[Fact]
	public void GetRandomRate_PicksOnlyIndicesWithRate()
	{
		List<int> rates = new List<int> { 0, 3, 0, 1 };
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 400; ++i)
			seen.Add(MathUtil.GetRandomRate(rates));

		Assert.Equal(new HashSet<int> { 1, 3 }, seen);
		Assert.Equal(-1, MathUtil.GetRandomRate(new List<int> { 0, 0 }));
	}
	#endregion
}
