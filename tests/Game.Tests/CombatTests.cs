/*
 * Plays real chapters through the game's screens and checks the combat rules: the hero's stats and
 * the damage it takes, zones with doors and waves, spawn caps, the boss zone, enemy attacks and
 * skills and their weighted picks, damage numbers, knockback, coin drops and pooling, the hero's
 * area attack, bullets, loop bullets, the pet's heal and effect anchors. Play calls Shell.Start on
 * every call, so a test can call it a second time to start a new scene. Until runs frames in 0.1 s
 * steps until a condition holds. Get reads private fields by reflection, and Numbers reads the
 * damage numbers back from the screen dump.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CombatTests
    {
        // Starts chapter `chapter` (1-based) from the start screen, with pet `pet` owned and chosen if it is 0 or more.
        static Player Play(int chapter = 1, int pet = -1)
        {
            Shell.Start();
            // The pet level is set after Shell.Start and before any screen opens, so the pet is
            // owned at level 1 by the time the pet screen lists it.
            if (pet >= 0) Data.self.savePetLevels[pet] = 1;
            Shell.Run("click Canvas/StartPanel/StartBtn");
            Shell.Run("click Canvas/SelectRolePanel/GoBtn");
            // Takes a 0-based index, so chapter 3 selects index 2.
            UiMgr.self.capterPanel.capter.SetSelectChapter(chapter - 1);
            if (pet >= 0) Shell.Run("click Canvas/CapterPanel/SelectPetPanel/SelectBtn/Pet" + pet);
            Shell.Run("click Canvas/CapterPanel/SelectPetPanel/GoPlayBtn");
            Shell.Run("click Canvas/CapterPanel/SelectPetPanel/BeStrong/SureBtn");
            // Half a second of frames runs after the play click. Tests then wait for what they
            // need with Until.
            Shell.Run("wait 0.5");
            return Player.self;
        }

        // Runs frames until the condition holds, at most `seconds`.
        static bool Until(Func<bool> done, float seconds = 20)
        {
            // done is checked before every 0.1 s step and once more after the loop, so a condition
            // met on the last step still counts. With seconds = 1, at most ten steps run.
            for (float t = 0; t < seconds && !done(); t += 0.1f) Host.Run(0.1f);
            return done();
        }

        static RunEnemy[] Enemies() { return UnityEngine.Object.FindObjectsOfType<RunEnemy>(); }
        /// <summary>
        /// Reads a non-public instance field by name from the object's runtime type. GetField does
        /// not return private fields declared in a base class, and for an unknown name it gives
        /// null, so GetValue then throws NullReferenceException.
        /// </summary>
        static T Get<T>(object o, string f) { return (T)o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

        // The damage numbers on screen, read from their digit sprites.
        static int[] Numbers(string color = "green")
        {
            // Each dump line whose Num0 image uses a num_ sprite of the given color yields one
            // number. The first 7 characters of a line are its kind column, so the text from there
            // up to /Num0 is the HurtNum object's path. The Num children's sprite names are then
            // read in child order, and the last character of each is joined and parsed: names
            // ending in 5 and 7 give 57.
            return Shell.Show().Split('\n').Where(l => l.Contains("/HurtNum/Num0 sprite=num_" + color))
                .Select(l => int.Parse(string.Concat(Shell.Find(l.Substring(7, l.IndexOf("/Num0") - 7)).GetComponentsInChildren<UnityEngine.UI.Image>()
                    .Where(i => i.gameObject.name.StartsWith("Num")).Select(i => i.sprite.name.Last())))).ToArray();
        }

        /// <summary>
        /// Checks that v lies in the inclusive range lo to lo + spread, 9 by default.
        /// </summary>
        static void In(int lo, int v, int spread = 9) { Assert.InRange(v, lo, lo + spread); }

        [Fact]
        public void TheHeroRunsOnTheFloorWithItsStatsAndTakesHitsLessItsDefence()
        {
            // Pet 4 is owned and chosen, so its MaxHp buffs add to the hero's max health.
            var p = Play(1, 4);
            var save = Data.self.savePlayers[p.id];
            var buffs = Data.self.pets[4].buffs;
            Assert.Equal(Data.self.curPlayerI, p.id);
            // Max health is the base plus growth × saved level plus the pet's MaxHp buff total.
            Assert.Equal(p.maxHpBase + p.maxHpAddWithLevel * save.level + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, 1), p.curMaxHp);
            Assert.Equal(p.weapons[0].attackBase, p.curWeaponAttack);
            int defense = (int)(UiMgr.self.PlayerProperty[p.id].maxDefenseBase + UiMgr.self.PlayerProperty[p.id].DefenseAddWithLevel * save.level);
            Assert.Equal(defense, p.curDefense);
            float z = p.myTF.position.z;
            Shell.Run("wait 1");
            // One second of running moves the hero 4.5 to 5.5 along z, on the ground, with the
            // camera 6 to 11 behind it.
            Assert.InRange(p.myTF.position.z - z, 4.5f, 5.5f);
            Assert.True(p.curIsCollideGround);
            Assert.InRange(p.myTF.position.z - CameraMgr.self.transform.position.z, 6, 11);

            Assert.True(Until(() => p.myTF.position.z > 21));
            // By z 21 the hero has taken exactly one hit from the first scene enemy: that enemy's
            // level-0 attack less the hero's defence.
            Assert.Equal(p.curMaxHp - (MenuScene.SceneEnemyPrefab.GetComponent<SceneEnemy>().levels[0].attack - defense), p.curHp);
            // Entering the zone puts the hero in AttackStart, then in Attack within a second, and
            // its combo count rises within 8 s.
            Assert.True(Until(() => p.curStateType == Player.StateType.AttackStart));
            Assert.True(Until(() => p.curStateType == Player.StateType.Attack, 1));
            Assert.True(Until(() => p.curComboNum > 0, 8));

            int hp = p.curHp;
            p.curDefense = 9999;
            // With defence 9999, a 10-point hit still costs exactly 1 health.
            p.SetReceiveAttack(10, Vector3.zero);
            Assert.Equal(hp - 1, p.curHp);
            // At 1 health the next hit kills. Death sets game over and the Dead state, and brings
            // up the dead panel.
            p.curHp = 1;
            Assert.True(Until(() => p.isDead));
            Assert.True(Data.self.isGameOver);
            Assert.Equal(Player.StateType.Dead, p.curStateType);
            Assert.Contains("Canvas/DeadPanel", Shell.Show());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AZoneClosesItsDoorsSpawnsItsWavesAndOpensWhenTheyAreCleared()
        {
            var p = Play();
            Assert.True(Until(() => p.curStateType == Player.StateType.AttackStart));
            Shell.Run("wait 0.6");
            string screen = Shell.Show();
            // 0.6 s after AttackStart, the fight-start text and the wave text are on screen and
            // the game mode is RunAttack.
            Assert.Contains("text   Canvas/GamePanel/AttackStart = 战斗开始", screen);
            Assert.Contains("Canvas/GamePanel/Attack/WaveText", screen);
            Assert.Equal(GameMode.RunAttack, Data.self.curGameMode);
            var door = Shell.Find("Level/CombatZone/Door0").transform;
            // Door0 at local y 0 is closed. After the zone clears, it sinks to -4.
            Assert.Equal(0, door.localPosition.y, 2);
            // Two enemies spawn within 2 s, each 2 to 3 ahead of the hero along z.
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2, 2));
            Assert.Equal(2, Enemies().Length);
            Assert.All(Enemies(), e => Assert.InRange(e.transform.position.z - p.myTF.position.z, 2, 3));

            // The hero's own fighting clears the zone within 40 s. The mode returns to Run while
            // the hero is still out of control, and 1.6 s later saveCoin reads 10 and the go-on
            // text shows.
            Assert.True(Until(() => Data.self.curGameMode == GameMode.Run, 40));
            Assert.Equal(0, Data.self.curAttackModeEnemyNum);
            Assert.True(p.curIsDisControl);
            Shell.Run("wait 1.6");
            Assert.Equal(10, Data.self.saveCoin);
            Assert.Contains("text   Canvas/GamePanel/GoNext = 继续前进", Shell.Show());
            Shell.Run("wait 0.6");
            Assert.Equal(-4, door.localPosition.y, 2);
            float z = p.myTF.position.z;
            Shell.Run("wait 0.5");
            // 0.5 s after the door has sunk, the hero runs on by more than 2 along z.
            Assert.True(p.myTF.position.z > z + 2);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void SpawnsPauseAtTheEnemyCapAndComeEarlyOnAClearField()
        {
            var p = Play();
            // The cap is 2 and the hero's attack is off. Two enemies come, none die, and nothing
            // more spawns in 6 s.
            ChapterMgr.self.maxEnemyNum = 2;
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            p.attackObj.SetActive(false);
            Shell.Run("wait 6");
            Assert.Equal(2, Data.self.curAttackModeEnemyNum);
            // The wave timer waited with the spawns.
            ChapterMgr.self.maxEnemyNum = 6;
            // Once the cap is raised to 6, nothing arrives in the first 4.5 s, and within the next
            // 0.7 s the count goes from 2 to 5.
            Shell.Run("wait 4.5");
            Assert.Equal(2, Data.self.curAttackModeEnemyNum);
            Shell.Run("wait 0.7");
            Assert.Equal(5, Data.self.curAttackModeEnemyNum);

            // In a new game, killing both first enemies empties the field, and the next spawn
            // comes within 0.2 s, bringing the count to 3.
            Play();
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            foreach (var e in Enemies()) e.SetReceiveAttack(int.MaxValue, Vector3.zero);
            Assert.Equal(0, Data.self.curAttackModeEnemyNum);
            Shell.Run("wait 0.2");
            Assert.Equal(3, Data.self.curAttackModeEnemyNum);
        }

        [Fact]
        public void ABossZoneWaitsForTheDialogueBringsTheBossAndItsDeathSweepsTheFieldAndWinsFeathersAndPetFood()
        {
            // Chapter 3 ends in the boss zone. Its dialogue shows before the zone's fight mode
            // starts.
            var p = Play(3);
            Assert.True(Until(() => Shell.Show().Contains("text   Canvas/GamePanel/BossDia = ")));
            Assert.NotEqual(GameMode.RunAttack, Data.self.curGameMode);
            // Out of the zone and back in during the dialogue: the zone still starts once, its doors rise once.
            Vector3 at = p.myTF.position;
            p.myTF.position = at - new Vector3(0, 0, 10);
            Host.Run(0.5f);
            p.myTF.position = at;
            Assert.True(Until(() => Shell.Show().Contains("text   Canvas/GamePanel/BossCome = BOSS来袭"), 3));
            Shell.Run("wait 1");
            // The boss zone's door is closed (local y 0) one second after the boss notice.
            Assert.Equal(0, Shell.Find("Level/BossZone/Door0").transform.localPosition.y, 2);
            RunEnemy boss = null;
            Assert.True(Until(() => (boss = Enemies().FirstOrDefault(e => e.isBoss)) != null, 3));
            Shell.Run("wait 0.1");
            // 0.1 s after it appears, the boss is still in Born and its health bar is full.
            Assert.Equal(RunEnemy.StateType.Born, boss.curStateType);
            Assert.Contains("image  Canvas/GamePanel/BossHp/Bar sprite=boss_hp fill=1", Shell.Show());
            // Within 15 s, at least four other enemies join the boss.
            Assert.True(Until(() => Enemies().Count(e => !e.isBoss) >= 4, 15));

            // Damage equal to the boss's private curHp kills it in one hit. The win flag is set at
            // once, and every enemy on the field is Dead as well.
            boss.SetReceiveAttack(Get<int>(boss, "curHp"), Vector3.zero);
            Assert.True(Data.self.isGameWin);
            Assert.Contains("text   Canvas/GamePanel/KillBoss = 击败BOSS", Shell.Show());
            Assert.All(Enemies(), e => Assert.Equal(RunEnemy.StateType.Dead, e.curStateType));
            Assert.True(Until(() => p.curStateType == Player.StateType.Win, 3));
            Shell.Run("wait 2.5");
            Assert.Contains("Canvas/WinPanel", Shell.Show());
            // The boss win brings saveOrderWingDebs[0] to at least 5 and pet food to at least 10,
            // and records the boss chapter as passed.
            Assert.True(Data.self.saveOrderWingDebs[0] >= 5 && Data.self.savePetFood >= 10);
            Assert.Equal(MenuScene.BossChapterI, Data.self.savePassChapterI);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AnEnemyAttacksTheHeroInFrontAndPlaysTheSkillItPicked()
        {
            // Chapter 2's enemies are at level index 1.
            var p = Play(2);
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            var e = Enemies()[0];
            Assert.Equal(1, e.curLevelI);
            // The hero holds out, without fighting back, while the enemies act.
            p.attackObj.SetActive(false);
            p.curHp = 100000;
            // Six rounds run. In each, the enemy enters Skill with exactly one skill active, and
            // its move parent is active exactly when that skill controls movement. It then goes
            // back to Move with the move parent on, and is placed 3 ahead of the hero for the next
            // round.
            for (int n = 0; n < 6; n++)
            {
                Assert.True(Until(() => e.curStateType == RunEnemy.StateType.Skill, 6));
                var skill = e.skills.Single(s => s.skillParent.gameObject.activeSelf).skillParent;
                Assert.Equal(skill.curIsControlMove, e.moveParentObj.activeSelf);
                Assert.True(Until(() => e.curStateType == RunEnemy.StateType.Move, 3));
                Assert.True(e.moveParentObj.activeSelf);
                e.transform.position = p.myTF.position + new Vector3(0, 0, 3);
            }

            // Facing the hero it walks at, it strikes the hero in front of it (the other enemies and the bullets gone).
            foreach (var o in Enemies()) if (o != e) o.SetReceiveAttack(int.MaxValue, Vector3.zero);
            foreach (var b in Shell.Find("ObjectPool/EnemyBullet").GetComponentsInChildren<Bullet0>()) b.gameObject.SetActive(false);
            e.transform.position = p.myTF.position + new Vector3(0, 0, 1.5f);
            int hp = 0;
            // hp is read on every poll before the Attack state, so it holds the health from just
            // before the strike.
            Assert.True(Until(() => { if (e.curStateType == RunEnemy.StateType.Attack) return true; hp = p.curHp; return false; }, 4));
            // Exactly one attack is active, and exactly one EnemyHit bullet is in the pool.
            Assert.Single(e.attacks, a => a.attackParent.gameObject.activeSelf);
            Assert.Single(Shell.Find("ObjectPool/EnemyHit").GetComponentsInChildren<Bullet0>());
            Assert.True(Until(() => e.curStateType == RunEnemy.StateType.Move, 1));
            var hit = MenuScene.EnemyHit.GetComponent<Bullet0>();
            // The damage is the hit's base plus one level of growth, less defence, with up to 9
            // more.
            In(hit.attackBase + hit.attackAddWithLevel - p.curDefense, hp - p.curHp);

            // A second player-layer body in reach, off to the side, starts no second attack (over rounds whose rolls differ).
            var twin = Kit.Go("Twin");
            twin.layer = Data.self.playerLayer;
            twin.AddComponent<SphereCollider>().radius = 0.1f;
            twin.SetActive(true);
            for (int n = 0; n < 8; n++)
            {
                Assert.True(Until(() =>
                {
                    if (e.curStateType == RunEnemy.StateType.Attack) return true;
                    e.transform.position = p.myTF.position + new Vector3(0, 0.5f, 1.5f);
                    twin.transform.position = e.transform.position + new Vector3(1.7f, 0, -0.3f);
                    return false;
                }, 6));
                Assert.Single(e.attacks, a => a.attackParent.gameObject.activeSelf);
                Assert.True(Until(() => e.curStateType == RunEnemy.StateType.Move, 1));
            }
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheWeightedPickFollowsTheWeights()
        {
            Play();
            Assert.True(Until(() => Enemies().Length > 0));
            Shell.Run("wait 0.1");
            var e = Enemies()[0];
            // Each picker is run 400 times by reflection. Index 0 must come up 270 to 330 times,
            // around 300, which is three quarters of the picks.
            foreach (var pick in new[] { ("SetSelectAttack", "curAttackI"), ("SetSelectSkill", "curSkillI") })
            {
                int first = 0;
                for (int i = 0; i < 400; i++)
                {
                    typeof(RunEnemy).GetMethod(pick.Item1, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(e, null);
                    if (Get<int>(e, pick.Item2) == 0) first++;
                }
                Assert.InRange(first, 270, 330);
            }
        }

        [Fact]
        public void AnEnemyShowsItsDamageIsKnockedBackDiesDropsCoinsAndIsRecycled()
        {
            var p = Play();
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            p.attackObj.SetActive(false);
            var e = Enemies()[0];
            // A 57-point hit with knockback (0, 3, 4) is followed by a 68-point hit with true as
            // its third argument. After 0.05 s they show as one green 57 and one red 68, the hurt
            // skin effect is on, z velocity reads 4, y velocity is not upward, and two hurt
            // effects are in the pool.
            e.SetReceiveAttack(57, new Vector3(0, 3, 4));
            e.SetReceiveAttack(68, Vector3.zero, true);
            Shell.Run("wait 0.05");
            Assert.Equal(new[] { 57 }, Numbers());
            Assert.Equal(new[] { 68 }, Numbers("red"));
            Assert.True(e.hurtSkinEffectTF.gameObject.activeSelf);
            Assert.Equal(4, e.myRigidbody.velocity.z, 0);
            Assert.True(e.myRigidbody.velocity.y <= 0);
            Assert.Equal(2, Shell.Find("ObjectPool/HurtEffect").GetComponentsInChildren<DelayHide>().Length);
            Shell.Run("wait 0.2");
            // The hurt skin effect is off again within 0.2 s.
            Assert.False(e.hurtSkinEffectTF.gameObject.activeSelf);

            int coins = Data.self.saveCoin;
            // The killing hit sets Dead and lowers the live count from 2 to 1 at once. 1.1 s later
            // two coins have dropped and been added, with one death effect, and 0.6 s after that
            // the enemy's object is inactive.
            e.SetReceiveAttack(100000, Vector3.zero);
            Assert.Equal(RunEnemy.StateType.Dead, e.curStateType);
            Assert.Equal(1, Data.self.curAttackModeEnemyNum);
            Shell.Run("wait 1.1");
            Assert.Equal(coins + 2, Data.self.saveCoin);
            Assert.Equal(2, Shell.Find("ObjectPool/Coin").GetComponentsInChildren<DelayHide>().Length);
            Assert.Single(Shell.Find("ObjectPool/DeadEffect").GetComponentsInChildren<DelayHide>());
            Shell.Run("wait 0.6");
            Assert.False(e.gameObject.activeSelf);

            Play();
            // In a new game, killing the scene enemy clone adds 3 coins within 1.7 s, and
            // afterwards FindObjectsOfType no longer returns an object of that name.
            var se = UnityEngine.Object.FindObjectsOfType<SceneEnemy>().Single(s => s.name == "SceneEnemy(Clone)");
            coins = Data.self.saveCoin;
            se.SetReceiveAttack(100000, Vector3.zero);
            Shell.Run("wait 1.7");
            Assert.Equal(coins + 3, Data.self.saveCoin);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<SceneEnemy>(), s => s.name == "SceneEnemy(Clone)");
            Assert.Empty(Host.Errors);
        }
    
        [Fact]
        public void TheHerosAttackHitsEveryEnemyAroundForBasePlusLevelGrowthPlusWeaponAttackAndShakes()
        {
            var p = Play();
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            // Each enemy is moved 2 ahead of the hero and 1 up, at the hero's x plus the enemy's
            // own x.
            foreach (var e in Enemies()) e.transform.position = p.myTF.position + new Vector3(e.transform.position.x, 1, 2);
            var atk = p.attackObj.GetComponent<RangeAttackSkill>();
            // The test waits for the camera's private isShaking flag, and by then both enemies
            // show a number.
            Assert.True(Until(() => Get<bool>(CameraMgr.self, "isShaking"), 1));
            var hits = Numbers();
            Assert.Equal(2, hits.Length);
            // Each number is the skill's base plus growth × saved hero level plus weapon attack,
            // with up to 9 more.
            Assert.All(hits, n => In(atk.attackBase + atk.attackAddWithLevel * Data.self.savePlayers[p.id].level + (int)p.curWeaponAttack, n));
            // 0.85 s later the numbers are gone, and the next swing shows two again within a
            // further 0.2 s.
            Shell.Run("wait 0.85");
            Assert.Empty(Numbers());
            Assert.True(Until(() => Numbers().Length == 2, 0.2f));
        }

        [Fact]
        public void BulletsHitTheirTargetOnceAndSceneryEndsOrStopsThem()
        {
            var p = Play();
            // The hero is held still, so only the test's bullets touch it.
            p.curIsDisControl = true;
            Shell.Run("wait 0.1");
            var pool = Data.self.objectPool;
            // A new bullet already on the hero in its first frame hits with its attack, set in its Start.
            var b = pool.SetSpawn(MenuScene.EnemyBullet, p.myTF.position + new Vector3(0, 1, 0), Quaternion.Euler(new Vector3(0, 180, 0)));
            int hp = p.curHp, atk = MenuScene.EnemyBullet.GetComponent<Bullet0>().attackBase;
            Assert.True(Until(() => p.curHp != hp, 1));
            // Health falls by atk - defence, plus up to 9, and the bullet is then inactive. Half a
            // second later the total loss is still in that range, so the bullet hit only once.
            In(hp - atk - 9 + p.curDefense, p.curHp);
            Assert.True(p.GetComponent<Rigidbody>().velocity.z < 0);
            Assert.False(b.activeSelf);
            Shell.Run("wait 0.5");
            Assert.InRange(hp - p.curHp, atk - p.curDefense, atk - p.curDefense + 9);

            // A Stay-mode bullet is moved 3 ahead of the hero and a normal one is spawned 6 ahead.
            // Within 0.5 s the normal one is inactive while the Stay one holds at z + 3, and the
            // Stay one hides within 1.6 s more.
            var stay = pool.SetSpawn(MenuScene.EnemyBullet, p.myTF.position + new Vector3(0, 5, 3), Quaternion.identity);
            stay.GetComponent<Bullet0>().sceneAffectMode = Bullet0.SceneAffectMode.Stay;
            Shell.Run("wait 0.02");
            stay.transform.position = p.myTF.position + new Vector3(0, 0, 3);
            b = pool.SetSpawn(MenuScene.EnemyBullet, p.myTF.position + new Vector3(0, 0, 6), Quaternion.identity);
            Shell.Run("wait 0.5");
            Assert.False(b.activeSelf);
            Assert.True(stay.activeSelf);
            Assert.Equal(p.myTF.position.z + 3, stay.transform.position.z, 1);
            Shell.Run("wait 1.6");
            Assert.False(stay.activeSelf);
        }

        [Fact]
        public void ALoopBulletHitsOncePerCooldown()
        {
            // Pet 0 is chosen. One enemy is killed, and the other's NormalMove speed is zeroed so
            // it stays inside the pet field spawned on it.
            var p = Play(1, 0);
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            p.attackObj.SetActive(false);
            var e = Enemies()[0];
            Enemies()[1].SetReceiveAttack(int.MaxValue, Vector3.zero);
            e.GetComponentInChildren<NormalMove>().speedV3 = Vector3.zero;
            Shell.Run("wait 0.1");
            int combo = p.curComboNum;
            Data.self.objectPool.SetSpawn(MenuScene.PetField, e.transform.position);
            // The first hit, opened just before frames with no physics step (time stopped), lands on the next step.
            Host.Step(Host.FrameTime);
            TimeScaleTool.SetPause(true);
            Host.Run(0.2f);
            TimeScaleTool.SetPause(false);
            Host.Step(Host.FrameTime);
            // The first hit raises the combo by one. Over the next 1.7 s three more land, one per
            // cooldown.
            Assert.Equal(combo + 1, p.curComboNum);
            Shell.Run("wait 1.7");
            Assert.Equal(combo + 4, p.curComboNum);
            // Every number on screen lies between 50 and 59.
            Assert.All(Numbers(), n => In(40 + 10 * 1, n));
        }

        [Fact]
        public void SkillsSpawnTheirStepsThePetHealsAndEffectsFollowTheirAnchors()
        {
            var p = Play(1, 0);
            p.curIsDisControl = true;
            int max = p.curMaxHp;
            p.curHp = max - 500;
            // From max - 500, the pet heals once within 3.1 s by 50 + 20 × 1 = 70. From max - 10,
            // the next heal stops at max.
            Assert.True(Until(() => p.curHp > max - 500, 3.1f));
            Assert.Equal(max - 500 + 50 + 20 * 1, p.curHp);
            p.curHp = max - 10;
            Assert.True(Until(() => p.curHp == max, 3.1f));

            p.curIsDisControl = false;
            Assert.True(Until(() => Data.self.curAttackModeEnemyNum == 2));
            RunEnemy e = null;
            Assert.True(Until(() => (e = Enemies().FirstOrDefault(x => x.curStateType == RunEnemy.StateType.Skill)) != null, 8));
            var skill = e.skills.Single(s => s.skillParent.gameObject.activeSelf);
            // The enemy is moved mid-skill to 1.5 left of the hero and 6 ahead, while no enemy
            // bullet exists yet. 0.36 s later, one bullet is at the enemy's x, at height 1, 0.4 to
            // 2.1 toward the hero, facing -z, and scaled 2 for skills[1] or 1 otherwise.
            e.transform.position = p.myTF.position + new Vector3(-1.5f, 1, 6);
            Assert.Empty(Shell.Find("ObjectPool/EnemyBullet").GetComponentsInChildren<Bullet0>());
            Shell.Run("wait 0.36");
            var b = Shell.Find("ObjectPool/EnemyBullet").GetComponentsInChildren<Transform>().First(t => t.name.Contains("Clone") && Math.Abs(t.position.x - e.transform.position.x) < 0.01f);
            Assert.Equal(1, b.position.y, 2);
            Assert.InRange(e.transform.position.z - b.position.z, 0.4f, 2.1f);
            Assert.True(b.forward.z < -0.99f);
            Assert.Equal(skill == e.skills[1] ? 2 : 1, b.localScale.x, 2);
            // The skill object hides within 0.5 s.
            Assert.True(Until(() => !skill.skillParent.gameObject.activeSelf, 0.5f));
            // A pitch and yaw offset turns about the enemy's own axes: facing -z, the bullet flies to -x and dips.
            skill.skillParent.GetComponent<SpawnBullet>().steps[0].rotationV3 = new Vector3(30, 90, 0);
            skill.skillParent.gameObject.SetActive(true);
            Transform dipped = null;
            for (int i = 0; i < 15 && dipped == null; i++)
            {
                Host.Step(Host.FrameTime);
                dipped = Shell.Find("ObjectPool/EnemyBullet").GetComponentsInChildren<Bullet0>().Select(x => x.transform).FirstOrDefault(t => t.forward.x < -0.86f);
            }
            // Pitch 30 gives a forward with y = -sin 30° = -0.5 and a horizontal part of cos 30° ≈
            // 0.866. Yaw 90 turns that horizontal part to -x for an enemy facing -z, which is why
            // the bullet is looked for with forward.x below -0.86.
            Assert.Equal(-0.5f, dipped.forward.y, 2);

            var fx = p.attackObj.transform.Find("AttackEffect");
            // The attack effect sits at the weapon anchor plus 0.5 up.
            Assert.Equal(p.myTF.Find("Model/WeaponPos").position + new Vector3(0, 0.5f, 0), fx.position);
            Assert.Empty(Host.Errors);
        }
    }
}
