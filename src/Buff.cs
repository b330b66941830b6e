using System;

/// <summary>
/// One stat bonus of a pet or wing stage; Data.GetBuffTotalNum gives its value at a level.
/// </summary>
[Serializable]
public class Buff
{
    public enum Type
    {
        MaxHp,
        Attack,
        Critical,
        Defense
    }
    public Type type;
    public float baseNum;
    public float addWithLevel;
}
