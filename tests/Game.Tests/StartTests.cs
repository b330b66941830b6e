/*
 * Drives the game through Shell text commands and checks the text dump of the screen. It covers
 * the start screen, moving from start to role select to the pet screen and back, and showing and
 * hiding every panel that UiMgr holds. Every test requires Host.Errors to stay empty.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameOpensOnTheStartScreen()
        {
            Shell.Start();
            string screen = Shell.Run("show");
            Assert.Contains("button Canvas/StartPanel/StartBtn", screen);
            Assert.Contains("text   Canvas/StartPanel/StartBtn/Label = 开始游戏", screen);
            Assert.DoesNotContain("SelectRolePanel", screen);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AClickOpensThePetScreenAndBackClosesIt()
        {
            Shell.Start();
            // A click that succeeds returns an empty string, while a path with no button returns
            // an error text, as the Canvas/Nowhere check shows.
            Assert.Equal("", Shell.Run("click Canvas/StartPanel/StartBtn"));
            Assert.Equal("", Shell.Run("click Canvas/SelectRolePanel/PetBtn"));
            string pets = Shell.Run("show");
            Assert.Contains("button Canvas/PetPanel/BackBtn", pets);
            Assert.Contains("text   Canvas/PetPanel/SkillAndProperty/skillText = " + MenuScene.PetSkills[0], pets);

            // back closes the pet panel only, so role select with its PetBtn is on screen again.
            Assert.Equal("", Shell.Run("back"));
            string roles = Shell.Run("show");
            Assert.DoesNotContain("Canvas/PetPanel", roles);
            Assert.Contains("button Canvas/SelectRolePanel/PetBtn", roles);
            Assert.Contains("no button at Canvas/Nowhere", Shell.Run("click Canvas/Nowhere"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void EveryPanelOnUiMgrOpensAndClosesWithoutAnError()
        {
            Shell.Start();
            foreach (var f in typeof(UiMgr).GetFields())
            {
                var panel = f.GetValue(UiMgr.self) as Component;
                // Fields holding no component, and the camera field, are skipped so only panels
                // get toggled.
                if (panel == null || f.FieldType == typeof(Camera)) continue;
                panel.gameObject.SetActive(true);
                // Running 0.2 seconds lets the panel's enable-time work execute before it is
                // hidden. The field name in the failure message tells which panel logged the
                // error.
                Host.Run(0.2f);
                panel.gameObject.SetActive(false);
                Host.Run(0.1f);
                Assert.True(Host.Errors.Count == 0, f.Name + ": " + string.Join("; ", Host.Errors));
            }
        }
    }
}
