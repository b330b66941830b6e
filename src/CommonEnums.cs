/*
 * Declares shared enums with explicit integer values, so code can cast them to and from int.
 * LogUiPos starts at 1, so its default value 0 matches none of its members; the other three enums
 * start at 0.
 */
using UnityEngine;


public enum GameMode
{
    Run = 0,
    RunAttack = 1,
    Attack = 2
}

public enum ChannelType
{
    General = 0,
    _360 = 1,
    BaiDu = 2,
    XiaoMi = 3,
    UUC = 4,
}

public enum LogUiPos
{
    Start = 1,
    SelectRole = 2,
    WeaponUp = 3,
    SelectCapter = 4,
    WingUp = 5,
    gamePause = 6,
    Dead = 7,
    GamePanel = 8,
    Pet = 9,
    VipHonour = 10,
    Shop = 11,
    Player1Pack = 12,
    Win = 13,
    Player1Shop = 14,
    Player2Pack = 15,
    Player2Shop = 16,
    PetPack = 17,
}

public enum achieveType
{
    Coin = 0,
    Diamond = 1,
    Shield = 2,
    Player = 3,
    Wing = 4,
    Pet = 5,
    PetFood = 6,
    Feather=7,
}
