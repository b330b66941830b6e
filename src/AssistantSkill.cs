/*
 * Applies a passive skill value whenever its object is enabled, then switches the object off at
 * once, so each activation applies the effect a single time. For a Pet the value grows linearly
 * with the saved level of the selected pet and is passed on as the player's HP recovery.
 */
using UnityEngine;

public class AssistantSkill : PlayerSkill
{
    #region Variable
    public SelfType selfType;
    public SkillType skillType;
    public float baseNum;
    public float addNumWithLevel;
    float totalNum;
    #endregion

    #region MonoBehaviour
    void OnEnable()
    {
        if (selfType == SelfType.Pet)
        {
            // Example: baseNum 10, addNumWithLevel 2 and pet level 3 give 10 + 2 * 3 = 16.
            totalNum = baseNum + addNumWithLevel * Data.self.savePetLevels[Data.self.savePetI];
        }
        SetSkill(skillType, totalNum);
        // Because the object is turned off here, the next SetActive(true) runs OnEnable again and
        // reapplies the skill.
        gameObject.SetActive(false);
    }
    #endregion

    #region Custom
    void SetSkill(SkillType type, float Num)
    {
        switch (type)
        {
            case SkillType.RecoverHpWithMultiple:
                if (selfType == SelfType.Pet) Player.self.SetRecoverHp(totalNum);
                break;
        }
    }
    #endregion

    #region Class
    public enum SelfType
    {
        Player,
        Enemy,
        Pet
    }
    public enum SkillType
    {
        RecoverHpWithMultiple
    }
    #endregion
}
