/// <summary>
/// 活动要打开的UI位置
/// </summary>
public enum ActivityUiPos
{
    slectRole = 1,
    wingUp = 2,
    selectCapter = 3
}

/// <summary>
/// 自动释放模式
/// </summary>
public enum AutoDestroyMode
{
    None,
    RecycleOrDestroy,
    Hide,
}

/// <summary>
/// 章节种类
/// </summary>
public enum ChapterMode
{
    Main,
    AttackEndless
}
/// <summary>
/// 装备种类
/// </summary>
public enum EquipType
{
    Weapon,
    Wing,
    Pet
}

public enum secondSureType
{
    Gold,
    Diamond,
    Shield
}

public enum trapType
{
    groundTrap,
    elevlatorU,
    elevatorD,
    door
}
