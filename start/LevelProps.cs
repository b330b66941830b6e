using UnityEngine;
using static Kit;

// The level props of a main chapter as its scene file would hold them: traps, hazards, triggers, lights, a scripted barrel, a boulder.
// The hero runs up the z axis along x = 0, past the combat zone (z 35 to 46) to the win point (z 100); props beside the path stand at x = +-3.
public static partial class MenuScene
{
    static void LevelProps(Transform t)
    {
        Add<grounTrap>(At("Door", t, 0, 1, 52), "trap_type", trapType.door, "R", 4f, "Diretion", new Vector3(0, 4, 0), "speed", 0.5f);
        // The lift: the hero stops on it (loss of control), it rises once the hero is over its middle, and the hero runs on at the top.
        Add<grounTrap>(Box(At("ElevatorUp", t, 0, -0.5f, 55.5f), new Vector3(3, 1, 3), false), "trap_type", trapType.elevlatorU, "Diretion", new Vector3(0, 3, 0), "speed", 1f);
        OnEnter(t, "LiftStop", 1, 56.5f, TriggerEffect.EffectEnum.PlayerDisControl, null);
        OnEnter(t, "LiftTop", 5.5f, 56, TriggerEffect.EffectEnum.PlayerDisControl, null, false);
        var down = At("ElevatorDown", t, 0, -0.5f, 60);
        Box(down, new Vector3(4, 1, 3), false);
        Add<grounTrap>(down, "trap_type", trapType.elevatorD, "Diretion", new Vector3(0, -2, 0), "duration", 0.5f, "speed", 1f);
        var boom = Effect("TrapBoom");
        var sheet = Child(boom, "Sheet");
        sheet.AddComponent<Renderer>();
        Add<MaterialAnimation>(sheet, "t", 0.1f, "x", 4, "y", 2);
        Add<grounTrap>(At("GroundTrap", t, 0, 0, 64), "trap_type", trapType.groundTrap, "R", 4f, "boomEffect", boom, "destroyAC", Ac("trap_boom"));

        Add<SceneProp>(Box(At("Spikes", t, 0, 0.5f, 68), new Vector3(2, 1, 1), true), "attackWithLevels", new[] { 200, 240, 280, 320, 360 }, "isTriggerDead", true,
            "dead", new SceneProp.Dead { EffectObj = PropBreak, AC = Ac("prop_break") });
        Add<SceneProp>(Box(At("Rock", t, 3, 0.5f, 70), Vector3.one, true), "attackWithLevels", new[] { 300, 340, 380, 420, 460 }, "isAutoDead", true, "autoDeadDistance", 4f, "dead", new SceneProp.Dead());
        Add<TriggerAttack>(Box(At("Fire", t, 0, 0.5f, 72), new Vector3(4, 1, 1), true), "attackBase", 100, "addAttackWithLevel", 20);

        var gate = At("Gate", t, 3, 1, 82);
        Add<DoMove>(gate, "moveV3", new Vector3(0, 3, 0)).enabled = false;
        OnEnter(t, "GateTrigger", 1, 76, TriggerEffect.EffectEnum.Move, gate);
        var bridge = At("Bridge", t, -3, 0, 82);
        Add<DoRotate>(bridge, "rotateV3", new Vector3(0, 0, 90)).enabled = false;
        OnEnter(t, "BridgeTrigger", 1, 77, TriggerEffect.EffectEnum.Rotate, bridge);
        var stone = At("FallingStone", t, 3, 6, 84);
        stone.AddComponent<SphereCollider>();
        Add<Rigidbody>(stone, "useGravity", false);
        OnEnter(t, "StoneTrigger", 1, 78, TriggerEffect.EffectEnum.UseGravity, stone);

        var ball = At("BallLight", t, 2, 1, 89);
        var glow = Go("Glow", ball.transform);
        glow.AddComponent<ParticleSystem>();
        glow.AddComponent<ParticleAutoScaler>();
        Add<ShowBallLight>(ball, "CanDestroy", true, "doScale", Add<DoScale>(glow, "endScale", new Vector3(3, 3, 3))).doScale.enabled = false;
        var torch = At("Torch", t, -3, 2, 92);
        Go("Light", torch.transform).AddComponent<LightRotate>();
        var flame = Go("Flame", torch.transform);
        flame.AddComponent<ParticleSystem>();
        flame.AddComponent<ParticleIgnoreTimeScale>();

        // The barrel plays its scripted moves (a yoyo bob, then a push), turns, and the skill camera's black flash; its glow keeps on it.
        var barrel = At("Barrel", t, -3, 0.5f, 94);
        barrel.AddComponent<SphereCollider>();
        barrel.AddComponent<Rigidbody>();
        Add<SyncPositionAndRotation>(Go("BarrelGlow", t), "targetTF", barrel.transform);
        Add<ChangeTarget>(Go("BarrelScript", t), "TargetTF", barrel.transform,
            "_Moves", new[] { new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 1, 0), Duration = 0.5f, IsLoopYoyo = true, NextInterval = 2 }, new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 0, 2), Duration = 1 } },
            "_Rotates", new[] { new ChangeTarget.Rotate { LocalRotateV3 = new Vector3(0, 45, 0), NextInterval = 1 }, new ChangeTarget.Rotate { IsToInitRotate = true } },
            "_Active", new[] { new ChangeTarget.Active { _ActiveEnum = ChangeTarget.ActiveEnum.BlackCamera, _ActiveWaves = new[] { new ChangeTarget.ActiveWave { IsShow = true, NextInterval = 0.5f }, new ChangeTarget.ActiveWave() } } });

        // A boulder (a scene enemy) dropped onto the ground at the start, rolling to and fro across the path.
        var boulder = At("Boulder", t, 0, 3, 97);
        SceneEnemyBody(boulder, Arr(ChapterN, l => new SceneEnemy.LevelClass { maxHp = 400 + 100 * l, attack = 150 + 20 * l, coinNum = 2 }), new Effect());
        Add<FlashMove>(Go("Drop", boulder.transform), "relativePositionType", FlashMove.RelativePositionType.Ground, "isAutoHide", true);
        Add<LoopMove>(Go("Roll", boulder.transform), "moveStages", new[] { new LoopMove.MoveStage { speedV3 = new Vector3(2, 0, 0), duration = 1 }, new LoopMove.MoveStage { speedV3 = new Vector3(-2, 0, 0), duration = 1 } }, "loopNum", -1);
    }

    // The HUD's sliding parts: the combat layout's wave counter slides in with it; the skill button slides in and out.
    static void HudMotion(GamePanel g)
    {
        var wave = g.attackObj.transform.Find("WaveText");
        wave.localPosition = new Vector3(0, 200, 0);
        Add<PanelMove>(g.attackObj, "travelTF", new[] { (RectTransform)wave }, "initV3", new[] { wave.localPosition }, "endV3", new[] { Vector3.zero });
        Add<SkillBtnMove>(g.gameObject, "SkillRTF", (RectTransform)g.skillCdIma.transform, "InitPos", new Vector3(300, 0, 0), "EndPos", Vector3.zero);
    }

    static GameObject PropBreak;

    // The object pool's level prefabs after the given ones: the hazards' break effect.
    static object[] LevelTargets(object[] targets)
    {
        PropBreak = Effect("PropBreak");
        Add<DelayDestroy>(PropBreak, "delayTime", 1f);
        var r = new object[targets.Length + 1];
        targets.CopyTo(r, 0);
        r[targets.Length] = Target(PropBreak, 2);
        return r;
    }

    static GameObject At(string name, Transform p, float x, float y, float z)
    {
        var go = Go(name, p);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static void OnEnter(Transform t, string name, float y, float z, TriggerEffect.EffectEnum e, GameObject target, bool enable = true)
    {
        Add<TriggerEffect>(Box(At(name, t, 0, y, z), new Vector3(10, 2, 0.5f), true), "effectTarget", target, "_effectEnum", e, "isEnable", enable);
    }
}
