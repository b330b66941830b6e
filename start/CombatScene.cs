using UnityEngine;
using static Kit;

// The fighting parts: the heroes' attack, the pets' skills, the enemies with their attacks and skills,
// bullets, effects and coins in the object pool, and what a chapter's combat zone holds.
public static partial class MenuScene
{
    public static GameObject HurtEffect, DeadEffect, Coin, EnemyBullet, PetField, PetHeal, EnemyPrefab, BossPrefab, SceneEnemyPrefab;

    static void CombatPrefabs()
    {
        HurtEffect = Hide(Effect("HurtEffect"), 0.5f);
        DeadEffect = Hide(Effect("DeadEffect"), 1);
        Coin = Hide(Prefab("Coin"), 1);
        EnemyBullet = Bullet("EnemyBullet", Bullet0.SelfType.Enemy, Bullet0.AttackMode.Collider, 120, 20, new Vector3(0.5f, 0.5f, 0.5f),
            "speed", 8f, "sceneAffectMode", Bullet0.SceneAffectMode.Destroy, "forceType", Bullet0.ForceType.RelativeSelf, "forceV3", new Vector3(0, 0, 2f));
        PetField = Bullet("PetFireField", Bullet0.SelfType.Pet, Bullet0.AttackMode.Loop, 40, 10, new Vector3(8, 2, 8),
            "attackCd", 0.5f, "isPenetrateTarget", true, "forceType", Bullet0.ForceType.RandomZ, "forceV3", new Vector3(0, 1, 1));
        PetHeal = Prefab("PetHeal");
        PetHeal.SetActive(false);
        Add<AssistantSkill>(PetHeal, "selfType", AssistantSkill.SelfType.Pet, "baseNum", 50f, "addNumWithLevel", 20f, "showEffects", new PlayerSkill.ShowEffect[0]);
        EnemyPrefab = Enemy("Enemy", "NormalEnemy", 1);
        BossPrefab = Enemy("Boss", "Boss", 8);
        SceneEnemyPrefab = Prefab("SceneEnemy");
        SceneEnemyPrefab.layer = 9;
        Add<CapsuleCollider>(SceneEnemyPrefab, "center", new Vector3(0, 1, 0), "isTrigger", true);
        Add<Rigidbody>(SceneEnemyPrefab, "isKinematic", true);
        var a = Child(SceneEnemyPrefab, "Model").AddComponent<Animator>();
        a.AddState("Dead", 1, "StateI", 1);
        Add<SceneEnemy>(SceneEnemyPrefab, "levels", Arr(10, l => new SceneEnemy.LevelClass { maxHp = 150 + 50 * l, attack = 150 + 20 * l, coinNum = 3 }),
            "deadEffect", new Effect { effectObj = DeadEffect, waitTime = 0.5f }, "hurtEffectObjs", new[] { HurtEffect }, "coinObj", Coin);
    }

    static object[] CombatTargets()
    {
        return new[] { Target(HurtEffect, 5), Target(DeadEffect, 3), Target(Coin, 10), Target(EnemyBullet, 10), Target(PetField, 2), Target(PetHeal, 1), Target(EnemyPrefab, 6), Target(BossPrefab, 1) };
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

    // An enemy: an animator in StateType's order, a move part, two weighted attacks that fire a bullet
    // and hide after 0.8 s, and two weighted skills (one stops the move part) that spray bullets.
    static GameObject Enemy(string name, string tag, int hpScale)
    {
        var go = Prefab(name);
        go.layer = 9;
        go.tag = tag;
        go.AddComponent<Rigidbody>();
        Add<CapsuleCollider>(go, "center", new Vector3(0, 1, 0));
        var a = Child(go, "Model").AddComponent<Animator>();
        string[] states = { "Move", "Dead", "Attack", "Hurt", "Skill", "Born" };
        for (int k = 0; k < states.Length; k++) a.AddState(states[k], k == 5 ? 1.5f : 1, "StateI", k, k == 0);
        var move = Child(go, "Move");
        Add<NormalMove>(move, "speedV3", new Vector3(0, 0, 1));
        var skin = Child(go, "HurtSkin");
        var boss = Child(go, "BossSkin");
        var attacks = Arr(2, k =>
        {
            var o = Child(go, "Attack" + k);
            o.SetActive(false);
            Add<SpawnSkill>(o, "spawns", new[] { new SpawnSkill.Spawn { Objs = new[] { EnemyBullet }, addPositionV3 = new Vector3(0.5f * k, 1, 0.5f) } });
            Add<DelayHide>(o, "delayTime", 0.8f);
            return new RunEnemy.Attack { attackParent = Add<AttackParent>(o, "myObj", o), weight = 3 - 2 * k };
        });
        var skills = Arr(2, k =>
        {
            var o = Child(go, "Skill" + k);
            o.SetActive(false);
            Add<SpawnBullet>(o, "autoDestroyMode", AutoDestroyMode.Hide, "steps", new[] { new SpawnBullet.Step
            {
                randomSpawnObjs = new[] { EnemyBullet }, delayTime = 0.3f, loopNum = 1, spawnNum = 3, isOnGround = true, addPositionSpace = Space.Self,
                addPositionV3 = new Vector3(0, 1, 1), rotationSpace = Space.Self, spawnRadiusV3 = new Vector3(1, 0, 0), isChangeLocalScale = true, changeLocalScaleMultiple = 2
            } });
            return new RunEnemy.Skill { skillParent = Add<SkillParent>(o, "myObj", o, "curIsControlMove", k == 1), weight = 3 - 2 * k };
        });
        Add<RunEnemy>(go, "levels", Arr(10, l => new RunEnemy.LevelClass { maxHp = (300 + 60 * l) * hpScale, coinNum = 2 * hpScale }),
            "moveParentObj", move, "attacks", attacks, "attackCheckDistance", 2f, "attackCd", 1.5f, "skills", skills, "skillCd", 4f,
            "hurtEffectObjs", new[] { HurtEffect }, "hurtSkinEffectTF", skin.transform, "bossSkinEffectTF", boss.transform, "shadowTF", Child(go, "Shadow").transform,
            "hurtIgnoreForceType", RunEnemy.IgnoreForceType.IgnoreY, "deadEffect", new Effect { effectObj = DeadEffect, waitTime = 0.5f }, "coinObj", Coin);
        return go;
    }

    // The hero's fighting parts: feet at its pivot, its run speed and its attack, whose effect follows the weapon.
    static void HeroFight(GameObject go)
    {
        go.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        var atk = Child(go, "Attack");
        atk.SetActive(false);
        var fx = Child(atk, "AttackEffect");
        Add<RangeAttackSkill>(atk, "selfType", RangeAttackSkill.SelfType.Player, "attackBase", 30, "attackAddWithLevel", 5, "attackRadius", 3f, "attackCd", 0.5f);
        Add<PlayerSkill>(atk, "showEffects", new[] { new PlayerSkill.ShowEffect { targetTF = fx.transform, followTF = Child(go.transform.Find("Model").gameObject, "WeaponPos").transform, localOffsetV3 = new Vector3(0, 0.5f, 0) } });
        Add<Player>(go, "moveSpeed", 5f, "attackObj", atk);
    }

    // A pet's skill, cast every 3 s: the first pet heals the hero, the others burn the ground around it.
    static void PetFight(GameObject go, int i)
    {
        Add<SpawnBullet>(Child(go, "Skill"), "steps", new[] { new SpawnBullet.Step { randomSpawnObjs = new[] { i == 0 ? PetHeal : PetField }, delayTime = 3, loopNum = 100000, spawnNum = 1 } });
    }
}
