using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        // Plays chapter 1 from the start screen, as a player would.
        static void Chapter()
        {
            Shell.Start();
            foreach (var b in new[] { "StartPanel/StartBtn", "SelectRolePanel/GoBtn", "CapterPanel/Capter/Chapter1", "CapterPanel/SelectPetPanel/GoPlayBtn" })
                Assert.Equal("", Shell.Run("click Canvas/" + b));
            Host.Run(3);
            if (Player.self == null) Object.Instantiate(Data.self.players[0], new Vector3(0, 1, 0), Quaternion.identity);
            Host.Run(0.2f);
        }

        static Transform Tf(string name) { return Shell.Find("Level/" + name)?.transform; }

        // Puts the hero at z on the path (y above the floor) and runs the frames.
        static void HeroAt(float z, float wait = 0.1f, float y = 1)
        {
            Player.self.myTF.position = new Vector3(0, y, z);
            Player.self.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Host.Run(wait);
        }

        [Fact]
        public void TrapsFireOnceWhenTheHeroComes()
        {
            Chapter();
            Transform door = Tf("Door"), up = Tf("ElevatorUp"), down = Tf("ElevatorDown");
            HeroAt(3);
            Assert.Equal(1, door.localPosition.y, 3);
            HeroAt(5, 1);
            Assert.Equal(5, door.localPosition.y, 3);
            HeroAt(3);
            HeroAt(5, 1);
            Assert.Equal(5, door.localPosition.y, 3);
            Assert.Equal(0, up.localPosition.y, 3);
            HeroAt(14, 1.2f);
            Assert.Equal(3, up.localPosition.y, 3);

            HeroAt(18, 0.3f, 2);
            Assert.Equal(-0.5f, down.localPosition.y, 3);
            Host.Run(2);
            Assert.Equal(-2.5f, down.localPosition.y, 3);

            HeroAt(23.9f);
            Assert.NotNull(Tf("GroundTrap"));
            HeroAt(24.1f);
            Assert.Null(Tf("GroundTrap"));
            Assert.Equal("trap_boom", Data.self.effectAS.played[Data.self.effectAS.played.Count - 1].name);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void HazardsHurtTheHeroAndTriggersFireOnceForThePlayerOnly()
        {
            Chapter();
            Player hero = Player.self;
            int hp = hero.curHp;
            HeroAt(26);
            Assert.Equal(hp - 20, hero.curHp);
            Assert.Null(Tf("Spikes"));
            Assert.NotNull(GameObject.Find("PropBreak(Clone)"));
            Assert.Contains(Data.self.effectAS.played, c => c.name == "prop_break");
            HeroAt(30, 1);
            Assert.Equal(hp - 30, hero.curHp);
            Assert.Null(GameObject.Find("PropBreak(Clone)"));
            Data.self.curEnemyLevelI = 3;
            var fire = Tf("Fire").gameObject;
            fire.SetActive(false);
            fire.SetActive(true);
            HeroAt(27);
            HeroAt(30);
            Assert.Equal(hp - 46, hero.curHp);
            Assert.NotNull(Tf("Rock"));
            HeroAt(33.1f);
            Assert.Null(Tf("Rock"));

            var enemy = new GameObject("EnemyBody");
            enemy.layer = Data.self.enemyLayer;
            enemy.AddComponent<BoxCollider>();
            enemy.transform.position = Tf("BridgeTrigger").position;
            Host.Run(0.5f);
            Assert.NotNull(Tf("BridgeTrigger"));
            Object.Destroy(enemy);
            HeroAt(34);
            HeroAt(35);
            HeroAt(36, 1.5f);
            Assert.Null(Tf("GateTrigger"));
            Assert.Null(Tf("BridgeTrigger"));
            Assert.Equal(4, Tf("Gate").localPosition.y, 3);
            Assert.Equal(90, Tf("Bridge").eulerAngles.z, 2);
            Assert.Equal(0.5f, Tf("FallingStone").position.y, 1);

            Transform glow = Tf("BallLight/Glow");
            HeroAt(39, 1);
            Assert.Equal(1, glow.localScale.x, 3);
            HeroAt(45, 1.5f);
            Assert.Equal(3, glow.localScale.x, 3);
            Assert.Equal(3, glow.GetComponent<ParticleSystem>().startSize, 2);
            HeroAt(61);
            Assert.Null(Tf("BallLight"));
            Assert.Empty(Host.Errors);
        }
    }
}
