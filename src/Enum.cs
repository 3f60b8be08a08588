/// <summary>
/// Shared enums for game state, body and collision parts, arrow, bow, character and enemy types,
/// and shop, screen, mode, item, skin and touch states. Some enums carry explicit values, so casts
/// to and from int give fixed results.
/// </summary>
public enum GAME_STATE
{
    PLAYING,
    PAUSE,
    LOSE,
    WIN,
    TUTORIAL,
    IDLE
}

/// <summary>
/// Values run from 0 to 11 in declaration order, with Null as 11.
/// </summary>
public enum BodyIndex
{
    Head = 0,
    LeftArm = 1,
    LeftHand = 2,
    RightArm = 3,
    RightHand = 4,
    Body = 5,
    LefLeg = 6,
    LeftLegBot = 7,
    RightLeg = 8,
    RightLegBot = 9,
    Foot = 10,
    Null = 11
}

public enum TYPE_ARROW
{
    Default,
    Freeze,
    Fire,
    Explosion,
    Posion,
    Null,
};

/// <summary>
/// Default and Bow2 both equal 0, so they compare equal, and the name printed for value 0 may be
/// either one.
/// </summary>
public enum BowType
{
    Default = 0,
    Bow2 = 0,
    Freeze_Bow = 1,
    Fire_Bow = 2,
    Exploision_Bow = 3,
    Poision_Bow = 4
}

public enum CHAR_TYPE
{
    PLAYER,
    ENEMY,
}

public enum CHAR_STATE
{
    DEAD,
    LAUCH_ARROW,
    IDLE,
    FIRE,
    FREEZE,
    POSION
}

/// <summary>
/// LIMIT comes last, so its value, 3, equals the number of enemy types before it.
/// </summary>
public enum TYPE_ENEMY
{
    ARCHER,
    TANKER,
    MAGIC,
    LIMIT

}

public enum TYPE_COLLISION
{


    HEAD,
    LEFT_ARM,
    LEFT_HAND,
    LEFT_HAND1,
    LEFT_FINGER,
    RIGHT_ARM,
    RIGHT_HAND,
    RIGHT_HAND1,
    RIGHT_FINGER,
    BODY,

    RIGHT_LEG,
    RIGHT_LEG_BOT,
    RIGHT_FOOT,
    LEFT_LEG,
    LEFT_LEG_BOT,
    LEFT_FOOT,
    NULL
};

public enum ScreenType
{
    Landscape,
    Portrait
}

public enum GameMode
{
    OnePlayer,
    TwoPlayer,
    Multi
}

/// <summary>
/// Apple starts at 1, so default(ItemType), which is 0, matches no named item. Limit follows Shield
/// and is 9.
/// </summary>
public enum ItemType
{
    Apple = 1,
    ArmorHead1 = 2,
    ArmorHead2 = 3,
    ArmorHead3 = 4,
    ArmorHead4 = 5,
    ArmorHead5 = 6,
    ArmorHead6 = 7,
    Shield = 8,
    Limit,
}

public enum SkinType
{
    Char1,
    Char2,
    Char3,
    Char4,
    Char5,
    Char6
}

public enum ElementShopState
{
    Lock,
    UnLock,
    Activated,
    LockHighLight,
    UnLockHighLight,
    ActivateHighLight
}

public enum TouchState
{
    TouchUp,
    TouchDown,
    TouchMove,
    Idle
}
