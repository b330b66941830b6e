/*
 * Shows wave progress during attack play. In Main mode it shows the waves remaining and turns
 * itself off once none remain; in any other mode it shows the waves completed in endless play. The
 * text is rewritten only when the number changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackModeProgress : MonoBehaviour
{
    public Text waveText;
    int curUIConvertWaveNum;
    public GameObject levelUpRemindObj;

    void OnEnable()
    {
        levelUpRemindObj.SetActive(false);
        // Reset to 0 so that the first nonzero value rewrites the text. In endless mode the text
        // stays empty until at least one wave is completed.
        curUIConvertWaveNum = 0;
        waveText.text = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Data.self.curChapterMode == ChapterMode.Main)
        {
            if (Data.self.curAttackModeBegin.curConvertRemainWaveNum > 0)
            {
                if (curUIConvertWaveNum != Data.self.curAttackModeBegin.curConvertRemainWaveNum)
                {
                    curUIConvertWaveNum = Data.self.curAttackModeBegin.curConvertRemainWaveNum;
                    waveText.text = "剩余波数:" + curUIConvertWaveNum;
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (curUIConvertWaveNum != Data.self.curAttackEndless.curConvertWaveNum)
            {
                curUIConvertWaveNum = Data.self.curAttackEndless.curConvertWaveNum;
                waveText.text = "完成波数:" + curUIConvertWaveNum;
            }
        }
    }
}
