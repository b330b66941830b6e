/*
 * Checks three utilities against the Host's simulated clock. These are the counted pause in
 * TimeScaleTool, delayed actions started with SetCoroutine in scaled or unscaled time, and Pool.
 * For Pool it covers pre-spawning, reuse, growth, rebuilding of destroyed entries and destruction
 * of objects the pool does not own. Each test begins with Host.Reset so time and pause state from
 * one test does not leak into the next.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Empty component that gives the tests a MonoBehaviour to call SetCoroutine on.
    /// </summary>
    public class Probe : MonoBehaviour { }

    public class UtilityTests
    {
        [Fact]
        public void CountedPauseResumesOnTheLastReleaseWithTheStoredScale()
        {
            Host.Reset();
            TimeScaleTool.SetPause(true);
            TimeScaleTool.SetPause(true);
            // Two pauses need two releases. A scale set while paused is only stored and is applied
            // on the last release, here 2.
            TimeScaleTool.SetNormalTimeScale(2f);
            Assert.Equal(0f, Time.timeScale);
            float before = Time.time;
            Host.Run(1f);
            // With scale 0, a second of host time leaves Time.time unchanged.
            Assert.Equal(before, Time.time);

            TimeScaleTool.SetPause(false);
            Assert.True(TimeScaleTool.GetCurIsPause());
            Assert.Equal(0f, Time.timeScale);
            TimeScaleTool.SetPause(false);
            Assert.False(TimeScaleTool.GetCurIsPause());
            Assert.Equal(2f, Time.timeScale);

            // A release with no pause outstanding leaves no debt, so the next single pause is
            // undone by a single release.
            TimeScaleTool.SetPause(false);
            TimeScaleTool.SetPause(true);
            Assert.Equal(0f, Time.timeScale);
            TimeScaleTool.SetPause(false);
            Assert.Equal(2f, Time.timeScale);
            TimeScaleTool.SetNormalTimeScale(1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void DelayedActionsWaitScaledOrUnscaledTime()
        {
            Host.Reset();
            var probe = new GameObject("probe").AddComponent<Probe>();
            int scaled = 0, unscaled = 0, atOnce = 0;
            probe.SetCoroutine(() => scaled++, 1f);
            probe.SetCoroutine(() => unscaled++, 1f, true);
            // Even without a delay the action waits one frame rather than running inside the call.
            probe.SetCoroutine(() => atOnce++);
            Assert.Equal(0, atOnce);
            Host.Step(Host.FrameTime);
            Assert.Equal(1, atOnce);

            TimeScaleTool.SetPause(true);
            // While paused only the unscaled action fires at one second. The scaled one still
            // needs a further second of running time after the release.
            Host.Run(1.5f);
            Assert.Equal(1, unscaled);
            Assert.Equal(0, scaled);
            TimeScaleTool.SetPause(false);
            Host.Run(1.1f);
            Assert.Equal(1, scaled);
            Assert.Empty(Host.Errors);
        }

        static GameObject Spawn(Pool pool, GameObject prefab, float x)
        {
            return pool.SetSpawn(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        }

        [Fact]
        public void PoolPreSpawnsReusesGrowsAndRebuilds()
        {
            Host.Reset();
            var bullet = Kit.Prefab("Bullet");
            var loose = Kit.Prefab("Loose");
            var go = Kit.Go("Pool");
            // Gives one target a preSpawnNum of 2, so enabling the pool creates two inactive
            // bullets under a child named after the prefab.
            var pool = Kit.Add<Pool>(go, "targets", new[] { Kit.New(Kit.Elem(typeof(Pool), "targets"), "Obj", bullet, "preSpawnNum", 2) });
            go.SetActive(true);
            Host.Run(0.2f);

            Transform holder = go.transform.Find("Bullet");
            Assert.Equal(2, holder.childCount);
            Assert.False(holder.GetChild(0).gameObject.activeSelf);

            GameObject a = Spawn(pool, bullet, 1), b = Spawn(pool, bullet, 2);
            // Spawned names carry their slot index. The third spawn finds no free slot and adds
            // slot 2.
            Assert.Equal("Bullet(Clone)0", a.name);
            Assert.Equal(2f, b.transform.position.x);
            Assert.True(b.activeSelf);
            GameObject c = Spawn(pool, bullet, 3);
            Assert.Equal("Bullet(Clone)2", c.name);
            Assert.Equal(3, holder.childCount);

            Pool.SetRecycleOrDestroy(a);
            Assert.False(a.activeSelf);
            // A recycled object is handed out again instead of a new one.
            Assert.Same(a, Spawn(pool, bullet, 4));

            UnityEngine.Object.Destroy(b);
            // Destroy takes effect at the end of the frame, so one step is needed before slot 1 is
            // really gone.
            Host.Step(Host.FrameTime);
            Pool.SetRecycleOrDestroy(c);
            // Slots are searched in order. Slot 0 is in use and slot 1 was destroyed, so slot 1 is
            // rebuilt with the same index before recycled slot 2 is reached.
            GameObject rebuilt = Spawn(pool, bullet, 5);
            Assert.True(rebuilt != null && rebuilt != b);
            Assert.Equal("Bullet(Clone)1", rebuilt.name);
            Assert.NotNull(rebuilt.GetComponent<PoolSpawnSign>());

            // A prefab not listed in targets spawns without a PoolSpawnSign, so recycling destroys
            // it instead of hiding it.
            GameObject free = Spawn(pool, loose, 6);
            Assert.Null(free.GetComponent<PoolSpawnSign>());
            Pool.SetRecycleOrDestroy(free);
            Host.Step(Host.FrameTime);
            // Unity's overloaded equality reports a destroyed object as null, which Assert.Null
            // would not see.
            Assert.True(free == null);

            pool.SetHideAll();
            for (int i = 0; i < holder.childCount; i++)
                Assert.False(holder.GetChild(i).gameObject.activeSelf);
            Assert.Empty(Host.Errors);
        }
    }
}
