using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Chapter tables and chapter loading. It is kept across scene loads, as Data and UiMgr are,
/// because the chapter scenes read it.
/// </summary>
public class ChapterMgr : MonoBehaviour
{
    public static ChapterMgr self;

    [Serializable]
    public class Chapter
    {
        public enum ThingType
        {
            Coin,
            Diamond,
            Feather,
            PetFood
        }

        public string sceneName;
        public int enemyLevelI;
        // Recommended fighting power; below it the pet screen suggests getting stronger first.
        public int needPowerNum;
        public WinGain[] winGains;
    }

    /// <summary>
    /// One win reward, rolled from minNum to maxNum - 1.
    /// </summary>
    [Serializable]
    public class WinGain
    {
        public Chapter.ThingType thingType;
        public int minNum;
        public int maxNum;
    }

    public Chapter[] mainChapters;
    public Chapter attackEndlessChapter;
    // Cap on live enemies in a combat zone.
    public int maxEnemyNum;
    public LoadPanel loadPanel;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    public IEnumerator SetLoadMainChapter(int chapterI)
    {
        Data.self.curChapterI = chapterI;
        Data.self.curChapterMode = ChapterMode.Main;
        yield return SetLoadChapter(mainChapters[chapterI]);
    }

    public IEnumerator SetLoadAttackEndlessChapter()
    {
        Data.self.curChapterMode = ChapterMode.AttackEndless;
        yield return SetLoadChapter(attackEndlessChapter);
    }

    /// <summary>
    /// A run starts in Run mode with no live enemy and no result; the load panel shows the progress.
    /// </summary>
    IEnumerator SetLoadChapter(Chapter chapter)
    {
        Data.self.curEnemyLevelI = chapter.enemyLevelI;
        Data.self.curGameMode = GameMode.Run;
        Data.self.curAttackModeEnemyNum = 0;
        Data.self.isGameOver = false;
        Data.self.isGameWin = false;
        loadPanel.gameObject.SetActive(true);
        yield return loadPanel.StartLoadScene(chapter.sceneName);
    }
}
