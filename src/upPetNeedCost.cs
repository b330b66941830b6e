using System;

/// <summary>
/// Upgrade cost of one pet (UiMgr.upPetCost): coins grow linearly, food and diamonds by costCliff.
/// </summary>
[Serializable]
public class upPetNeedCost
{
    public int coinBase;
    public int coinAddWithLevel;
    public int petFoodBase;
    public int diamondBase;
    public float costCliff;
    public int maxLevel;
}
