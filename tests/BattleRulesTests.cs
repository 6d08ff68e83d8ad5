// PontencyTable's rules applied to units of the game (tables from src/Assets/Resources/Table).
public class BattleRulesTests : TestGame
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the tables are loaded before every test; Unit
	/// reads the entity table loaded here.
	/// </summary>
	public BattleRulesTests()
	{
		XcSingleton<TableMgr>.Instance.CheckLoad();
	}

	static Entity Unit(int _hp, int _attack, int _defence)
	{
		// Every unit is built from entity record 2 and then gets the given hp, attack and defence;
		// Init runs after them, and the tests expect a new unit at full hp (100 hp less a 25 hit
		// leaves 75).
		Entity unit = new GameObject("unit").AddComponent<Entity>();
		unit.Init(0, eENTITY_TYPE.USER, eTEAM.USER, XcSingleton<TableMgr>.Instance.entityTable.GetRecord(2), Vector3.zero, Quaternion.identity);
		unit.getData.SetMaxHp(_hp);
		unit.getData.SetAttack(_attack);
		unit.getData.SetDefence(_defence);
		unit.getData.Init();
		unit.getLogic.SetState(eFSM_STATE.IDLE);
		EntityMgr.Instance.userList.Add(unit);
		return unit;
	}

	static PontencyRecord Record(ePONTENCY_TYPE _type, int _calcType, int _factor1 = 0, int _factor2 = 0)
	{
		// The record is built from the table's column names and text values; index and Duration
		// are fixed at 1 and 0, and factors that are not given stay 0.
		return new PontencyRecord(new Dictionary<string, string> {
			{ "index", "1" }, { "Type", _type.ToString() }, { "Calc_Type", _calcType.ToString() },
			{ "Calc_Factor1", _factor1.ToString() }, { "Calc_Factor2", _factor2.ToString() }, { "Duration", "0" } });
	}

	static SkillData Skill(int _level)
	{
		return new SkillData(1) { level = _level };
	}

	#region damage
	[Fact]
	public void Attack_TakesAttackLessDefence_SkillFactorsGrowWithSkillLevel_AlwaysTakesAtLeastOne_AtZeroHpTheUnitDies()
	{
		// Calc_Type 0 takes defence from attack: 30 against 5 defence is a 25 hit, so 100 hp
		// leaves 75.
		Entity target = Unit(100, 0, 5);
		PontencyTable.UsePontency_attack(30, 0, 0, target, Skill(1), Record(ePONTENCY_TYPE.ATK, 0));
		Assert.Equal(75, target.getData.getHp);

		target = Unit(1000, 0, 10);
		// (10 * 2) + 40 + 40 * (50 * 2) / 100 - 10
		PontencyTable.UsePontency_attack(40, 0, 0, target, Skill(2), Record(ePONTENCY_TYPE.ATK, 1, 10, 50));
		Assert.Equal(1000 - 90, target.getData.getHp);

		// Attack 20 against defence 50 would be -30, yet one point is still taken, so 100 leaves
		// 99.
		target = Unit(100, 0, 50);
		PontencyTable.UsePontency_attack(20, 0, 0, target, Skill(1), Record(ePONTENCY_TYPE.ATK, 0));
		Assert.Equal(99, target.getData.getHp);

		// A 30 hit on 10 hp stops at 0, not -20, and puts the unit in the DEATH state.
		target = Unit(10, 0, 0);
		PontencyTable.UsePontency_attack(30, 0, 0, target, Skill(1), Record(ePONTENCY_TYPE.ATK, 0));
		Assert.Equal(0, target.getData.getHp);
		Assert.True(target.getLogic.IsState(eFSM_STATE.DEATH));
		Assert.False(Entity.IsLife(target));

		// a unit's hit gives it 1 exp, and the kill the target's level once; a later hit on the dead target gives no kill exp
		Entity owner = Unit(100, 30, 0);
		target = Unit(10, 0, 0);
		PontencyTable.UsePontency(owner, target, new SkillData(2));
		// One exp for the hit plus the kill's level makes 2, so the new target is level 1.
		Assert.Equal(2, owner.getData.getExp);
		// The target is dead now, so this hit adds only the hit's 1.
		PontencyTable.UsePontency(owner, target, new SkillData(2));
		Assert.Equal(3, owner.getData.getExp);
	}
	#endregion

	#region heal
	[Fact]
	public void Heal_AddsTheHealerAttackUpToMaxHp_HealMax_AddsAPercentOfMaxHp()
	{
		// A Calc_Type 0 heal adds the healer's attack: 40 + 25 = 65, then 65 + 80 is held at the
		// max of 100.
		Entity target = Unit(100, 0, 0);
		target.getData.SetHp(40);
		PontencyTable.UsePontency_Hp(25, target, Skill(1), Record(ePONTENCY_TYPE.HP, 0));
		Assert.Equal(65, target.getData.getHp);
		PontencyTable.UsePontency_Hp(80, target, Skill(1), Record(ePONTENCY_TYPE.HP, 0));
		Assert.Equal(100, target.getData.getHp);

		target = Unit(200, 0, 0);
		target.getData.SetHp(50);
		// Calc_Type 2 with factor 30 adds 30 percent of max hp: 200 * 30 / 100 = 60, so 50 becomes
		// 110.
		PontencyTable.UsePontency_HpMax(target, Skill(1), Record(ePONTENCY_TYPE.HP_MAX, 2, 30));
		Assert.Equal(110, target.getData.getHp);
		// the skills' (weapon) form: the attack value is the percent
		PontencyTable.UsePontency_HpMax(target, 10, Skill(1), Record(ePONTENCY_TYPE.HP_MAX, 2));
		// Here 10 percent of 200 is 20, so 110 becomes 130.
		Assert.Equal(130, target.getData.getHp);
	}
	#endregion
}
