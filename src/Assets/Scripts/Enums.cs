// 터렛 종류. NONE = 빈 슬롯 (myData.turrets = new ETURRET[8] 이면 8칸 모두 비어 있음)
// 순서는 PlayerInfo 의 switch 들(LevelUp, GetMyTurretLevel ...) 과 Planet 의 프리팹 필드 순서를 따름
public enum ETURRET
{
    NONE = 0,
    NORMAL_SINGLE,
    NORMAL_MULTIPLE,
    DRILL,
    LASER,
    SHOVE,
    SPLASH,
    GUIDED_SINGLE,
    GUIDED_MULTIPLE,
    SMITE,
    SHOVEATTACK,    // 프리팹 없음 (레벨/보유 데이터만)
    MELEE,          // 프리팹 없음 (레벨/보유 데이터만)
    CROWDCONTROL,
    ICEROAD,
    GRAVITY,
    PASS,
    Y,
    PERCENT,
    AIREXPLOSION,
    AIRDOT,
    FLYTRAP,
    ALLKILL,
    AIRBOMB,
    MINE,
    FLAMETHROWER,
    ROTATELASER,
}

// 적 종류. 일반 적은 TYPE_01, 웨이브 보스는 TYPE_BOSS (Enemy.OnEnable)
public enum EENEMYTYPE
{
    TYPE_01 = 0,
    TYPE_02,
    TYPE_03,
    TYPE_04,
    TYPE_05,
    TYPE_BOSS,
    UNIQUEBOSS,
}

// 게임 모드. 기본값(0) = 일반 모드
public enum EGAMEMODE
{
    NORMALMODE = 0,
    INFINITYMODE,
}
