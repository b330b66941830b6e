/*
 * Runs an arena zone. When the player enters the trigger, StartAttackMode runs, with a boss
 * dialogue first for KillBoss, then switches to RunAttack, closes the doors and starts the attack.
 * Update then spawns waves at random spawn points on a timer and pauses while the game has ended,
 * the player is in AttackStart or the enemy count is at the chapter cap. KillAll stops spawning
 * after the last wave, and KillBoss wraps back to LoopPoint. Once spawning is over and no enemies
 * remain, play returns to Run, and StartSetPlayerCanControl later gives control back and reopens
 * the doors.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class SceneModePoint : MonoBehaviour
{
    #region Variable
    public Transform[] DoorTFs;
    public DoorEnum _doorEnum;
    public float DoorMoveLocalY;
    public float DoorMoveTime = 0.5f;
    public Transform SpawnPointParentTF;
    public TargetEnum _TargetEnum;
    public Enemy bossEnemy;
    public int LoopPoint;
    [FormerlySerializedAs("EnemyWaves")]
    public Wave[] waves;

    SpawnPoint[] spawnPoints;
    bool isModeStart;
    bool isModeStarting;
    float WaitTime;
    int CurWaveI;
    bool isSpawnOver;
    bool isModeOver;
    // The entry trigger on the same object, whose remaining waves the HUD shows.
    AttackModeBegin attackModeBegin;
    public AudioClip bossAC;
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        attackModeBegin = GetComponent<AttackModeBegin>();
        // There is one entry per direct child of SpawnPointParentTF, in child order. A child
        // without a SpawnPoint leaves a null entry.
        spawnPoints = new SpawnPoint[SpawnPointParentTF.childCount];
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            spawnPoints[i] = SpawnPointParentTF.GetChild(i).GetComponent<SpawnPoint>();
        }
    }
    void Update()
    {
        // While any of these hold, WaitTime does not count down, so reaching the enemy cap freezes
        // the wave timer.
        if (!isModeStart || isModeOver || Data.self.isGameOver || Data.self.isGameWin || Player.self.curStateType == Player.StateType.AttackStart || Data.self.curAttackModeEnemyNum >= ChapterMgr.self.maxEnemyNum) return;
        if (!isSpawnOver)
        {
            WaitTime -= TimeMgr.deltaTime;
            if (WaitTime <= 0)
            {
                if (CurWaveI < waves.Length)
                {
                    // With no preset boss, the wave at index LoopPoint - 1 spawns its first
                    // EnemyClass object as the boss and ignores Num and the other entries.
                    // Example: with LoopPoint 3, index 2 spawns the boss, and the wrap goes to 3,
                    // so this happens only once.
                    if (_TargetEnum == TargetEnum.KillBoss && bossEnemy == null && CurWaveI == LoopPoint - 1)
                    {
                        StartCoroutine(StartSetBoss(waves[CurWaveI].Enemys[0].Obj));
                    }
                    else
                    {
                        for (int i = 0; i < waves[CurWaveI].Enemys.Length; i++)
                        {
                            for (int j = 0; j < waves[CurWaveI].Enemys[i].Num; j++)
                            {
                                SpawnPoint spawnPoint = SetFindSpawnPoint();
                                // Each unit of Num picks its own random spawn point, so several
                                // enemies can share one point.
                                RunEnemy enemy = Data.self.objectPool.SetSpawn(waves[CurWaveI].Enemys[i].Obj, spawnPoint.ThisTF.position, Quaternion.identity, null, true).GetComponent<RunEnemy>();

                                // The spawn point's force is applied as an instant velocity
                                // change.
                                if (spawnPoint.ForceV3 != Vector3.zero) enemy.myRigidbody.AddForce(spawnPoint.ForceV3, ForceMode.VelocityChange);
                            }
                        }
                    }
                    // The wave timer is reloaded from the wave just spawned.
                    WaitTime = waves[CurWaveI].NextTime;
                    // Example: with 5 waves, spawning index 0 shows 5 and index 4 shows 1.
                    if (attackModeBegin != null) attackModeBegin.curConvertRemainWaveNum = waves.Length - CurWaveI;
                    CurWaveI++;
                }
                else
                {
                    // KillBoss never sets isSpawnOver here, so the waves from LoopPoint on repeat.
                    if (_TargetEnum == TargetEnum.KillBoss)
                    {
                        CurWaveI = LoopPoint;
                    }
                    else
                    {
                        isSpawnOver = true;
                    }
                }
            }
            else if (Data.self.curAttackModeEnemyNum <= 0)
            {
                // When every enemy is dead before the timer ends, the remaining wait is skipped
                // and the next wave spawns on the next frame.
                WaitTime = 0;
            }
        }
        else if (Data.self.curAttackModeEnemyNum <= 0 && Player.self.curStateType != Player.StateType.Skill )
        {
            // The mode ends only after the player leaves the Skill state. Control is taken away
            // now and restored by the coroutine.
            Data.self.curGameMode = GameMode.Run;
            UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.Run);
            Player.self.curIsDisControl = true;
            StartCoroutine(StartSetPlayerCanControl());
            // isModeOver makes every later Update return at once.
            isModeOver = true;
        }
   
    }
    void OnTriggerEnter(Collider other)
    {
        // The zone starts only once. Later trigger entries, also those during the boss dialogue, are
        // ignored.
        if (isModeStarting) return;
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            isModeStarting = true;
            StartCoroutine(StartAttackMode());
        }
    }
    
#endregion

    #region Custom
    IEnumerator StartAttackMode()
    {
        // The boss dialogue is awaited before isModeStart is set; isModeStarting keeps a repeat
        // trigger during it from starting this coroutine again.
        if (_TargetEnum == TargetEnum.KillBoss)
            yield return UiMgr.self.gamePanel.setPlayerDialogue(UiMgr.DialogueEnum.BossDia);
        isModeStart = true;
        if (attackModeBegin != null) attackModeBegin.curConvertRemainWaveNum = waves.Length;

        Data.self.curGameMode = GameMode.RunAttack;
        UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.RunAttack);
        if (bossEnemy != null) bossEnemy.enabled = true;

        for (int i = 0; i < DoorTFs.Length; i++)
        {
            if (_doorEnum == DoorEnum.Move)
                DoorTFs[i].DOLocalMoveY(DoorTFs[i].localPosition.y + DoorMoveLocalY, DoorMoveTime);
            else
                DoorTFs[i].gameObject.SetActive(true);
        }

        UiMgr.self.gamePanel.StartAttack();
        Player.self.SetAttackStartState();
    }

    /// <summary>
    /// Plays the boss sound and banner, then waits 1.5 scaled seconds before the boss appears.
    /// </summary>
    IEnumerator StartSetBoss(GameObject bossObj)
    {
        if (bossAC != null)
            Data.self.SetPlayEffectAC(bossAC);

        UiMgr.self.gamePanel.SetShowBossCome();
        yield return new WaitForSeconds(1.5f);
        SpawnPoint spawnPoint = SetFindSpawnPoint();
        // The boss is spawned with the last argument false and only activated after isBoss is set,
        // so the flag is already in place when its enable callbacks run.
        RunEnemy enemy = Data.self.objectPool.SetSpawn(bossObj, spawnPoint.ThisTF.position, Quaternion.identity, null, false).GetComponent<RunEnemy>();

        enemy.isBoss = true;
        enemy.gameObject.SetActive(true);
        if (spawnPoint.ForceV3 != Vector3.zero) enemy.myRigidbody.AddForce(spawnPoint.ForceV3, ForceMode.VelocityChange);
        enemy.SetUiBossHP();
    }

    /// <summary>
    /// int Random.Range excludes the upper bound, so any index from 0 to Length - 1 can be drawn,
    /// repeats included.
    /// </summary>
    public SpawnPoint SetFindSpawnPoint()
    {
        return spawnPoints[Random.Range(0, spawnPoints.Length)];
    }

    /// <summary>
    /// Waits 1 second, polls every 0.5 seconds while the player is in Skill, then waits 0.5 seconds
    /// more before showing the go-next prompt and handing back control.
    /// </summary>
    IEnumerator StartSetPlayerCanControl()
    {
        yield return new WaitForSeconds(1);
        while (Player.self.curStateType == Player.StateType.Skill) yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.5f);
        UiMgr.self.gamePanel.showGoNext();
        Player.self.curIsDisControl = false;

        for (int i = 0; i < DoorTFs.Length; i++)
        {
            // This reverses StartAttackMode: moved doors slide back down by DoorMoveLocalY and the
            // other kind are hidden again.
            if (_doorEnum == DoorEnum.Move)
                DoorTFs[i].DOLocalMoveY(DoorTFs[i].localPosition.y - DoorMoveLocalY, DoorMoveTime);
            else
                DoorTFs[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region Class
    [System.Serializable]
    public class Wave
    {
        public EnemyClass[] Enemys;
        /// <summary>
        /// NextTime is counted down against TimeMgr.deltaTime, so it is in the same units as
        /// TimeMgr time.
        /// </summary>
        public int NextTime;
    }

    [System.Serializable]
    public class EnemyClass
    {
        public GameObject Obj;
        public int Num;
    }

    public enum DoorEnum
    {
        Move,
        Light
    }

    public enum TargetEnum
    {
        KillAll,
        KillBoss
    }
    #endregion
}
