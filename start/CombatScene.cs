using UnityEngine;
using static Kit;

// The fighting parts: the heroes' attack, the pets' skills, the enemies with their attacks and skills,
// bullets, effects and coins in the object pool, and what a chapter's combat zone holds.
public static partial class MenuScene
{
    public static GameObject HurtEffect, DeadEffect, Coin, EnemyBullet, EnemyHit, PetField, PetHeal, SceneEnemyPrefab;
    public static readonly System.Collections.Generic.Dictionary<string, GameObject> Enemies = new System.Collections.Generic.Dictionary<string, GameObject>();

    static void CombatPrefabs()
    {
        HurtEffect = Hide(Effect("HurtEffect"), 0.5f);
        DeadEffect = Hide(Effect("DeadEffect"), 1);
        Coin = Hide(Prefab("Coin"), 1);
        EnemyBullet = Bullet("EnemyBullet", Bullet0.SelfType.Enemy, Bullet0.AttackMode.Collider, 120, 20, new Vector3(6, 0.8f, 0.5f),
            "speed", 8f, "sceneAffectMode", Bullet0.SceneAffectMode.Destroy, "forceType", Bullet0.ForceType.RelativeSelf, "forceV3", new Vector3(0, 0, 2f));
        PetField = Bullet("PetFireField", Bullet0.SelfType.Pet, Bullet0.AttackMode.Loop, 40, 10, new Vector3(8, 2, 8),
            "attackCd", 0.5f, "isPenetrateTarget", true, "forceType", Bullet0.ForceType.RandomZ, "forceV3", new Vector3(0, 1, 1));
        PetHeal = Prefab("PetHeal");
        PetHeal.SetActive(false);
        Add<AssistantSkill>(PetHeal, "selfType", AssistantSkill.SelfType.Pet, "baseNum", 50f, "addNumWithLevel", 20f, "showEffects", new PlayerSkill.ShowEffect[0]);
        EnemyHit = Bullet("EnemyHit", Bullet0.SelfType.Enemy, Bullet0.AttackMode.Once, 90, 20, new Vector3(2, 2, 3), "isPenetrateTarget", true, "autoDestroyDelayTime", 0.3f);
        foreach (var name in new[] { "Enemy0", "Enemy1", "Boss" }) Enemies[name] = EnemyFight(EnemyPrefab(name));
        SceneEnemyPrefab = Prefab("SceneEnemy");
        SceneEnemyBody(SceneEnemyPrefab, Arr(10, l => new SceneEnemy.LevelClass { maxHp = 150 + 50 * l, attack = 150 + 20 * l, coinNum = 3 }),
            new Effect { effectObj = DeadEffect, waitTime = 0.5f }, HurtEffect);
    }

    // A scene enemy: a trigger capsule on the enemy layer, a kinematic body, a model whose animator plays Dead, its levels and effects.
    static SceneEnemy SceneEnemyBody(GameObject go, SceneEnemy.LevelClass[] levels, Effect dead, params GameObject[] hurt)
    {
        go.layer = 9;
        Add<CapsuleCollider>(go, "center", new Vector3(0, 1, 0), "isTrigger", true);
        Add<Rigidbody>(go, "isKinematic", true);
        Child(go, "Model").AddComponent<Animator>().AddState("Dead", 1, "StateI", 1);
        return Add<SceneEnemy>(go, "levels", levels, "deadEffect", dead, "hurtEffectObjs", hurt, "coinObj", Coin);
    }

    static object[] CombatTargets()
    {
        return new[] { Target(HurtEffect, 5), Target(DeadEffect, 3), Target(Coin, 10), Target(EnemyBullet, 10), Target(PetField, 2), Target(PetHeal, 1), Target(EnemyHit, 5), Target(Enemies["Enemy0"], 6), Target(Enemies["Enemy1"], 6), Target(Enemies["Boss"], 1) };
    }

    static GameObject Hide(GameObject go, float delay)
    {
        Add<DelayHide>(go, "delayTime", delay);
        return go;
    }

    static GameObject Bullet(string name, Bullet0.SelfType self, Bullet0.AttackMode mode, int attack, int growth, Vector3 size, params object[] kv)
    {
        var go = Prefab(name);
        Add<BoxCollider>(go, "size", size, "isTrigger", true);
        Add<Bullet0>(go, "selfType", self, "attackMode", mode, "attackBase", attack, "attackAddWithLevel", growth, "isAutoDestroy", true, "autoDestroyDelayTime", 2f,
            "hitBiontEffectObj", HurtEffect);
        return Set(go.GetComponent<Bullet0>(), kv).gameObject;
    }

    // Completes a chapter enemy: it faces back toward the hero (turned on each spawn), each time it moves again it comes out just ahead of the hero and walks at it; it has two
    // weighted attacks (a hit in front of it, then hidden after 0.8 s) and two weighted skills that spray bullets ahead at the hero (the first stops its walk), hurt and death
    // effects, a shadow, the boss skin and its coins.
    static GameObject EnemyFight(GameObject go)
    {
        bool boss = go.name == "Boss";
        if (boss) go.tag = "Boss";
        var move = go.transform.Find("Move").gameObject;
        Add<FlashMove>(move, "relativePositionType", FlashMove.RelativePositionType.Player, "addPositionV3", new Vector3(boss ? 0 : go.name == "Enemy0" ? -1.5f : 1.5f, 1, boss ? 4 : 3));
        Add<NormalMove>(move, "speedV3", new Vector3(0, 0, 1));
        Add<DoRotate>(go, "rotateV3", new Vector3(0, 180, 0), "duration", 0f);
        var attacks = Arr(2, k =>
        {
            var o = Child(go, "Attack" + k);
            o.SetActive(false);
            Add<SpawnSkill>(o, "spawns", new[] { new SpawnSkill.Spawn { Objs = new[] { EnemyHit }, addPositionV3 = new Vector3(0, 0, 1 + k), isChangeRotate = true } });
            Add<DelayHide>(o, "delayTime", 0.8f);
            return new RunEnemy.Attack { attackParent = Add<AttackParent>(o, "myObj", o), weight = 3 - 2 * k };
        });
        var skills = Arr(2, k =>
        {
            var o = Child(go, "Skill" + k);
            o.SetActive(false);
            Add<SpawnBullet>(o, "autoDestroyMode", AutoDestroyMode.Hide, "steps", new[] { new SpawnBullet.Step
            {
                randomSpawnObjs = new[] { EnemyBullet }, delayTime = 0.3f, loopNum = 1, spawnNum = 1, isOnGround = true, addPositionSpace = Space.Self, addPositionV3 = new Vector3(0, 1, 1),
                rotationSpace = Space.Self, spawnRadiusV3 = new Vector3(0, 0, 0.5f), isChangeLocalScale = k == 1, changeLocalScaleMultiple = 2
            } });
            return new RunEnemy.Skill { skillParent = Add<SkillParent>(o, "myObj", o, "curIsControlMove", k == 1), weight = 3 - 2 * k };
        });
        Add<RunEnemy>(go, "attacks", attacks, "attackCheckDistance", 2f, "attackCd", 3f, "skills", skills, "skillCd", 3f, "hurtEffectObjs", new[] { HurtEffect },
            "bossSkinEffectTF", Child(go, "BossSkin").transform, "shadowTF", Child(go, "Shadow").transform, "hurtIgnoreForceType", RunEnemy.IgnoreForceType.IgnoreY,
            "deadEffect", new Effect { effectObj = DeadEffect, AC = Ac("enemy_dead"), waitTime = 0.5f }, "coinObj", Coin);
        return go;
    }

    // The hero's fighting parts: feet at its pivot, its run speed and its attack, whose effect follows the weapon.
    static void HeroFight(GameObject go)
    {
        go.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        var atk = Child(go, "Attack");
        atk.SetActive(false);
        var fx = Child(atk, "AttackEffect");
        Add<RangeAttackSkill>(atk, "selfType", RangeAttackSkill.SelfType.Player, "attackBase", 30, "attackAddWithLevel", 5, "attackRadius", 4f, "attackCd", 1f);
        Add<PlayerSkill>(atk, "showEffects", new[] { new PlayerSkill.ShowEffect { targetTF = fx.transform, followTF = Child(go.transform.Find("Model").gameObject, "WeaponPos").transform, localOffsetV3 = new Vector3(0, 0.5f, 0) } });
        Add<Player>(go, "moveSpeed", 5f, "attackObj", atk);
    }

    // A pet's skill, cast every 3 s: the first pet heals the hero, the others burn the ground around it.
    static void PetFight(GameObject go, int i)
    {
        Add<SpawnBullet>(Child(go, "Skill"), "steps", new[] { new SpawnBullet.Step { randomSpawnObjs = new[] { i == 0 ? PetHeal : PetField }, delayTime = 3, loopNum = 100000, spawnNum = 1 } });
    }

    // What a chapter adds for the fight: the carried pet beside the hero, and a scene enemy on the way in a plain chapter.
    static void CombatLevel(Transform level, int chapterI, Player player)
    {
        if (Data.self.savePetI >= 0)
            ((Pet)UnityEngine.Object.Instantiate(Data.self.pets[Data.self.savePetI], player.transform.position + new Vector3(1.5f, 0, -1), Quaternion.identity)).transform.SetParent(player.transform, true);
        if (chapterI >= 0 && chapterI != BossChapterI)
            ((GameObject)UnityEngine.Object.Instantiate(SceneEnemyPrefab, new Vector3(0, 0, 20), Quaternion.identity)).transform.SetParent(level, true);
    }
}
