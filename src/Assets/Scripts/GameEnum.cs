// The game's enums. Values are stored as ints in the table files (.bytes) and by name in saves and sheets.

// Upgrade kinds: the shop walks 1..8 (UIShopDlg.SetState), so the kinds it shows come first in that order.
public enum eSTAT_KIND
{
	NONE = 0,
	TOWER = 1,
	WORKER = 2,
	SWORD = 3,
	ARCHER = 4,
	SPEAR = 5,
	meteo_skill = 6,
	heal_skill = 7,
	spawn_milittia = 8,
	CATAPULT = 9,
	MILITIA = 10,
}

public enum eSTAT
{
	none = 0,
	hp,
	max_hp,
	attack,
	defence,
	cri,
	heal,
	gold,
	bag,
	count,
}

public enum eENTITY_TYPE
{
	USER = 0,
	MONSTER,
}

public enum eENTITY_KIND
{
	NONE = 0,
	WORKER,
	SWORD,
	ARCHER,
	SPEAR,
	MILITIA,
	CATAPULT,
	FARM,
	TOWER,
}

// IDLE first: FsmClass reports default(T) when it holds no state, which must be a harmless one.
public enum eFSM_STATE
{
	IDLE = 0,
	SPAWN,
	RUN,
	HIT,
	HIT_END,
	BEHIT,
	STUN,
	FARM,
	HOME,
	VICTORY,
	DEATH,
}

public enum eGAME_FSM
{
	INTRO = 0,
	READY,
	PLAY,
	RESULT,
}

public enum eMISSTION_TYPE
{
	NONE = 0,
	star_collect,
	kill_monster,
	kill_tower,
	show_ads,
	day_reward,
	facebook,
	twitter,
	review,
}

public enum eMISSTION_STATE
{
	idle = 0,
	reward,
	complete,
}

// cash 1 and gold 2 as the server's post types (Http_PostReceive, UIPostItem).
public enum eREWARD_TYPE
{
	none = 0,
	cash = 1,
	gold = 2,
}

public enum eMAP_KIND
{
	normal = 0,
}

public enum eSTAGE_STATE
{
	CLOSE = 0,
	OPEN,
	READY,
}

public enum eSKILL_KIND
{
	normal = 0,
	weapon,
	weapon_group,
}

public enum eSKILL_TARGET
{
	enemy = 0,
	me,
	my_team,
}

public enum eSKILL_TARGET_STATE
{
	self = 0,
	dis_near,
	dis_far,
}

public enum eSKILL_ATTACK_RANGE
{
	single = 0,
	one,
	all,
}

public enum ePONTENCY_TYPE
{
	none = 0,
	HP,
	HP_MAX,
	ATK,
	ATK_SPD,
	DEF,
	CRI,
	CRI_RATE,
	POINT,
	STUN,
}

public enum eAPPLY
{
	owner = 0,
}

public enum eCALC_TYPE
{
	NONE = 0,
	PLUS,
	MULTIPLY,
}

public enum eDUMMY
{
	hud = 0,
	middle_arround,
	npc,
}

public enum eACTION_EFFECT_TYPE
{
	effect = 0,
	sound,
}

public enum eEQUIP
{
	NONE = 0,
}

public enum eITEM_TYPE
{
	NONE = 0,
	EQUIP,
}

public enum eORDER_MOVE
{
	STAY = 0,
	ATK,
	DEF,
	FREE,
}

public enum eSPAWN_OBJ_TYPE
{
	NONE = 0,
	MONSTER,
	OBJECT,
	MOVE,
}

public enum eTALK_ACTION
{
	smash = 0,
}

public enum eSHAPE_TYPE
{
	none = 0,
}

public enum eSTAT_TYPE
{
	none = 0,
	sun_add_speed,
	sun_max_down,
	seed_reward_up,
	blackseed_spawn_ratedown,
	blackseed_sunmax,
}

public enum eBUY_TYPE
{
	none = 0,
}

public enum eLOCK_TYPE
{
	none = 0,
}

public enum eSHOP_TYPE
{
	none = 0,
}

public enum eFIND_TYPE
{
	normal = 0,
}

// Teams are ints on the entity (EntityMgr: USER 0, others 1), so these are int constants.
public static class eTEAM
{
	public const int USER = 0;
	public const int MONSTER = 1;
}
