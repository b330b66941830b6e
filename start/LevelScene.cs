using System;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The chapter scenes, registered for Application.LoadLevelAsync: a plain level (start, ground, the hero, a combat zone, a win
// point) and its camera; the boss chapter's zone is a boss zone; the endless chapter is one looping zone around the start.
public static partial class MenuScene
{
    static void RegisterLevels()
    {
        for (int i = 0; i < ChapterN; i++) { int k = i; Host.RegisterScene(i + 1, "Chapter" + (i + 1), () => Level(k)); }
        Host.RegisterScene(ChapterN + 1, EndlessScene, () => Level(-1));
    }

    // chapterI < 0 builds the endless chapter.
    static void Level(int chapterI)
    {
        var go = Go("Level");
        var t = go.transform;
        var start = Go("StartPoint", t);
        Box(At("Ground", t, 0, -0.5f, 50), new Vector3(10, 1, 120), false).layer = 10;
        if (chapterI < 0)
        {
            Add<AttackEndless>(Go("AttackEndless", t), "playerMoveSpeedBase", 5f, "addPlayerMoveSpeedWithLevel", 0.2f, "levelUpWaveNum", 3);
            Zone(t, "EndlessZone", 0, SceneModePoint.TargetEnum.KillBoss, 0, Wave("Enemy0", 2, 8), Wave("Enemy1", 3, 8));
        }
        else if (chapterI == BossChapterI) BossZone(t, 40);
        else
        {
            CombatZone(t, 40);
            WinPoint(t, 100);
            LevelProps(t);
        }
        if (chapterI == 0) { GameTeach(t, 0, 10, true); GameTeach(t, 1, 25, false); GameTeach(t, 2, 48, false); }
        // The hero placed at the start: an instance of the chosen hero's prefab (Data.players), followed by the camera.
        var player = (Player)UnityEngine.Object.Instantiate(Data.self.players[Data.self.curPlayerI], start.transform.position + Vector3.up, Quaternion.identity);
        CombatLevel(t, chapterI, player);
        var cam = CameraRoot();
        Set(cam.GetComponent<CameraMgr>(), "followTargetTF", player.transform);
        go.SetActive(true);
        cam.SetActive(true);
    }

    // An in-level tutorial trigger, above the ground so that only bodies passing through it touch it.
    static void GameTeach(Transform level, int i, float z, bool isStart)
    {
        Add<GameTeach>(Box(At("GameTeach" + i, level, 0, 1, z), new Vector3(10, 1.5f, 1), true), "gameTeachI", i, "isStartGameTeach", isStart);
    }

    static void WinPoint(Transform level, float z)
    {
        Box(At("WinPoint", level, 0, 1, z), new Vector3(10, 4, 1), true).AddComponent<WinPoint>();
    }

    static SceneModePoint CombatZone(Transform level, float z)
    {
        return Zone(level, "CombatZone", z, SceneModePoint.TargetEnum.KillAll, 0, Wave("Enemy0", 2, 5), Wave("Enemy1", 3, 5));
    }

    // The boss comes with the wave before LoopPoint (wave 0); the minion wave after it repeats until the boss dies.
    static SceneModePoint BossZone(Transform level, float z)
    {
        var zone = Zone(level, "BossZone", z, SceneModePoint.TargetEnum.KillBoss, 1, Wave("Boss", 1, 3), Wave("Enemy0", 2, 6));
        zone.bossAC = Ac("boss_come");
        return zone;
    }

    // A combat zone: the trigger (SceneModePoint joined with AttackModeBegin, a boss room when KillBoss), two doors that
    // rise out of the ground while the zone fights, and two spawn points.
    static SceneModePoint Zone(Transform level, string name, float z, SceneModePoint.TargetEnum target, int loopPoint, params SceneModePoint.Wave[] waves)
    {
        var go = Box(At(name, level, 0, 1, z), new Vector3(10, 4, 10), true);
        var t = go.transform;
        var doors = Arr(2, i =>
        {
            var d = Box(At("Door" + i, t, 0, -4, i == 0 ? -6 : 6), new Vector3(10, 4, 0.5f), false);
            d.layer = 10;
            return d.transform;
        });
        var spawns = Go("SpawnPoints", t).transform;
        for (int i = 0; i < 2; i++) Go("SpawnPoint" + i, spawns).AddComponent<SpawnPoint>().transform.localPosition = new Vector3(i == 0 ? -3 : 3, 0, 3);
        if (name != "EndlessZone") Add<AttackModeBegin>(go, "enemyWaveData", new AttackModeBegin.EnemyWaveData { isBoss = target == SceneModePoint.TargetEnum.KillBoss });
        return Add<SceneModePoint>(go, "DoorTFs", doors, "_doorEnum", SceneModePoint.DoorEnum.Move, "DoorMoveLocalY", 4f, "DoorMoveTime", 0.5f,
            "SpawnPointParentTF", spawns, "_TargetEnum", target, "LoopPoint", loopPoint, "waves", waves);
    }

    static SceneModePoint.Wave Wave(string enemy, int num, int nextTime)
    {
        return new SceneModePoint.Wave { Enemys = new[] { new SceneModePoint.EnemyClass { Obj = Enemies[enemy], Num = num } }, NextTime = nextTime };
    }

    // An enemy prefab's body: animator states in RunEnemy.StateType's order, a level table per enemy level (EnemyFight adds its fighting parts).
    static GameObject EnemyPrefab(string name)
    {
        var go = Prefab(name);
        go.layer = 9;
        go.tag = "NormalEnemy";
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        var a = Child(go, "Model").AddComponent<Animator>();
        a.AddState("Move", 1, "StateI", 0, true);
        a.AddState("Dead", 1, "StateI", 1);
        a.AddState("Attack", 1, "StateI", 2);
        a.AddState("Hurt", 0.3f, "StateI", 3);
        a.AddState("Skill", 1, "StateI", 4);
        a.AddState("Born", 1.5f, "StateI", 5);
        var skin = Child(go, "HurtSkin");
        skin.SetActive(false);
        bool boss = name == "Boss";
        return Add<RunEnemy>(go, "moveParentObj", Child(go, "Move"), "hurtSkinEffectTF", skin.transform,
            "levels", Arr(20, i => new RunEnemy.LevelClass { maxHp = (boss ? 3000 : 300) * (i + 1), coinNum = boss ? 10 : 2 })).gameObject;
    }
}

// The HUD's run bar (a marker per combat room between the start and the end, the hero's marker) and the waves counter
// on the combat layout.
public static partial class MenuScene
{
    static void HudProgress(GamePanel g)
    {
        var bar = Ui("RunProgress", g.transform);
        var bt = bar.transform;
        var room = Prefab("AttackRoom", true);
        room.AddComponent<Image>().sprite = Sp("run_room");
        Func<string, float, RectTransform> point = (n, x) => { var r = (RectTransform)Img(bt, n, "run_" + n.ToLower()).transform; r.localPosition = new Vector3(x, 0, 0); return r; };
        g.playerRunProgress = Add<PlayerRunProgress>(bar, "UIStartPoint", point("Start", -300), "UIEndPoint", point("End", 300), "AttackRoom", room,
            "PlayerSelf", (RectTransform)Img(bt, "PlayerMark", "run_player").transform, "AttackRoomParent", bt);
        var a = g.attackObj.transform;
        Add<AttackModeProgress>(g.attackObj, "waveText", Txt(a, "WaveText"), "levelUpRemindObj", Add<DelayHide>(Txt(a, "LevelUpRemind", "敌人变强了", false).gameObject, "delayTime", 2f).gameObject);
    }

    // Scene wiring of the end of a run (SetActive targets on the buttons): the win and dead panels lead back to the
    // chapter screen, the dead panel offers the gift panel (it is built with no bare close: that would leave a dead hero on the HUD).
    static void ChapterWiring(UiMgr ui)
    {
        UnityEngine.Events.UnityAction toCapters = () =>
        {
            ui.winPanel.gameObject.SetActive(false);
            ui.DeadPanelTF.gameObject.SetActive(false);
            ui.gamePanel.gameObject.SetActive(false);
            ui.capterPanel.gameObject.SetActive(true);
        };
        Btn(ui.winPanel.transform, "GoCapterBtn", toCapters, "返回章节");
        Btn(ui.DeadPanelTF, "GiftBtn", () => ui.giftPanel.gameObject.SetActive(true), "购买礼包复活");
        Btn(ui.DeadPanelTF, "GoCapterBtn", toCapters, "返回章节");
    }
}
