/// <summary>
/// Result of Data.SetUsePetFood and Data.SetUseWingDeb: Fail means pet food or feathers are short, NotEnough means coins are short.
/// </summary>
public enum consumeType
{
    Success = 0,
    NotEnough = 1,
    Fail = 2
}

/// <summary>
/// Currency of a ConsumeLog.
/// </summary>
public enum logConsumptionType
{
    Diamond = 1,
    Gold = 2
}

/// <summary>
/// Reason of a ConsumeLog; upgrades are 4, as the hero and wing upgrades write it.
/// </summary>
public enum logReasonType
{
    PetUp = 4
}

/// <summary>
/// PageLog.type.
/// </summary>
public enum PageLogType
{
    Click = 2
}
