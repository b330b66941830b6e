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
    }
}
