/*
 * Drives the whole game from its screens to check the chapter flow: the start button, which
 * chapters a save unlocks, loading into a run, the run HUD, winning, dying, the endless mode, the
 * tutorial and the update-pack download. Each test begins a fresh game. OnChapterScreen writes a
 * save into a new temp folder, starts the game on it and opens the chapter screen, and Play goes
 * on from there into a run. Time moves only when a test calls Host.Run or Host.Step, and screens
 * are checked as the text lines that Shell.Show gives back. The download tests point the game at
 * PackServer, a local server that holds back its reply until released, so the state during the
 * download can be checked before it ends.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Game.Tests.Typed;

namespace Game.Tests
{
    public class ChaptersTests
    {
        /// <summary>
        /// Path prefixes for Shell lookups. Pets sits under Capters, so Pets + "GoPlayBtn" reads
        /// Canvas/CapterPanel/SelectPetPanel/GoPlayBtn.
        /// </summary>
        const string Capters = "Canvas/CapterPanel/", Pets = Capters + "SelectPetPanel/", Hud = "Canvas/GamePanel/";

        /// <summary>
        /// False both when nothing is at the path and when the object or any of its parents is
        /// inactive, so tests can ask about panels that may not exist without a null check.
        /// </summary>
        static bool Shown(string path) { var go = Shell.Find(path); return go != null && go.activeInHierarchy; }

        // A game from a save holding these fields (JSON members), on the chapter screen as the hero screen's play button opens it.
        static void OnChapterScreen(string save = "")
        {
            // The folder is unique to this call (a GUID written without dashes), so tests never
            // read each other's saves. The fields are wrapped in braces, so "savePassChapterI":1
            // becomes the file {"savePassChapterI":1}, and the default argument gives {}.
            string dir = Path.Combine(Path.GetTempPath(), "brawler-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, Data.SaveFileName), "{" + save + "}");
            // The save is written before Shell.Start so that the game starts from it.
            Shell.Start(dir);
            Do("click Canvas/StartPanel/StartBtn");
            UiMgr.self.selectRolePanel.gameObject.SetActive(false);
            UiMgr.self.capterPanel.gameObject.SetActive(true);
        }

        // Chooses chapter n (1-based) and plays it from the pet screen, past the fighting-power advice.
        static void Play(int n, float wait = 4)
        {
            // Both clicks go in one call: the chapter button first, because it opens the pet
            // screen that holds GoPlayBtn.
            Do("click " + Capters + "Capter/Chapter" + n, "click " + Pets + "GoPlayBtn");
            // The advice dialog appears only sometimes, so it is answered only when shown. The
            // default wait of 4 seconds lets the load finish, and callers pass less to stop while
            // it is still going.
            if (Shown(Pets + "BeStrong")) Do("click " + Pets + "BeStrong/SureBtn");
            Host.Run(wait);
        }

        static void MoveHero(float z)
        {
            // The hero stays where it is put: it would run on by itself.
            Player.self.curIsDisControl = true;
            Player.self.transform.position = new Vector3(0, 1, z);
            // 0.3 s of frames lets the level react to the new spot before the caller checks
            // anything.
            Host.Run(0.3f);
        }

        // Kills what the zone has spawned, as the hero's fighting would.
        static void KillEnemies(float seconds)
        {
            // Steps of 0.5 s: seconds = 0.5 gives one pass and 4 gives eight. Each pass hits every
            // RunEnemy present for 99999 and then runs frames, so enemies of a later wave are
            // caught on the next pass.
            for (float t = 0; t < seconds; t += 0.5f)
            {
                foreach (var e in UnityEngine.Object.FindObjectsOfType<RunEnemy>()) e.SetReceiveAttack(99999, Vector3.zero, false);
                Host.Run(0.5f);
            }
        }

        [Fact]
        public void TheStartButtonSlidesInLightsUpAndOpensTheHeroScreen()
        {
            Shell.Start();
            var btn = Shell.Find("Canvas/StartPanel/StartBtn").transform;
            // Two seconds cover the slide-in: afterwards the button sits at local x 0 to three
            // decimals, and its light and mask children are on screen.
            Host.Run(2);
            Assert.Equal(0, btn.localPosition.x, 3);
            string screen = Shell.Show();
            Assert.Contains("Canvas/StartPanel/StartBtn/Light2", screen);
            Assert.Contains("Canvas/StartPanel/StartBtn/Mask2", screen);
            Do("click Canvas/StartPanel/StartBtn");
            Assert.False(Shown("Canvas/StartPanel"));
            Assert.True(Shown("Canvas/SelectRolePanel"));
        }

        [Fact]
        public void TheChapterScreenOpensUpToTheChapterAfterTheLastPassedOneAndALockedOneCantBeChosen()
        {
            // savePassChapterI is the 0-based index of the last passed chapter. A value of 1 means
            // Chapter2 was passed, so Chapter1 to Chapter3 are enabled and every chapter from
            // Chapter4 on is disabled.
            OnChapterScreen("\"savePassChapterI\":1");
            string screen = Shell.Show();
            for (int n = 1; n <= MenuScene.ChapterN; n++)
                Assert.Contains("button " + Capters + "Capter/Chapter" + n + (n <= 3 ? "\n" : " (disabled)"), screen.Replace("\r", ""));
            // Clicking a disabled button through Shell.Run returns a message and does not open the
            // pet screen.
            Assert.Contains("not clickable", Shell.Run("click " + Capters + "Capter/Chapter4"));
            Assert.False(Shown(Pets));
            Do("click " + Capters + "Capter/Chapter3");
            // selectLevel is 0-based: Chapter3 gives 2.
            Assert.Equal(2, UiMgr.self.capterPanel.selectLevel);
            Assert.True(Shown(Pets + "GoPlayBtn"));
        }

        [Fact]
        public void PlayLoadsTheChapterBehindATipAndABarThatFollowsTheLoadThenOpensTheHud()
        {
            OnChapterScreen();
            Do("click " + Capters + "Capter/Chapter1");
            // The button's Click is called directly, and the Held load is queued right after it,
            // before any frame runs.
            Shell.Find(Pets + "GoPlayBtn").GetComponent<UnityEngine.UI.Button>().Click();
            // A load queued first holds the chapter's back: the bar waits at 0 until the chapter's own load moves.
            bool held = true;
            Host.RegisterScene(99, "Held", () => held = false);
            Application.LoadLevelAsync("Held");
            Assert.Contains("text   Canvas/LoadPanel/Tip = 小提示：", Shell.Show());
            var bar = Shell.Find("Canvas/LoadPanel/Progress").GetComponent<UnityEngine.UI.Image>();
            float last = bar.fillAmount;
            while (Shown("Canvas/LoadPanel"))
            {
                // The bar must never shrink from one frame to the next. It stays at 0 while the
                // Held load is pending and stays under 0.91 until a Level object exists. After
                // that it may not pass 1.01, one hundredth over full.
                Assert.True(bar.fillAmount >= last && bar.fillAmount <= (held ? 0 : Shell.Find("Level") == null ? 0.91f : 1.01f));
                last = bar.fillAmount;
                Host.Step(Host.FrameTime);
            }
            // The loop ends when the load panel hides, and by then the bar has reached full.
            Assert.True(last >= 1);
            Host.Run(0.1f);
            Data d = Data.self;
            // Chapter1 is index 0 in Data. It starts at enemy level 0, in the main chapter mode
            // and in run mode.
            Assert.Equal((0, 0, ChapterMode.Main, GameMode.Run), (d.curChapterI, d.curEnemyLevelI, d.curChapterMode, d.curGameMode));
            Assert.Equal(d.curPlayerI, Player.self.id);
            string screen = Shell.Show();
            // The head sprite's name is built from the hero's index, and the skill cooldown image
            // starts empty (fill 0).
            Assert.Contains("image  " + Hud + "Head sprite=head_" + d.curPlayerI, screen);
            Assert.Contains("image  " + Hud + "SkillCD sprite=skill_cd fill=0", screen);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheHudPlacesTheCombatRoomFollowsTheHeroAndCountsTheRemainingWaves()
        {
            OnChapterScreen();
            Play(1);
            Transform bar = Shell.Find(Hud + "RunProgress").transform;
            // The combat room's marker sits at x -60 on the progress bar. With the hero at z 20,
            // the hero's marker is at x -180.
            Assert.Equal(-60, bar.Find("AttackRoom(Clone)").localPosition.x, 1);
            MoveHero(20);
            Assert.Equal(-180, bar.Find("PlayerMark").localPosition.x, 1);
            // z 40 lies inside the combat zone. The fight starts with two waves left, one pass of
            // KillEnemies leaves one, and four more seconds of kills clear the zone and bring back
            // the run HUD.
            MoveHero(40);
            string fight = Shell.Show();
            Assert.Contains("text   " + Hud + "Attack/WaveText = 剩余波数:2", fight);
            Assert.Contains("text   " + Hud + "AttackStart = 战斗开始", fight);
            KillEnemies(0.5f);
            Assert.Contains("text   " + Hud + "Attack/WaveText = 剩余波数:1", Shell.Show());
            KillEnemies(4);
            Assert.Equal(GameMode.Run, Data.self.curGameMode);
            Assert.False(Shown(Hud + "Attack"));
            Assert.True(Shown(Hud + "Run"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ReachingTheWinPointPassesTheChapterGrantsRewardsOffersThePackAndLeadsBack()
        {
            OnChapterScreen();
            Play(1);
            int coin = Data.self.saveCoin;
            // z 100 is the chapter's win point. The win flag is set at once, and the win panel
            // shows within two seconds.
            MoveHero(100);
            Assert.True(Data.self.isGameWin);
            Host.Run(2);
            Assert.True(Shown("Canvas/WinPanel"));
            var gains = ChapterMgr.self.mainChapters[0].winGains;
            int got = Data.self.saveCoin - coin;
            // The coin gain lies between minNum and maxNum - 1, because the upper bound is
            // excluded. The next test checks that rule on its own.
            Assert.InRange(got, gains[0].minNum, gains[0].maxNum - 1);
            Assert.Contains("text   Canvas/WinPanel/Box/Coin/Num = " + got, Shell.Show());
            string save = File.ReadAllText(Data.GetSavePath());
            // The save on disk holds the passed chapter as index 0 together with the new coin
            // total.
            Assert.Contains("\"savePassChapterI\":0", save);
            Assert.Contains("\"saveCoin\":" + Data.self.saveCoin, save);
            // 3.5 more seconds bring up the pack offer. Closing it and going back to the chapters
            // leaves the HUD hidden, with Chapter2 now enabled.
            Host.Run(3.5f);
            Assert.True(UiMgr.self.isFromWinPanel);
            Do("click Canvas/Player1PackPanel/CloseBtn", "click Canvas/WinPanel/GoCapterBtn");
            Assert.False(Shown(Hud));
            Assert.Contains("button " + Capters + "Capter/Chapter2\n", Shell.Show().Replace("\r", ""));
        }

        [Fact]
        public void ARewardRangesUpperBoundIsNeverRolled()
        {
            OnChapterScreen();
            // The only gain is pet food from 7 to 8. Since 8 is never rolled, every grant is
            // exactly 7, and with no coin gain the coin row stays hidden.
            ChapterMgr.self.mainChapters[0].winGains = new[] { new ChapterMgr.WinGain { thingType = ChapterMgr.Chapter.ThingType.PetFood, minNum = 7, maxNum = 8 } };
            for (int i = 1; i <= 6; i++)
            {
                // Each activation of the win panel grants once, so after the i-th one the pet food
                // is 7 × i. The panel is turned off again so that the next SetActive(true) counts
                // as a new activation.
                UiMgr.self.winPanel.gameObject.SetActive(true);
                Host.Run(0.1f);
                UiMgr.self.winPanel.gameObject.SetActive(false);
                Assert.Equal(7 * i, Data.self.savePetFood);
            }
            Assert.False(Shown("Canvas/WinPanel/Box/Coin"));
        }

        [Fact]
        public void DeathShowsTheDeadPanelAndABoughtGiftRevivesTheHero()
        {
            OnChapterScreen();
            Play(1);
            // A hit far above any health kills the hero. Half a second later the game-over flag is
            // set and the dead panel shows.
            Player.self.SetReceiveAttack(999999, Vector3.zero, false);
            Host.Run(0.5f);
            Assert.True(Data.self.isGameOver);
            Assert.True(Shown("Canvas/DeadPanel"));
            Paid("click Canvas/DeadPanel/GiftBtn", "click Canvas/GiftPanel/SuperVIP", "wait 2", "click Canvas/GiftPanel/CloseBtn");
            Assert.False(Data.self.isGameOver);
            Assert.False(Shown("Canvas/DeadPanel"));
            // Buying the gift and closing its panel clears game over, hides the dead panel and
            // brings the hero back at full health.
            Assert.Equal(Player.self.curMaxHp, Player.self.curHp);
        }

        // Ends a wave of the endless zone as the fight would: enemies on the field, then none.
        static void ClearWave()
        {
            // Frames run after each step, so the game sees the field occupied and then empty.
            Data.self.curAttackModeEnemyNum = 2;
            Host.Run(0.2f);
            Data.self.curAttackModeEnemyNum = 0;
            Host.Run(0.2f);
        }

        [Fact]
        public void EndlessModeCountsClearedWavesAndSavesTheBestWithItsHero()
        {
            OnChapterScreen();
            Do("click " + Capters + "AttackEndlessBtn");
            // The endless panel shows the hero's model, with an Animator somewhere under RolePos.
            Assert.NotNull(Shell.Find("Canvas/AttackEndlessPanel/RolePos").GetComponentInChildren<Animator>());
            Do("click Canvas/AttackEndlessPanel/StartGameBtn");
            Host.Run(4);
            Assert.Equal(ChapterMode.AttackEndless, Data.self.curChapterMode);
            Assert.True(Shown(Hud + "Attack"));
            // The hero's own fight clears the waves (each empties the field before the next comes).
            for (int i = 0; i < 60 && Data.self.curAttackEndless.curConvertWaveNum < 3; i++) Host.Run(0.5f);
            Assert.Contains("text   " + Hud + "Attack/WaveText = 完成波数:3", Shell.Show());
            // After the third wave, the best count and the hero who reached it are kept, and the
            // file on disk holds 3.
            Assert.Equal((3, Data.self.curPlayerI), (Data.self.saveAttackEndlessConvertWaveNum, Data.self.saveAttackEndlessPlayerI));
            Assert.Contains("\"saveAttackEndlessConvertWaveNum\":3", File.ReadAllText(Data.GetSavePath()));
            // Each three waves raise the enemy level: the hero runs faster and the HUD says so for a while.
            Assert.Equal((1, 5.2f), (Data.self.curEnemyLevelI, Player.self.curMoveSpeed));
            Assert.True(Shown(Hud + "Attack/LevelUpRemind"));
            Host.Run(2);
            Assert.False(Shown(Hud + "Attack/LevelUpRemind"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheEndlessBestIsKeptOnlyWhenBeatenAndRanksAgainstTheAiRivals()
        {
            // A saved best of 62 waves with hero 2 ranks the player first, and the player is shown
            // in Row0 of the rank list.
            OnChapterScreen("\"saveAttackEndlessConvertWaveNum\":62,\"saveAttackEndlessPlayerI\":2");
            Do("click " + Capters + "AttackEndlessBtn");
            string rank = Shell.Show();
            Assert.Contains("text   Canvas/AttackEndlessPanel/Rank/PlayerRank = 1", rank);
            Assert.Contains("text   Canvas/AttackEndlessPanel/Rank/List/Row0/NameText = 你的排名", rank);
            Do("click Canvas/AttackEndlessPanel/StartGameBtn");
            Host.Run(4);
            ClearWave();
            Assert.Equal(1, Data.self.curAttackEndless.curConvertWaveNum);
            // One cleared wave in the new run does not beat 62, so both the best and its hero stay
            // as saved.
            Assert.Equal((62, 2), (Data.self.saveAttackEndlessConvertWaveNum, Data.self.saveAttackEndlessPlayerI));
        }

        [Fact]
        public void ATutorialMovesOnOnlyWhileItRunsAndALevelTriggerWaitsForTheHero()
        {
            OnChapterScreen();
            TeachPanel teach = UiMgr.self.teachPanel;
            // The hero is held short of the first trigger while a stray touches it and the load ends.
            Play(1, 0.1f);
            MoveHero(5);
            var enemy = new GameObject("Stray");
            enemy.layer = Data.self.enemyLayer;
            enemy.AddComponent<SphereCollider>();
            enemy.transform.position = new Vector3(0, 1, 10);
            // The stray alone touches the trigger at z 10 while these four seconds end the load,
            // and then it is removed. Step 0 of the tutorial shows only once the hero itself
            // reaches z 10, and saveGameTeachI is still 0.
            Host.Run(4);
            UnityEngine.Object.Destroy(enemy);
            MoveHero(10);
            Assert.Contains("text   " + Hud + "GameStep0 = 滑动屏幕移动英雄", Shell.Show());
            Assert.Equal(0, Data.self.saveGameTeachI);
            // Asking for the next step from outside leaves step 0 on screen. Walking to z 25
            // replaces it with step 1, and z 48 closes the tutorial panel.
            teach.SetCheckAndNextTeach(TeachPanel.TeachEnum.Start);
            Assert.True(Shown(Hud + "GameStep0"));
            MoveHero(25);
            Assert.False(Shown(Hud + "GameStep0"));
            Assert.True(Shown(Hud + "GameStep1"));
            MoveHero(48);
            Assert.False(Shown("Canvas/TeachPanel"));
        }

        // A server on 127.0.0.1 that holds each request until released, then answers with a small pack.
        sealed class PackServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, and Url reads that port back from the
            /// listener, which the constructor has already started.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly SemaphoreSlim Release = new SemaphoreSlim(0);
            public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/update.pack";

            public PackServer()
            {
                listener.Start();
                // The background task serves a single connection. It waits for the first bytes of
                // the request, then for Release, and only then sends a 200 reply whose 4-byte body
                // "pack" matches its Content-Length of 4.
                Task.Run(async () =>
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    var s = client.GetStream();
                    await s.ReadAtLeastAsync(new byte[4096], 1, false);
                    await Release.WaitAsync();
                    var reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\nConnection: close\r\n\r\npack");
                    await s.WriteAsync(reply);
                });
            }

            public void Dispose() { listener.Stop(); }
        }

        // The download runs in the background in real time while frames go on.
        static void AwaitDownload()
        {
            // At most 250 rounds of 20 ms real sleep plus one frame each, about five seconds of
            // real time. The loop ends once downloadWWW is null.
            for (int i = 0; i < 250 && Data.self.updateGame.downloadWWW != null; i++) { Thread.Sleep(20); Host.Step(Host.FrameTime); }
        }

        [Fact]
        public void AChapterNeedingTheUpdatePackAsksFirstAndStartsOnceItIsDownloaded()
        {
            // savePassChapterI 3 unlocks Chapter4, the chapter that needs the update pack here.
            OnChapterScreen("\"savePassChapterI\":3");
            using var server = new PackServer();
            Data.self.UpdateAddress = server.Url;
            // Half a second is enough to see the download prompt appear instead of a load.
            Play(4, 0.5f);
            Assert.True(Shown(Pets + "DownLoad"));
            Do("click " + Pets + "DownLoad/SureBtn");
            Assert.Contains("text   Data/UpdateGame/Text = 更新包下载中......", Shell.Show());
            // Asking again while the server still holds its reply shows a tip saying the download
            // is under way.
            Play(4, 0.5f);
            Do("click " + Pets + "DownLoad/SureBtn");
            Assert.Contains("text   Canvas/TipPanel/Tip = 更新包正在下载中......", Shell.Show());
            // Releasing the semaphore lets the server answer. After that, update version 1 is
            // saved, and Chapter4 loads as index 3 with the HUD on screen.
            server.Release.Release();
            AwaitDownload();
            Assert.Equal(IsDownload.success, Data.self.updateGame.isDownload);
            Assert.Contains("\"saveUpdateVersion\":1", File.ReadAllText(Data.GetSavePath()));
            Play(4);
            Assert.Equal(3, Data.self.curChapterI);
            Assert.True(Shown(Hud));
        }

        [Fact]
        public void AFailedDownloadHidesItselfAndKeepsTheOldVersion()
        {
            OnChapterScreen("\"savePassChapterI\":3");
            // The address is a file URI to a GUID-named temp file that is never created, so the
            // download fails without any network.
            Data.self.UpdateAddress = new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pack")).AbsoluteUri;
            Play(4, 0.5f);
            Do("click " + Pets + "DownLoad/SureBtn");
            AwaitDownload();
            Assert.Equal(IsDownload.fail, Data.self.updateGame.isDownload);
            Assert.False(Shown("Data/UpdateGame"));
            // The version stays 0, so asking for Chapter4 again brings back the download prompt
            // and no run starts.
            Assert.Equal(0, Data.self.saveUpdateVersion);
            Play(4, 0.5f);
            Assert.True(Shown(Pets + "DownLoad"));
            Assert.False(Shown(Hud));
        }
    }
}
