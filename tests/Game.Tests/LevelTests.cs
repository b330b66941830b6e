/*
 * Plays chapter 1 through the menus and then checks how the level's traps, hazards, camera, motion
 * scripts and visual helpers act once the hero reaches set points on the path. Most tests move the
 * hero by placing it with HeroAt while its control is off, or by letting it run with RunTo, then
 * advance time with Host.Step and Host.Run. Triggers are then judged by the positions, scales and
 * sounds they leave behind. Each test ends by requiring that Host.Errors is empty.
 */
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
            // Each menu click must return an empty string from Shell.Run. Any message fails the
            // test at the step that went wrong.
            foreach (var b in new[] { "StartPanel/StartBtn", "SelectRolePanel/GoBtn", "CapterPanel/Capter/Chapter1", "CapterPanel/SelectPetPanel/GoPlayBtn" })
                Assert.Equal("", Shell.Run("click Canvas/" + b));
            // The root named "Level/" must exist before the hero is used.
            Assert.NotNull(Tf(""));
            return Player.self;
        }

        /// <summary>
        /// Returns null when the object is not found, which lets tests assert that a trap was
        /// destroyed.
        /// </summary>
        static Transform Tf(string name) { return Shell.Find("Level/" + name)?.transform; }

        static void RunTo(float z)
        {
            // Capped at 600 frames, so a hero that never reaches z ends the loop instead of
            // hanging the test.
            for (int i = 0; i < 600 && Player.self.myTF.position.z < z; i++) Host.Step(Host.FrameTime);
        }

        // Holds the hero (no control, so it does not run) at z on the path, then runs the frames.
        static void HeroAt(float z, float wait = 0.1f, float y = 0)
        {
            // Control is turned off before the move, so the hero stays where it is placed instead
            // of running on.
            Player.self.curIsDisControl = true;
            Player.self.myTF.position = new Vector3(0, y, z);
            // Leftover velocity is cleared so the placed hero does not drift during the wait.
            Player.self.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Host.Run(wait);
        }

        /// <summary>
        /// Vectors are compared within 0.01, and the message shows both.
        /// </summary>
        static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, want + " != " + got); }

        /// <summary>
        /// Reads the last effect sound played. An empty list throws.
        /// </summary>
        static string LastSound() { var p = Data.self.effectAS.played; return p[p.Count - 1].name; }

        [Fact]
        public void TrapsFireOnceAsTheHeroRunsBy()
        {
            Player hero = Chapter();
            Transform door = Tf("Door"), lift = Tf("ElevatorUp"), down = Tf("ElevatorDown");
            // From past the combat zone the hero runs on by itself.
            HeroAt(46.5f);
            hero.curIsDisControl = false;
            // The door rises from 1 to 5 as the hero passes toward z 51.
            Assert.Equal(1, door.localPosition.y, 3);
            RunTo(51);
            Assert.Equal(5, door.localPosition.y, 3);
            // The lift: the hero stops on it, rides it up and runs on at the top.
            RunTo(55.5f);
            Host.Run(0.3f);
            // On the lift the hero's control is turned off and it stays short of z 56 while it
            // rides.
            Assert.True(hero.curIsDisControl);
            Assert.True(hero.myTF.position.z < 56);
            RunTo(57);
            Assert.False(hero.curIsDisControl);
            // The lift ends raised at 2.5, and the other elevator starts at -0.5 before it sinks.
            Assert.Equal(2.5f, lift.localPosition.y, 3);
            Assert.Equal(-0.5f, down.localPosition.y, 3);
            RunTo(65.5f);
            Assert.True(down.localPosition.y < -0.6f);
            Assert.NotNull(Tf("GroundTrap"));
            RunTo(66.2f);
            Assert.Null(Tf("GroundTrap"));
            // The ground trap destroys itself on contact and plays trap_boom.
            Assert.Equal("trap_boom", LastSound());
            var boom = GameObject.Find("TrapBoom(Clone)");
            var mat = boom.transform.Find("Sheet").GetComponent<Renderer>().material;
            // The explosion's sheet material starts at a quarter by half texture scale. After a
            // second the effect is inactive and the scale is back to 1 by 1.
            Assert.Equal(new Vector2(0.25f, 0.5f), mat.scales["_MainTex"]);
            Host.Run(1);
            Assert.False(boom.activeSelf);
            Assert.Equal(new Vector2(1, 1), mat.scales["_MainTex"]);
            Assert.Equal(-2.5f, down.localPosition.y, 3);

            // Placing the hero through the same triggers again must leave the door and lift where
            // the first pass left them.
            HeroAt(47);
            HeroAt(49, 1);
            HeroAt(55.8f, 1.5f);
            Assert.Equal(5, door.localPosition.y, 3);
            Assert.Equal(2.5f, lift.localPosition.y, 3);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void HazardsHurtTheHeroAndTriggersFireOnceForThePlayerOnly()
        {
            Player hero = Chapter();
            // Damage is checked as the raw hazard value minus this defense.
            int hp = hero.curHp, def = hero.curDefense;
            HeroAt(68);
            // The spikes take 200 less defense, and hp is updated for the next check.
            Assert.Equal(hp -= 200 - def, hero.curHp);
            Assert.Null(Tf("Spikes"));
            // The break effect is taken from the object pool by its clone name.
            var fx = GameObject.Find("ObjectPool").transform.Find("PropBreak/PropBreak(Clone)0").gameObject;
            Assert.True(fx.activeSelf);
            Assert.Contains(Data.self.effectAS.played, c => c.name == "prop_break");
            HeroAt(72, 1.1f);
            Assert.Equal(hp -= 100 - def, hero.curHp);
            Assert.False(fx.activeSelf);
            // After its time the pooled effect is only deactivated, not destroyed.
            Assert.NotNull(fx);
            // The enemy level is raised, then Fire is switched off and on again so the new level
            // is read on enabling.
            Data.self.curEnemyLevelI = 3;
            var fire = Tf("Fire").gameObject;
            fire.SetActive(false);
            fire.SetActive(true);
            HeroAt(69);
            HeroAt(72);
            // Here hp is not reassigned: the fire pass costs 160 less defense in total from the
            // previous value.
            Assert.Equal(hp - (160 - def), hero.curHp);
            Assert.NotNull(Tf("Rock"));
            HeroAt(74.1f);
            Assert.Null(Tf("Rock"));

            // A collider on the enemy layer placed on the bridge trigger must not set the bridge
            // off.
            var enemy = new GameObject("EnemyBody");
            enemy.layer = Data.self.enemyLayer;
            enemy.AddComponent<BoxCollider>();
            enemy.transform.position = Tf("BridgeTrigger").position;
            Host.Run(0.5f);
            Assert.NotNull(Tf("BridgeTrigger"));
            Assert.False(Tf("Bridge").GetComponent<DoRotate>().enabled);
            Object.Destroy(enemy);
            HeroAt(76);
            HeroAt(77);
            // Passing 76, 77 and 78 fires the gate and bridge triggers. Both remove themselves,
            // and the gate, bridge and falling stone end in their final poses.
            HeroAt(78, 1.5f);
            Assert.Null(Tf("GateTrigger"));
            Assert.Null(Tf("BridgeTrigger"));
            Assert.Equal(4, Tf("Gate").localPosition.y, 3);
            Assert.Equal(90, Tf("Bridge").eulerAngles.z, 2);
            Assert.Equal(0.5f, Tf("FallingStone").position.y, 1);

            Transform glow = Tf("BallLight/Glow");
            // The glow stays at scale 1 at z 79, grows to 3 at z 84 along with its particle size
            // and speed, and the whole BallLight is removed once the hero is placed back at 77.
            HeroAt(79, 1);
            Assert.Equal(1, glow.localScale.x, 3);
            HeroAt(84, 1.5f);
            Assert.Equal(3, glow.localScale.x, 3);
            Assert.Equal(3, glow.GetComponent<ParticleSystem>().startSize, 2);
            Assert.Equal(15, glow.GetComponent<ParticleSystem>().startSpeed, 1);
            HeroAt(77);
            Assert.Null(Tf("BallLight"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheCameraFollowsHoldsItsHeightBlendsLooksAndShakesOnceAtATime()
        {
            Player hero = Chapter();
            CameraMgr cam = CameraMgr.self;
            Transform barrel = Tf("Barrel"), camTF = cam.transform, parent = cam.cameraParentTF;
            // The barrel's script at the level's start: the skill camera's flash, a turn and back, a bob, then a push.
            Assert.True(cam.skillCameraTF.gameObject.activeSelf);
            Assert.Equal(45, barrel.eulerAngles.y, 1);
            Host.Run(1);
            Assert.False(cam.skillCameraTF.gameObject.activeSelf);
            Assert.Equal(0, barrel.eulerAngles.y, 1);
            // After the turn back the barrel is still raised above its resting height, which is
            // the bob.
            Assert.True(barrel.position.y > 0.55f);
            Host.Run(2.5f);
            Assert.Equal(96, barrel.position.z, 2);
            Assert.Equal(0.5f, barrel.position.y, 1);
            // The glow follows the barrel to its end position.
            Near(barrel.position, Tf("BarrelGlow").position);
            // A one-step script ends with gravity on too, so its object drops after the move.
            var crate = Kit.Go("Crate");
            crate.transform.position = new Vector3(50, 5, 0);
            var script = Kit.Go("CrateScript");
            // Kit.Add sets the ChangeTarget fields by name: one move of +1 in y over 0.5 seconds,
            // with no rotations or activations.
            Kit.Add<ChangeTarget>(script, "TargetTF", crate.AddComponent<Rigidbody>().transform, "_Moves", new[] { new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 1, 0), Duration = 0.5f } },
                "_Rotates", new ChangeTarget.Rotate[0], "_Active", new ChangeTarget.Active[0]);
            crate.SetActive(true);
            script.SetActive(true);
            Host.Run(1.5f);
            // After the move the crate falls below its start height of 5, which shows gravity was
            // turned on.
            Assert.True(crate.transform.position.y < 5);

            HeroAt(47, 2);
            // With the hero at (0, 0, 47) the camera sits 6 above and 8 behind it.
            Near(new Vector3(0, 6, 39), camTF.position);
            hero.curIsDisControl = false;
            hero.curMoveSpeed = 0;
            // Gravity and speed are turned off so the heights set next are kept.
            hero.GetComponent<Rigidbody>().useGravity = false;
            hero.myTF.position = new Vector3(0, 1.5f, 47);
            Host.Run(1);
            // A rise of 1.5 leaves the camera at 6, while a rise of 3 moves it to between 7 and
            // 7.5.
            Assert.Equal(6, camTF.position.y, 3);
            hero.myTF.position = new Vector3(0, 3, 47);
            Host.Run(2);
            Assert.InRange(camTF.position.y, 7, 7.5f);
            // The offset blends to (0, 10, -8) over one second. About halfway at 0.5 s it is
            // between 7.5 and 8.5, and at 1.1 s it is at 10.
            cam.SetAttachV3(new Vector3(0, 10, -8), 1);
            Host.Run(0.5f);
            Assert.InRange(cam.attachV3.y, 7.5f, 8.5f);
            Host.Run(0.6f);
            Assert.Equal(10, cam.attachV3.y, 3);
            cam.SetLookPosition(new Vector3(0, 0, 90));
            // Without a duration the camera snaps to the look point plus the offset: (0, 0, 90) +
            // (0, 10, -8).
            Near(new Vector3(0, 10, 82), camTF.position);
            cam.SetFollowTarget(null);
            // With follow cleared, a half-second blend ends at (2, 0, 70) + (0, 10, -8).
            cam.SetLookPosition(new Vector3(2, 0, 70), 0.5f);
            Host.Run(0.6f);
            Near(new Vector3(2, 10, 62), camTF.position);

            cam.SetShake();
            Host.Step(Host.FrameTime);
            // A second shake one frame into the first must not add to it: the peak stays 0.15 and
            // the camera parent is back at 0 within ten frames.
            cam.SetShake();
            float top = 0;
            for (int i = 0; i < 10; i++) { Host.Step(Host.FrameTime); top = System.Math.Max(top, parent.localPosition.y); }
            Assert.Equal(0.15f, top, 3);
            Assert.Equal(0, parent.localPosition.y, 4);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MotionScriptsMoveTheirBiont()
        {
            Player hero = Chapter();
            Transform boulder = Tf("Boulder"), drop = Tf("Boulder/Drop");
            Assert.Equal(0, boulder.position.y, 2);
            Assert.False(drop.gameObject.activeSelf);
            float min = 9, max = -9;
            // Over 150 frames the boulder's x swings between about 0 and about 2.
            for (int i = 0; i < 150; i++) { Host.Step(Host.FrameTime); min = System.Math.Min(min, boulder.position.x); max = System.Math.Max(max, boulder.position.x); }
            Assert.InRange(min, -0.1f, 0.1f);
            Assert.InRange(max, 1.85f, 2.1f);
            var flash = drop.GetComponent<FlashMove>();
            // Relative to the player, activation puts the boulder at the hero plus (1, 0, 2).
            flash.relativePositionType = FlashMove.RelativePositionType.Player;
            flash.addPositionV3 = new Vector3(1, 0, 2);
            drop.gameObject.SetActive(true);
            Near(hero.myTF.position + new Vector3(1, 0, 2), boulder.position);
            // Relative to itself, the same offset is added to the boulder's current position,
            // giving the hero plus (2, 0, 4).
            flash.relativePositionType = FlashMove.RelativePositionType.Self;
            drop.gameObject.SetActive(true);
            Near(hero.myTF.position + new Vector3(2, 0, 4), boulder.position);
            // The drop switches itself off after moving, which is why it can be activated again.
            Assert.False(drop.gameObject.activeSelf);

            HeroAt(47);
            // A pooled enemy is spawned ahead of the hero, and its z is sampled after a settling
            // run.
            var enemy = Data.self.objectPool.SetSpawn(MenuScene.Enemies["Enemy0"], new Vector3(3, 0, 90)).transform;
            Host.Run(0.1f);
            float z = enemy.position.z;
            Host.Run(1);
            // Turned to face back, it walks toward -z.
            Assert.Equal(z - enemy.GetComponentInChildren<NormalMove>().speedV3.z, enemy.position.z, 1);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void VisualHelpersSetWhatThePlayerSees()
        {
            Player hero = Chapter();
            HeroAt(47);
            var num = Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, hero.myTF.position).GetComponent<UINumber>();
            Vector3 at = num.hurtNum.localPosition;
            Host.Run(0.6f);
            // With the hero facing forward the number floats by (30, 60) in 0.6 s and hides by 0.9
            // s.
            Near(at + new Vector3(30, 60, 0), num.hurtNum.localPosition);
            Host.Run(0.3f);
            Assert.False(num.gameObject.activeSelf);
            // Turned to face back, the reactivated number floats to the other side, by (-30, 60).
            hero.myTF.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            num.gameObject.SetActive(true);
            Host.Run(0.6f);
            Near(at + new Vector3(-30, 60, 0), num.hurtNum.localPosition);

            float yaw = Tf("Torch/Light").eulerAngles.y;
            // The torch light's yaw must be a whole degree.
            Assert.Equal(System.Math.Round(yaw) % 360, yaw, 3);
            var flame = Tf("Torch/Flame").GetComponent<ParticleSystem>();
            Host.Run(1.5f);
            Assert.Equal("", Shell.Run("click Canvas/GamePanel/BuyPlayer2Btn"));
            // Opening the pack panel pauses the game, and the flame's time stays near 0.5 through
            // the pause and after closing.
            Assert.Equal(0, Time.timeScale);
            Assert.InRange(flame.time, 0.45f, 0.55f);
            Assert.Equal("", Shell.Run("click Canvas/Player2PackPanel/CloseBtn"));
            Assert.Equal(1, Time.timeScale);
            Assert.InRange(flame.time, 0.45f, 0.55f);

            var hud = UiMgr.self.gamePanel;
            var skill = (RectTransform)hud.skillCdIma.transform;
            hud.GetComponent<SkillBtnMove>().hideThisTF();
            Host.Run(0.8f);
            // Hidden, the skill button slides to x 300 within 0.8 s, and shown again it returns to
            // zero.
            Near(new Vector3(300, 0, 0), skill.anchoredPosition3D);
            hud.GetComponent<SkillBtnMove>().ShowThisTF();
            Host.Run(0.8f);
            Assert.Equal(Vector3.zero, skill.anchoredPosition3D);
            var wave = hud.attackObj.transform.Find("WaveText");
            // Reaching z 40 shows the attack banner with its wave text at rest.
            HeroAt(40, 0.8f);
            Assert.True(hud.attackObj.activeSelf);
            Assert.Equal(Vector3.zero, wave.localPosition);
            hud.attackObj.GetComponent<PanelMove>().hideThisTF();
            Host.Run(0.8f);
            Assert.False(hud.attackObj.activeSelf);
            // Hiding slides the wave text up by 200 and then deactivates the banner.
            Near(new Vector3(0, 200, 0), wave.localPosition);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MenuCanvasesAreOrderedAndTheShopSlidesItsGoodsIn()
        {
            Shell.Start();
            Assert.Equal("", Shell.Run("click Canvas/StartPanel/StartBtn"));
            // The search includes inactive children, so every marked canvas is counted.
            var marks = UiMgr.self.GetComponentsInChildren<BRARIRA.UIDepth.UIDepthMark>(true);
            // Marked canvases are numbered 0, 2, 4 in order, leaving the odd values free.
            for (int i = 0; i < marks.Length; i++) Assert.Equal(2 * i, marks[i].GetComponent<Canvas>().sortingOrder);
            var roles = UiMgr.self.selectRolePanel.GetComponentsInChildren<Renderer>();
            Assert.NotEmpty(roles);
            // The hero screen's renderers draw one above its canvas, so the models appear over the
            // panel.
            Assert.All(roles, r => Assert.Equal(UiMgr.self.selectRolePanel.GetComponent<Canvas>().sortingOrder + 1, r.sortingOrder));

            var goods = UiMgr.self.shopPanel.GetComponentInChildren<DoShopMove>(true).GoodsItems;
            Vector2 first = goods[0].anchoredPosition, last = goods[4].anchoredPosition;
            UiMgr.self.shopPanel.SetShowShop();
            // With time scale 0 the first good still finishes its 276 pixel slide in 0.3 s, while
            // the last has not yet finished.
            Time.timeScale = 0;
            Host.Run(0.3f);
            Assert.Equal(first + new Vector2(276, 0), goods[0].anchoredPosition);
            Assert.True(goods[4].anchoredPosition.x < last.x + 276);
            Time.timeScale = 1;
            Host.Run(1);
            // At normal speed the last good also ends 276 pixels along.
            Assert.Equal(last + new Vector2(276, 0), goods[4].anchoredPosition);
            Assert.Equal("", Shell.Run("click Canvas/ShopPanel/CloseBtn"));
            // Closing the shop puts the goods back at their start positions.
            Assert.Equal(first, goods[0].anchoredPosition);
            Assert.Empty(Host.Errors);
        }
    }
}
