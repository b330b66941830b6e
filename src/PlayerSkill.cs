/*
 * Base for skill objects. It holds inspector-tuned cooldown, MP cost, fire timing, animation range
 * and movement settings, and in every LateUpdate it keeps the listed effect transforms pinned to
 * their follow transforms.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour
{
    #region Variable
    [Range(0, 1)]
    public float FireWithAnim;
    public float SkillCd;
    //技能消耗的魔法
    public int CostMp;
    public int CostMpUpWithLevel;
    public float FireTime;

    public RangeLoopAnimClass _rangeLoopAnim;

    protected float curFireTime;
    public float moveSpeed;
    public bool isAutoMove;

    public ShowEffect[] showEffects;

    protected Biont biont;
    #endregion

    void LateUpdate()
    {
        SetEffectsFollow();
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update movement, so the effects follow the current
    /// positions. Entries without followTF are skipped.
    /// </summary>
    public void SetEffectsFollow()
    {
        for (int i = 0; i < showEffects.Length; i++)
        {
            if (showEffects[i].followTF != null)
            {
                // The world position is copied first and the offset is then added to
                // localPosition, so localOffsetV3 is measured in the axes of targetTF's parent.
                showEffects[i].targetTF.position = showEffects[i].followTF.position;
                showEffects[i].targetTF.localPosition += showEffects[i].localOffsetV3;
            }
        }
    }
    #region Class
    [System.Serializable]
    public class RangeLoopAnimClass
    {
        public bool isRangeLoop;
        [Range(0, 1)]
        public float start;
        [Range(0, 1)]
        public float end;
    }
    [System.Serializable]
    public class ShowEffect
    {
        public Transform targetTF;
        public Transform followTF;
        public Vector3 localOffsetV3;
    }
    #endregion
}
