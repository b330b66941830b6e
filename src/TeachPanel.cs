using System;
using UnityEngine;

/// <summary>
/// Tutorial overlay. A tutorial is a row of step objects shown one at a time; a step moves on when
/// the action it asks for reports back through SetCheckAndNextTeach, and the overlay closes after
/// the last step. Starting a tutorial restarts it from its first step.
/// </summary>
public class TeachPanel : MonoBehaviour
{
    public enum TeachEnum
    {
        Start,
        SecondCapter,
        Game,
        WingExperience
    }

    [Serializable]
    public class Teach
    {
        public TeachEnum teachEnum;
        public GameObject[] steps;
    }

    public Teach[] teaches;
    Teach curTeach;
    int curStepI;

    public void SetStartTeach(TeachEnum teach)
    {
        curTeach = null;
        for (int i = 0; i < teaches.Length; i++)
        {
            for (int j = 0; j < teaches[i].steps.Length; j++)
                teaches[i].steps[j].SetActive(false);
            if (teaches[i].teachEnum == teach)
                curTeach = teaches[i];
        }
        if (curTeach == null)
            return;
        curStepI = 0;
        gameObject.SetActive(true);
        SetShowStep();
    }

    /// <summary>
    /// Only the running tutorial moves on; a report for any other is ignored.
    /// </summary>
    public void SetCheckAndNextTeach(TeachEnum teach)
    {
        if (curTeach == null || curTeach.teachEnum != teach)
            return;
        curStepI++;
        SetShowStep();
    }

    void SetShowStep()
    {
        for (int i = 0; i < curTeach.steps.Length; i++)
            curTeach.steps[i].SetActive(i == curStepI);
        if (curStepI >= curTeach.steps.Length)
        {
            curTeach = null;
            gameObject.SetActive(false);
        }
    }
}
