using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        // Plays chapter 1 from the start screen, as a player would; the hero runs from the start point.
        static Player Chapter()
        {
            Shell.Start();
            foreach (var b in new[] { "StartPanel/StartBtn", "SelectRolePanel/GoBtn", "CapterPanel/Capter/Chapter1", "CapterPanel/SelectPetPanel/GoPlayBtn" })
                Assert.Equal("", Shell.Run("click Canvas/" + b));
            Assert.NotNull(Tf(""));
            return Player.self;
        }

        static Transform Tf(string name) { return Shell.Find("Level/" + name)?.transform; }

        static void RunTo(float z)
        {
            for (int i = 0; i < 600 && Player.self.myTF.position.z < z; i++) Host.Step(Host.FrameTime);
        }

        // Holds the hero (no control, so it does not run) at z on the path, then runs the frames.
        static void HeroAt(float z, float wait = 0.1f, float y = 0)
        {
            Player.self.curIsDisControl = true;
            Player.self.myTF.position = new Vector3(0, y, z);
            Player.self.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Host.Run(wait);
        }

        static string LastSound() { var p = Data.self.effectAS.played; return p[p.Count - 1].name; }

        [Fact]
        public void TrapsFireOnceAsTheHeroRunsBy()
        {
            Player hero = Chapter();
            Transform door = Tf("Door"), lift = Tf("ElevatorUp"), down = Tf("ElevatorDown");
            RunTo(3.5f);
            Assert.Equal(1, door.localPosition.y, 3);
            RunTo(8);
            Assert.Equal(5, door.localPosition.y, 3);
            // The lift: the hero stops on it, rides it up and runs on at the top.
            RunTo(13.5f);
            Host.Run(0.3f);
            Assert.True(hero.curIsDisControl);
            Assert.True(hero.myTF.position.z < 14);
            RunTo(15);
            Assert.False(hero.curIsDisControl);
            Assert.Equal(2.5f, lift.localPosition.y, 3);
            Assert.Equal(-0.5f, down.localPosition.y, 3);
            RunTo(23.5f);
            Assert.True(down.localPosition.y < -0.6f);
            Assert.NotNull(Tf("GroundTrap"));
            RunTo(24.2f);
            Assert.Null(Tf("GroundTrap"));
            Assert.Equal("trap_boom", LastSound());
            var boom = GameObject.Find("TrapBoom(Clone)");
            var mat = boom.transform.Find("Sheet").GetComponent<Renderer>().material;
            Assert.Equal(new Vector2(0.25f, 0.5f), mat.scales["_MainTex"]);
            Host.Run(1);
            Assert.False(boom.activeSelf);
            Assert.Equal(Vector2.zero, mat.scales["_MainTex"]);
            Assert.Equal(-2.5f, down.localPosition.y, 3);

            HeroAt(3);
            HeroAt(5, 1);
            HeroAt(13.8f, 1.5f);
            Assert.Equal(5, door.localPosition.y, 3);
            Assert.Equal(2.5f, lift.localPosition.y, 3);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void HazardsHurtTheHeroAndTriggersFireOnceForThePlayerOnly()
        {
            Player hero = Chapter();
            int hp = hero.curHp, def = hero.curDefense;
            HeroAt(26);
            Assert.Equal(hp -= 200 - def, hero.curHp);
            Assert.Null(Tf("Spikes"));
            var fx = GameObject.Find("ObjectPool").transform.Find("PropBreak/PropBreak(Clone)0").gameObject;
            Assert.True(fx.activeSelf);
            Assert.Contains(Data.self.effectAS.played, c => c.name == "prop_break");
            HeroAt(30, 1.1f);
            Assert.Equal(hp -= 100 - def, hero.curHp);
            Assert.False(fx.activeSelf);
            Assert.NotNull(fx);
            Data.self.curEnemyLevelI = 3;
            var fire = Tf("Fire").gameObject;
            fire.SetActive(false);
            fire.SetActive(true);
            HeroAt(27);
            HeroAt(30);
            Assert.Equal(hp - (160 - def), hero.curHp);
            Assert.NotNull(Tf("Rock"));
            HeroAt(33.1f);
            Assert.Null(Tf("Rock"));

            var enemy = new GameObject("EnemyBody");
            enemy.layer = Data.self.enemyLayer;
            enemy.AddComponent<BoxCollider>();
            enemy.transform.position = Tf("BridgeTrigger").position;
            Host.Run(0.5f);
            Assert.NotNull(Tf("BridgeTrigger"));
            Assert.False(Tf("Bridge").GetComponent<DoRotate>().enabled);
            Object.Destroy(enemy);
            HeroAt(50);
            HeroAt(51);
            HeroAt(52, 1.5f);
            Assert.Null(Tf("GateTrigger"));
            Assert.Null(Tf("BridgeTrigger"));
            Assert.Equal(4, Tf("Gate").localPosition.y, 3);
            Assert.Equal(90, Tf("Bridge").eulerAngles.z, 2);
            Assert.Equal(0.5f, Tf("FallingStone").position.y, 1);

            Transform glow = Tf("BallLight/Glow");
            HeroAt(55, 1);
            Assert.Equal(1, glow.localScale.x, 3);
            HeroAt(60, 1.5f);
            Assert.Equal(3, glow.localScale.x, 3);
            Assert.Equal(3, glow.GetComponent<ParticleSystem>().startSize, 2);
            Assert.Equal(15, glow.GetComponent<ParticleSystem>().startSpeed, 1);
            HeroAt(77);
            Assert.Null(Tf("BallLight"));
            Assert.Empty(Host.Errors);
        }
    }
}
