/*
 * Tweens the skill panel's anchored position to EndPos to show it, or to InitPos to hide it, over
 * moveSpeed seconds with a cubic ease-in.
 */
using UnityEngine;
using DG.Tweening;

public class SkillBtnMove : MonoBehaviour {

    public RectTransform SkillRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;

    public void ShowThisTF()
    {
        SkillRTF.DOAnchorPos3D(EndPos, moveSpeed, false).SetEase(Ease.InCubic);
    }

    public  void hideThisTF()
    {
        SkillRTF.DOAnchorPos3D(InitPos, moveSpeed, false).SetEase(Ease.InCubic);
    }
}
