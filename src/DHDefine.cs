//===============
// 게임 공용 정의 (enum, CSV 행 구조체)
//===============

/// <summary>
/// Item carried by a falling brick. The values matter: PBrick casts Random.Range(-1, n) to this
/// type, so -1 is a plain brick and wider ranges reach the later members.
/// </summary>
public enum eIGAME_ITEM
{
	NONE = -1,
	COIN_BONUS_50,
	COIN_CONUS_100,
	COIN_BONUS_200,
	ENENMY_LV_1,
	ENEMY_LV_2,
	ENEMY_LV_3,
	LIFE_1,
	SKULL_X,
}

/// <summary>
/// Event, sound and pool key passed between the managers.
/// </summary>
public enum ESTATE
{
	NONE,

	// 사운드
	BUTTON,
	MENU_SOUND,
	CHANGE_BGM,
	BGM_SOUND_PAUSE,
	SINARIO,
	TYPING,
	CAMERA,
	WIN_SOUND,
	WIN_VOICE,
	LOOSE,
	LOOSE_SHOUT,
	SND_GOGOGO,
	RATING,
	IMPACT,
	ROCK_CRASH,
	ROCK_CRASH_BOMB,
	BOMB_EXPLODE,

	// 풀 오브젝트
	COIN,
	LIFE_1,
	INGAME_ITEM,
	GUAGE,
	LABEL_DMG,
	EXPLODE_BRICK,
	EXPLODE_SKULL,
	THORN_BY_SKUULX,
	MAKE_BOMB,
	SMALL_RING,
	SELECTED_PLAYER,
	HIT_PLAYER,

	// 코인
	COIN_BONUS_50,
	COIN_CONUS_100,
	COIN_BONUS_200,
	GET_COIN,

	// 게임 진행
	MAKE_BRICK,
	CLEAR_ALL_BY_BOMB,
	STAGE_SUCCESS_CLEAR,
	UPGRADE_CHECK,
	TUTORIAL_START,
	TUTORIAL_FINISH,
	GAME_PAUSE,
	GAME_PAUSE_CANCEL,
	LIFE_MINUS,
	LIFE_MINUS_BY_BOMB,
	PLAYER_HITED_BY_SKULLX,

	// 상점, 결제, 광고
	GET_COIN_500,
	GET_BONUS_BOMB,
	BUY_10000_COIN_SUCCESS,
	NO_ADS_SUCEESS,
	NO_ADS_FAIL,
	BUY_CHARACTER_1,
	BUY_CHARACTER_2,
	BUY_CHARACTER_3,
}

public enum eHeyzapState
{
	ADS_ONE,
	ADS_TWO,
}

//===============
// 텍스트 : 값이 언어 파일의 줄 번호
//===============

/// <summary>
/// Lines of Language/ItemShop_*.txt.
/// </summary>
public enum eTXT_ItemShop
{
	SHOP,
	ZOMBIES,
	NOADS,
	BUY_BOMB,
	BONUS_BOMB,
	OPTION,
	LANGUAGE,
	SOUND_ONOFF,
	GAMEDATA,
	SAVE,
	LOAD,
	DMG,
	SP,
	LV,
	YOU_NEED_MORE_COIN,
	BUY_099,
	BUY_2,
	EXCEED_WHATCH,
}

/// <summary>
/// Lines of Language/MainMenu_*.txt.
/// </summary>
public enum eTXT_MAINMENU
{
	EXIT_GAME,
	OK,
}

/// <summary>
/// Lines of Language/InGame_*.txt.
/// </summary>
public enum eTXT_InGame
{
	DESTROY_ESACPE,
	DMG,
	SP,
	LV,
	BUY_BOMB,
	YOU_NEED_COIN,
	YOU_NEED_LV_UP,
	TUTORIAL_MSG1,
}

/// <summary>
/// No stage list text is read through this enum.
/// </summary>
public enum eTXT_StageList
{
}

/// <summary>
/// Lines of Language/Sinario_*.txt: the prompt, then the four story pages.
/// </summary>
public enum eTXT_SINARIO
{
	TOUCH_SCREEN,
	ONE,
	TWO,
	THREE,
	FOUR,
}

//===============
// CSV 행 구조체
//===============

/// <summary>
/// One row of csv/CSVZombieInfo: a damage or speed level.
/// </summary>
public struct tagPlayerRow
{
	public int iLevel;
	public float FMovingSpeed;
	public float DmgValue;
	public int iNeedCoin;
	public int iLvStage;
}

/// <summary>
/// One row of csv/CSVZombieStageInfo.
/// </summary>
public struct tagPlayerStageRow
{
	public int iLevel;
	public float fStageSpeedLV;
	public int StageBrickHPLV;
}

/// <summary>
/// One row of csv/CSVZombieTalk.
/// </summary>
public struct tagPlayerTalkRow
{
	public int iLevel;
	public string strKorea;
	public string strEnglish;
}
