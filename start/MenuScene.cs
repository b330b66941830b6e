/*
 * Builds the whole menu scene in code, in a fixed order: level and combat registration first, then
 * the Data root with its ChapterMgr, an object pool and a UI pool, the canvas and the camera rig,
 * and finally each root is switched on. The table builders derive every stat from a row index with
 * small linear formulas. The count constants therefore set both how many prefabs are made and how
 * many table rows line up with them. Model gives every hero, pet and UI model the same animator
 * state list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The menu scene as its scene file would hold it: managers, tables, pools, the UI canvas and its panels.
// Objects are built inactive with their inspector values, then the roots wake in order: Data, pools, UiMgr, the rest.
public static partial class MenuScene
{
    /// <summary>
    /// BossChapterI is a zero-based chapter index, so index 2 builds the scene "Chapter3", and only
    /// that chapter adds feather and pet food gains.
    /// </summary>
    public const int HeroN = 3, WeaponN = 5, WingN = 5, PetN = 5, ChapterN = 5, AiN = 10, BossChapterI = 2;
    public const string EndlessScene = "AttackEndless";
    public static readonly string[] HeroNames = { "勇士", "拿瓦", "雅塔莱斯" };
    public static readonly string[] WingNames = { "天使之翼", "烈焰之翼", "寒冰之翼", "雷霆之翼", "暗影之翼" };
    /// <summary>
    /// One text per pet index, handed to UiMgr.petSkills in Tables, so the five entries line up
    /// with PetN.
    /// </summary>
    public static readonly string[] PetSkills = { "每隔一段时间为英雄恢复生命", "攻击时有几率造成额外伤害", "提高英雄的暴击率", "为英雄抵挡部分伤害", "召唤闪电攻击周围敌人" };

    static Transform C;
    static AttackEndlessRank rank;

    public static void Build()
    {
        RegisterLevels();
        CombatPrefabs();
        var data = DataRoot(out var chapterMgr);
        // LevelTargets receives the combat targets, and its result becomes the object pool's whole
        // target list.
        var objectPool = PoolRoot("ObjectPool", false, LevelTargets(CombatTargets()));
        // Each hurt-number prefab is built once and used twice: as a UI pool target with five
        // pre-spawned copies, and as a Data field. Green is used for normal hurt and red for
        // critical hurt.
        GameObject hurt = UiNumber("UIHurtNum", UiMgr.NumSpriteEnum.Green), crit = UiNumber("UICritHurtNum", UiMgr.NumSpriteEnum.Red);
        var uiPool = PoolRoot("UIPool", true, Target(hurt, 5), Target(crit, 5));
        Set(data, "objectPool", objectPool, "uiPool", uiPool, "uiHurtNumObj", hurt, "uiCritHurtNumObj", crit);
        var ui = CanvasRoot();
        // rank is read here, after CanvasRoot has run, so Data gets whatever the field holds at
        // this point rather than its value from before the canvas was built.
        Set(data, "attackEndlessRank", rank);
        Txt(data.updateGame.transform, "Text", "更新包下载中......");
        // The canvas is still inactive until the end of Build, so the search must include inactive
        // children; without true, Unity skips inactive objects and this would find nothing.
        chapterMgr.loadPanel = ui.GetComponentInChildren<LoadPanel>(true);
        var cam = CameraRoot();
        data.gameObject.SetActive(true);
        objectPool.gameObject.SetActive(true);
        uiPool.gameObject.SetActive(true);
        ui.gameObject.SetActive(true);
        cam.SetActive(true);
    }

    static Data DataRoot(out ChapterMgr chapterMgr)
    {
        var go = Go("Data");
        var t = go.transform;
        // Layers 8, 9 and 10 are player, enemy and scene, and each mask is the single bit of its
        // layer, e.g. 1 << 9 = 512 for enemies. Hero sets go.layer = 8, so a layer change here
        // must be made there too. The players, pets and normalWings arrays are filled by the table
        // builders below, sized by HeroN, PetN and WingN.
        var data = Add<Data>(go, "channelType", ChannelType.General, "playerLayer", 8, "enemyLayer", 9, "sceneLayer", 10,
            "playerLayerMask", (LayerMask)(1 << 8), "enemyLayerMask", (LayerMask)(1 << 9), "sceneLayerMask", (LayerMask)(1 << 10),
            "effectAS", Go("EffectAS", t).AddComponent<AudioSource>(), "bgAS", Go("BgAS", t).AddComponent<AudioSource>(), "speakAS", Go("SpeakAS", t).AddComponent<AudioSource>(),
            "updateGame", Go("UpdateGame", t, false).AddComponent<UpdateGame>(), "build", new Data.Build { isWWW = true },
            "minNeedUpdateChapterI", 3, "willUpdateVersion", 1, "UpdateAddress", "http://127.0.0.1:8642/update.pack",
            "players", Arr(HeroN, Hero), "pets", Arr(PetN, PetPrefab), "normalWings", Arr(WingN, Wing), "skillNum", 3);
        Go("TimeMgr", t).AddComponent<TimeMgr>();
        Go("Logment", t).AddComponent<Logment>();
        Go("Payment", t).AddComponent<Payment>();
        Go("ReadData", t).AddComponent<ReadData>();
        Go("AldeniaSDKMgr", t).AddComponent<AldeniaSDKMgr>();
        // The endless chapter gets an empty winGains array rather than null, and enemy level index
        // 0.
        chapterMgr = Add<ChapterMgr>(Go("ChapterMgr", t), "mainChapters", Arr(ChapterN, Chapter), "maxEnemyNum", 6,
            "attackEndlessChapter", new ChapterMgr.Chapter { sceneName = EndlessScene, enemyLevelI = 0, winGains = new ChapterMgr.WinGain[0] });
        return data;
    }

    static Pool PoolRoot(string name, bool ui, params object[] targets)
    {
        var go = Go(name, null, true, ui);
        // Only the UI pool gets a Canvas, so pooled hurt numbers have a canvas above them.
        if (ui) go.AddComponent<Canvas>();
        // Both pools are marked to persist across scene loads. Pre-spawning starts after 0.5 and
        // makes 3 objects per frame.
        return Add<Pool>(go, "isDontDestroyOnLoad", true, "preSpawnDelaytime", 0.5f, "preSpawnNumWithFrame", 3, "targets", targets);
    }

    /// <summary>
    /// Builds one entry of the type that Pool.targets holds, as looked up by Elem, with its prefab
    /// and pre-spawn count.
    /// </summary>
    static object Target(GameObject prefab, int n) { return New(Elem(typeof(Pool), "targets"), "Obj", prefab, "preSpawnNum", n); }

    static GameObject UiNumber(string name, UiMgr.NumSpriteEnum color)
    {
        var go = Prefab(name, true);
        var hurt = Child(go, "HurtNum");
        hurt.AddComponent<RectTransform>();
        // Four Num images sit under the RectTransform HurtNum, one per shown sprite slot. The
        // number shows for 0.5, fades over 0.3 and moves 30 across and 60 up.
        Add<UINumber>(go, "NumImage", Arr(4, i => Child(hurt, "Num" + i).AddComponent<Image>()), "color", color, "hurtNum", hurt.transform,
            "showTime", 0.5f, "deadTime", 0.3f, "Xmove", 30f, "Ymove", 60f);
        return go;
    }

    static GameObject CameraRoot()
    {
        var go = Go("CameraMgr");
        var parent = Go("CameraParent", go.transform);
        var main = Go("MainCamera", parent.transform);
        // The tag lets Camera.main find this camera; the skill camera starts inactive.
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        var skill = Go("SkillCamera", parent.transform, false);
        skill.AddComponent<Camera>();
        // attachV3 (0, 6, -8) keeps the camera 6 above and 8 behind its target.
        Add<CameraMgr>(go, "cameraParentTF", parent.transform, "mainCameraTF", main.transform, "skillCameraTF", skill.transform,
            "attachV3", new Vector3(0, 6, -8), "maxFollowLimitY", 2f, "cameraMove", 5f);
        return go;
    }

    // Tables: heroes and their weapons, pets, wings, costs and chapters.
    static Player Hero(int i)
    {
        var go = Prefab("Hero" + i);
        go.layer = 8;
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        Model(Child(go, "Model"));
        HeroFight(go);
        // Stats grow with hero and weapon index. For hero 1, maxHpBase = 1200 and
        // maxHpAddWithLevel = 60. Its weapon 2 has attackBase 50 + 10 + 80 = 140,
        // attackAddWithLevel 9 and critRateBase 0.04.
        return Add<Player>(go, "id", i, "maxHpBase", 1000 + 200 * i, "maxHpAddWithLevel", 50 + 10 * i, "weapons", Arr(WeaponN, w => new Player.Weapon
        {
            attackBase = 50 + 10 * i + 40 * w, attackAddWithLevel = 5 + 2 * w, critRateBase = 0.02f + 0.01f * w, critRateAddWithLevel = 0.002f
        }));
    }

    static Animator Model(GameObject go)
    {
        var a = go.AddComponent<Animator>();
        // Idle and Show1 to Show4 use no StateI value. Run to Win carry StateI values 0 to 5 in
        // order, so each value names one state.
        a.AddState("Idle", 1, null, 0, true);
        for (int k = 1; k <= 4; k++) a.AddState("Show" + k, 1.5f, k.ToString());
        a.AddState("Run", 1, "StateI", 0, true);
        a.AddState("AttackStart", 0.5f, "StateI", 1);
        a.AddState("Attack", 1, "StateI", 2, true);
        a.AddState("Skill", 1, "StateI", 3);
        a.AddState("Dead", 1, "StateI", 4);
        a.AddState("Win", 1, "StateI", 5, true);
        return a;
    }

    /// <summary>
    /// Indexed by pet number, so it needs PetN rows; the last pet gets two buffs.
    /// </summary>
    static readonly Buff.Type[][] PetBuffs = { new[] { Buff.Type.MaxHp }, new[] { Buff.Type.Attack }, new[] { Buff.Type.Critical }, new[] { Buff.Type.Defense }, new[] { Buff.Type.MaxHp, Buff.Type.Attack } };

    static Buff NewBuff(Buff.Type type, float scale)
    {
        // Base amounts are 200 for MaxHp, 30 for Attack, 0.01 for Critical and 20 for any other
        // type. Per-level growth is a tenth of the scaled base: Attack at scale 1 gives 30 and 3.
        float b = type == Buff.Type.MaxHp ? 200 : type == Buff.Type.Attack ? 30 : type == Buff.Type.Critical ? 0.01f : 20;
        return new Buff { type = type, baseNum = b * scale, addWithLevel = b * scale / 10 };
    }

    static Pet PetPrefab(int i)
    {
        var go = Prefab("Pet" + i);
        Model(Child(go, "Model"));
        PetFight(go, i);
        return Add<Pet>(go, "buffs", Arr(PetBuffs[i].Length, k => NewBuff(PetBuffs[i][k], 1)));
    }

    static Data.NormalWing Wing(int i)
    {
        // The scale uses float division, so wing 1 gets 1.5 rather than 1. Wing 3 (scale 2.5)
        // gives MaxHp 500, +50 per level, and Defense 50, +5, over one stage of 10 levels.
        return new Data.NormalWing { _stages = new[] { new Data.WingStage { maxLevel = 10, _buffs = new[] { NewBuff(Buff.Type.MaxHp, 1 + i / 2f), NewBuff(Buff.Type.Defense, 1 + i / 2f) } } } };
    }

    static ChapterMgr.Chapter Chapter(int i)
    {
        var gains = new System.Collections.Generic.List<ChapterMgr.WinGain>
        {
            new ChapterMgr.WinGain { thingType = ChapterMgr.Chapter.ThingType.Coin, minNum = 300 + 200 * i, maxNum = 500 + 200 * i },
            new ChapterMgr.WinGain { thingType = ChapterMgr.Chapter.ThingType.Diamond, minNum = 2 + i, maxNum = 6 + i }
        };
        if (i == BossChapterI)
        {
            gains.Add(new ChapterMgr.WinGain { thingType = ChapterMgr.Chapter.ThingType.Feather, minNum = 5, maxNum = 11 });
            gains.Add(new ChapterMgr.WinGain { thingType = ChapterMgr.Chapter.ThingType.PetFood, minNum = 10, maxNum = 21 });
        }
        // Chapter 0 gives scene "Chapter1", 300 to 500 coins, 2 to 6 diamonds and needPowerNum
        // 1000; each later chapter adds 200 coins to both bounds, 1 diamond to both bounds and 600
        // power.
        return new ChapterMgr.Chapter { sceneName = "Chapter" + (i + 1), enemyLevelI = i, needPowerNum = 1000 + 600 * i, winGains = gains.ToArray() };
    }

    static void Tables(UiMgr ui)
    {
        ui.PlayerProperty = Arr(HeroN, i => new UiMgr.PlayerPropertyClass
        {
            RoleMaxlevel = 30, maxDefenseBase = 50 + 10 * i, DefenseAddWithLevel = 5, SkillHurtBase = 200 + 50 * i, SkillHurtAddWithLevel = 20,
            WeaponProperty = Arr(WeaponN, w => new UiMgr.WeaponPropertyClass { arpBase = 10 * w, arpAddWithLevel = 1 })
        });
        ui.upPetCost = Arr(PetN, i => new upPetNeedCost { coinBase = 500, coinAddWithLevel = 100, petFoodBase = 10, diamondBase = 20, costCliff = 1.5f, maxLevel = 10 });
        // One cost row per hero, each with a row per weapon. Weapon 4 costs 1100 coins, +300 per
        // level, and 250 jewels to advance.
        ui.weaponUpCost = Arr(HeroN, i => new UiMgr.WeaponUpCost { Cost = Arr(WeaponN, w => new UiMgr.WeaponCost { CoinBase = 300 + 200 * w, CoinAddWithLevel = 100 + 50 * w, advanceNeedJewel = 50 + 50 * w }) });
        ui.wingUpCost = Arr(WingN, i => new UiMgr.WingUpCost { wingStageCost = new[] { new UiMgr.WingStageCost
        {
            CoinBase = 1000 + 200 * i, CoinAddWithLevel = 200, WingDebsCost = 5, WingDebsAddWithLevel = 2, diamondBase = 20, diamondAddWithLevel = 5
        } } });
        ui.petSkills = PetSkills;
        // Ten sprites per colour, indexed 0 to 9 by k.
        ui.greenNumSprites = Arr(10, k => Sp("num_green_" + k));
        ui.redNumSprites = Arr(10, k => Sp("num_red_" + k));
        ui.upGradeAudioClip = Ac("upgrade");
        ui.uiBackBtnAudioClip = Ac("ui_back");
        ui.gameBgAudioClip = Ac("game_bg");
        ui.uiBtnAudioClip = Arr(3, k => Ac("ui_btn_" + k));
        ui.petAudioClip = Arr(PetN, k => Ac("pet_voice_" + k));
        ui.petPrefs = Arr(PetN, k => { var p = Prefab("UIPet" + k); Model(Child(p, "Model")); return p; });
        // roleModels are plain copies; RolesPre are carousel copies with the hidden Black overlay
        // and RoleWeaAndWing.
        ui.roleModels = Arr(HeroN, k => HeroModel("UIHero" + k, k, false));
        ui.RolesPre = Arr(HeroN, k => HeroModel("SelectHero" + k, k, true));
        ui.weaponModels = Arr(HeroN, k => new UiMgr.ModelList { models = Arr(WeaponN, w => Art("Weapon" + k + "_" + w)) });
        ui.wingModels = Arr(WingN, k => Art("Wing" + k));
    }

    // A hero model for the UI: weapon hanging points (FindPos), an animator and a glow effect; carousel copies can show dark.
    static Transform HeroModel(string name, int i, bool carousel)
    {
        var go = Prefab(name);
        Model(go);
        // WeaponPos holds the left point first, then the right.
        Add<FindPos>(go, "WeaponPos", new[] { Child(go, "WeaponPosL").transform, Child(go, "WeaponPosR").transform });
        Child(go, "Aura").AddComponent<ParticleSystem>();
        var body = Child(go, "Body");
        body.AddComponent<Renderer>();
        body.AddComponent<Image>().sprite = Sp("hero_" + i);
        if (carousel)
        {
            var black = Child(go, "Black");
            black.AddComponent<Image>().sprite = Sp("hero_black");
            black.SetActive(false);
            Add<RoleWeaAndWing>(go, "playerI", i, "blackObj", black);
        }
        return go.transform;
    }

    // A model placeholder: its blank sprite, named after it, shows where the model is drawn.
    static Transform Art(string name)
    {
        var go = Prefab(name);
        go.AddComponent<Image>().sprite = Sp(name.ToLower());
        return go.transform;
    }

    static GameObject Effect(string name)
    {
        var go = Prefab(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }
}
