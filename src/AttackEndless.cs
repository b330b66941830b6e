using System;
using UnityEngine;

/// <summary>
/// Controller of the endless chapter: the waves cleared in this run, the enemy level they raise
/// (one per levelUpWaveNum cleared waves) and the hero's speed rule (base plus a step per enemy level).
/// </summary>
public class AttackEndless : MonoBehaviour
{
    public float playerMoveSpeedBase;
    public float addPlayerMoveSpeedWithLevel;
    public int levelUpWaveNum;
    [NonSerialized] public int curConvertWaveNum;
    bool isWaveLive;

    void Awake()
    {
        Data.self.curAttackEndless = this;
    }

    /// <summary>
    /// A wave counts as cleared when the field empties after enemies came; a count past the saved
    /// best is saved with its hero.
    /// </summary>
    void Update()
    {
        if (Data.self.curAttackModeEnemyNum > 0)
            isWaveLive = true;
        else if (isWaveLive)
        {
            isWaveLive = false;
            curConvertWaveNum++;
            if (curConvertWaveNum % levelUpWaveNum == 0)
            {
                // Enemies spawned from now on take the new level; the hero speeds up and the HUD reminds.
                Data.self.curEnemyLevelI++;
                Player.self.curMoveSpeed = playerMoveSpeedBase + addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
                UiMgr.self.gamePanel.attackObj.GetComponent<AttackModeProgress>().levelUpRemindObj.SetActive(true);
            }
            if (curConvertWaveNum > Data.self.saveAttackEndlessConvertWaveNum)
            {
                Data.self.saveAttackEndlessConvertWaveNum = curConvertWaveNum;
                Data.self.saveAttackEndlessPlayerI = Data.self.curPlayerI;
                Data.self.SetSaveData();
            }
        }
    }
}
