using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD. runObj and attackObj hold the parts shown while running and in a combat zone;
/// the hint objects are shown once per call and hide themselves (e.g. with DelayHide).
/// </summary>
public class GamePanel : MonoBehaviour
{
    public GameObject runObj, attackObj;
    public GameObject attackStartObj, goNextObj, bossComeObj, killBossObj;
    public GameObject bossHpObj;
    public Image bossHpIma;
    // One dialogue object per UiMgr.DialogueEnum value, shown for dialogueTime seconds.
    public GameObject[] dialogueObjs;
    public float dialogueTime = 2;
    public Image headIma;
    public Sprite[] headSprites;
    public Image skillCdIma;
    public Button buyPlayer2Btn;
    // The run bar of a main chapter: hidden by its own Awake, shown once the chapter starts.
    public PlayerRunProgress playerRunProgress;

    void OnEnable()
    {
        UiMgr.self.UiPos.Add(LogUiPos.GamePanel);
        bossHpObj.SetActive(false);
        SetHead(Data.self.curPlayerI);
        SetSkillCD();
        SetChangeGamePanel(Data.self.curGameMode);
    }

    void OnDisable()
    {
        playerRunProgress.gameObject.SetActive(false);
        if (UiMgr.self.UiPos.Count >= 1)
            UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
    }

    public void SetChangeGamePanel(GameMode gameMode)
    {
        runObj.SetActive(gameMode == GameMode.Run);
        attackObj.SetActive(gameMode == GameMode.RunAttack);
    }

    public void StartAttack()
    {
        attackStartObj.SetActive(true);
    }

    public void showGoNext()
    {
        goNextObj.SetActive(true);
    }

    public void SetShowBossCome()
    {
        bossComeObj.SetActive(true);
    }

    public void SetShowKillBoss()
    {
        bossHpObj.SetActive(false);
        killBossObj.SetActive(true);
    }

    /// <summary>
    /// An overkill ratio below 0 shows an empty bar.
    /// </summary>
    public void setShowBossHp(float hpRatio)
    {
        bossHpObj.SetActive(true);
        bossHpIma.fillAmount = Math.Max(0, hpRatio);
    }

    public IEnumerator setPlayerDialogue(UiMgr.DialogueEnum dialogue)
    {
        GameObject dialogueObj = dialogueObjs[(int)dialogue];
        dialogueObj.SetActive(true);
        yield return new WaitForSeconds(dialogueTime);
        dialogueObj.SetActive(false);
    }

    public void SetHead(int playerI)
    {
        headIma.sprite = headSprites[playerI];
    }

    /// <summary>
    /// A hero that has just come in starts with its skill ready.
    /// </summary>
    public void SetSkillCD()
    {
        skillCdIma.fillAmount = 0;
    }
}
