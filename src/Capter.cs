using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chapter map of the chapter screen: one button per main chapter, open up to the highest unlocked
/// one. A chosen chapter is started from the pet screen, which reads capterPanel.selectLevel.
/// </summary>
public class Capter : MonoBehaviour
{
    public Button[] chapterBtns;
    public SelectPetPanel selectPetPanel;
    // Main chapter whose boss drops feathers and pet food.
    public int bossChapterI;

    void Awake()
    {
        for (int i = 0; i < chapterBtns.Length; i++)
        {
            int num = i;
            chapterBtns[i].onClick.AddListener(() => SetSelectChapter(num));
        }
    }

    void OnEnable()
    {
        int maxChapterI = Data.self.GetMaxUnlockChapterI();
        for (int i = 0; i < chapterBtns.Length; i++)
            chapterBtns[i].interactable = i <= maxChapterI;
    }

    public void SetSelectChapter(int chapterI)
    {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
        UiMgr.self.capterPanel.selectLevel = chapterI;
        selectPetPanel.gameObject.SetActive(true);
    }

    public IEnumerator StartSelectChapter(int chapterI)
    {
        yield return ChapterMgr.self.SetLoadMainChapter(chapterI);
        UiMgr.self.gamePanel.gameObject.SetActive(true);
        UiMgr.self.gamePanel.playerRunProgress.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the chapter screen with the boss chapter chosen, once it is unlocked.
    /// </summary>
    public void goBossChapter()
    {
        UiMgr.self.capterPanel.gameObject.SetActive(true);
        if (bossChapterI <= Data.self.GetMaxUnlockChapterI())
            SetSelectChapter(bossChapterI);
    }
}
