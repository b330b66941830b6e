using UnityEngine;
using static Kit;

// The level props of a main chapter as its scene file would hold them: traps, hazards, triggers, lights, a scripted crate.
// The hero runs up the z axis along x = 0; props beside the path stand at x = +-3.
public static partial class MenuScene
{
    static void LevelProps(Transform t)
    {
        Add<grounTrap>(At("Door", t, 0, 1, 10), "trap_type", trapType.door, "R", 6f, "Diretion", new Vector3(0, 4, 0), "speed", 0.5f);
        Add<grounTrap>(At("ElevatorUp", t, 3, 0, 14), "trap_type", trapType.elevlatorU, "Diretion", new Vector3(0, 3, 0), "speed", 1f);
        var down = At("ElevatorDown", t, 0, -0.5f, 18);
        Box(down, new Vector3(4, 1, 3), false);
        Add<grounTrap>(down, "trap_type", trapType.elevatorD, "Diretion", new Vector3(0, -2, 0), "duration", 0.5f, "speed", 1f);
        var boom = Effect("TrapBoom");
        var sheet = Child(boom, "Sheet");
        sheet.AddComponent<Renderer>();
        Add<MaterialAnimation>(sheet, "t", 0.1f, "x", 4, "y", 2);
        Add<grounTrap>(At("GroundTrap", t, 0, 0, 22), "trap_type", trapType.groundTrap, "R", 4f, "boomEffect", boom, "destroyAC", Ac("trap_boom"));

        var breakFx = Effect("PropBreak");
        Add<DelayDestroy>(breakFx, "delayTime", 1f);
        Add<SceneProp>(Box(At("Spikes", t, 0, 0.5f, 26), new Vector3(2, 1, 1), true), "attackWithLevels", new[] { 20, 40, 60, 80, 100 }, "isTriggerDead", true,
            "dead", new SceneProp.Dead { EffectObj = breakFx, AC = Ac("prop_break") });
        Add<SceneProp>(Box(At("Rock", t, 3, 0.5f, 28), Vector3.one, true), "attackWithLevels", new[] { 30, 50, 70, 90, 110 }, "isAutoDead", true, "autoDeadDistance", 5f, "dead", new SceneProp.Dead());
        Add<TriggerAttack>(Box(At("Fire", t, 0, 0.5f, 30), new Vector3(4, 1, 1), true), "attackBase", 10, "addAttackWithLevel", 2);

        var gate = At("Gate", t, 3, 1, 56);
        Add<DoMove>(gate, "moveV3", new Vector3(0, 3, 0)).enabled = false;
        OnEnter(t, "GateTrigger", 50, TriggerEffect.EffectEnum.Move, gate);
        var bridge = At("Bridge", t, -3, 0, 56);
        Add<DoRotate>(bridge, "rotateV3", new Vector3(0, 0, 90)).enabled = false;
        OnEnter(t, "BridgeTrigger", 51, TriggerEffect.EffectEnum.Rotate, bridge);
        var stone = At("FallingStone", t, 3, 6, 58);
        stone.AddComponent<SphereCollider>();
        Add<Rigidbody>(stone, "useGravity", false);
        OnEnter(t, "StoneTrigger", 52, TriggerEffect.EffectEnum.UseGravity, stone);

        var ball = At("BallLight", t, 2, 1, 66);
        var glow = Go("Glow", ball.transform);
        glow.AddComponent<ParticleSystem>();
        glow.AddComponent<ParticleAutoScaler>();
        Add<ShowBallLight>(ball, "CanDestroy", true, "doScale", Add<DoScale>(glow, "endScale", new Vector3(3, 3, 3))).doScale.enabled = false;
        var torch = At("Torch", t, -3, 2, 70);
        Go("Light", torch.transform).AddComponent<LightRotate>();
        var flame = Go("Flame", torch.transform);
        flame.AddComponent<ParticleSystem>();
        flame.AddComponent<ParticleIgnoreTimeScale>();

        // The crate plays its scripted moves (a yoyo bob, then a push), turns, and the skill camera's black flash.
        var crate = Box(At("Crate", t, -3, 0.5f, 76), Vector3.one, false);
        crate.AddComponent<Rigidbody>();
        Add<SyncPositionAndRotation>(At("CrateGlow", t, 0, 0, 0), "targetTF", crate.transform);
        Add<ChangeTarget>(Go("CrateScript", t), "TargetTF", crate.transform,
            "_Moves", new[] { new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 1, 0), Duration = 0.5f, IsLoopYoyo = true, NextInterval = 2 }, new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 0, 2), Duration = 1 } },
            "_Rotates", new[] { new ChangeTarget.Rotate { LocalRotateV3 = new Vector3(0, 45, 0), NextInterval = 1 }, new ChangeTarget.Rotate { IsToInitRotate = true } },
            "_Active", new[] { new ChangeTarget.Active { _ActiveEnum = ChangeTarget.ActiveEnum.BlackCamera, _ActiveWaves = new[] { new ChangeTarget.ActiveWave { IsShow = true, NextInterval = 0.5f }, new ChangeTarget.ActiveWave() } } });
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

    static void OnEnter(Transform t, string name, float z, TriggerEffect.EffectEnum e, GameObject target, bool enable = true)
    {
        Add<TriggerEffect>(Box(At(name, t, 0, 1, z), new Vector3(10, 2, 0.5f), true), "effectTarget", target, "_effectEnum", e, "isEnable", enable);
    }
}
