/*
 * Tests the hero selection screen and its upgrade panels by preparing a save, restarting the game
 * on it and driving the screen through scripted clicks, drags and back presses. Assertions read
 * the screen dump from Shell.Show, the live Data object, the save file on disk and the purchase
 * requests recorded in BillingSdk.Requests. Each test starts its own game through Begin, so no
 * test depends on another's state. Costs are checked against worked numbers, and each purchase is
 * shown to grant nothing until the test completes it with Paid.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ActivitySdk;
using Billing;
using UnityEngine;
using Xunit;
using static Game.Tests.Typed;

namespace Game.Tests
{
    public class HeroesTests
    {
        /// <summary>
        /// Path prefixes for the hero screen, the hero upgrade panel and the weapon panel, as they
        /// appear in the screen dump.
        /// </summary>
        const string Roles = "Canvas/SelectRolePanel/", Up = "Canvas/RoleUpgradePanel/", Weapon = "Canvas/WeaponUpPanel/";
        /// <summary>
        /// The same prefixes with the click verb in front, so a command is the prefix plus a child
        /// path.
        /// </summary>
        const string ClickR = "click " + Roles, ClickU = "click " + Up, ClickW = "click " + Weapon;

        // A save prepared through Data, then the game restarted on it and the hero screen opened.
        static Data Begin(Action<Data> prepare)
        {
            // The first start gives a running game whose Data can be edited and then written out
            // as a save.
            Shell.Start();
            prepare(Data.self);
            Data.self.SetSaveData();
            // The second start loads the save just written. Without it the prepared values would
            // exist only in memory and the screens would never read them.
            Shell.Start(Application.persistentDataPath);
            Do("click Canvas/StartPanel/StartBtn");
            // Data.self is read after the restart, so the returned object is the one the restarted
            // game uses.
            return Data.self;
        }

        /// <summary>
        /// Finds the first line of the form "text   &lt;path&gt; = value" and returns the value
        /// with trailing spaces removed. The escaped path must be followed directly by " = ", so a
        /// longer path that shares the prefix does not match. When nothing matches, the empty group
        /// value is returned.
        /// </summary>
        static string Text(string path)
        {
            return Regex.Match(Shell.Show(), "text   " + Regex.Escape(path) + " = (.*)").Groups[1].Value.TrimEnd();
        }

        /// <summary>
        /// Plain substring test, so a path prefix matches any node beneath it. A trailing space, as
        /// in "Coin ", stops it from matching longer sibling names.
        /// </summary>
        static bool Shown(string path) { return Shell.Show().Contains(path); }

        /// <summary>
        /// Counts the weapon progress steps drawn with the lit sprite. Only single-digit step names
        /// are counted.
        /// </summary>
        static int Lit() { return Regex.Matches(Shell.Show(), "Progress/Step\\d sprite=progress_light").Count; }

        /// <summary>
        /// Path of the hero model cloned into role slot i of the carousel.
        /// </summary>
        static string Model(int i) { return Roles + "Roles/Role" + i + "/UIPlayer/SelectHero" + i + "(Clone)/"; }

        [Fact]
        public void TheCarouselMovesByItsButtonsAndASwipeAndShowsTheMiddleHero()
        {
            // Hero 0 wears normal wing 1 at stage 1, so its model shows that wing further down.
            Data d = Begin(s => { s.savePlayers[0].normalWingI = 1; s.saveNormalWings[1].stageLevel = 1; });
            // The tutorial shows hero 1, not owned: dark, locked, its own weapon button.
            Assert.Equal(1, d.curPlayerI);
            Assert.True(Shown(Model(1) + "Black sprite=hero_black"));
            Assert.True(Shown(Roles + "AdvanceBtn/Unlock"));
            Assert.True(Shown("button " + Roles + "WeaponBtn/Weapon1"));

            // The right button moves the selection down, from 1 to 0, and the left button moves it
            // back up.
            Do(ClickR + "LRBtn/RBtn");
            Assert.Equal(0, d.curPlayerI);
            string screen = Shell.Show();
            Assert.DoesNotContain(Model(0) + "Black", screen);
            Assert.Contains(Model(1) + "Black", screen);
            Assert.Contains(Model(0) + "WeaponPosL/Weapon0_0(Clone) sprite=weapon0_0", screen);
            Assert.Contains(Model(0) + "Wing1(Clone) sprite=wing1", screen);
            Assert.Contains(Roles + "AdvanceBtn/Advance = 升级", screen);
            Assert.Contains("button " + Roles + "WeaponBtn/Weapon0", screen);
            // The level is read with Number rather than Text.
            Assert.Equal("1", Number(Roles + "Level/RoleLevel/RoleLevel"));

            Do(ClickR + "LRBtn/LBtn");
            Assert.Equal(1, d.curPlayerI);
            // A 150 pixel drag raises the index from 1 to 2.
            Do("drag " + Roles + "Roles 150");
            Assert.Equal(2, d.curPlayerI);
            // Voices played so far. The next drag must add none.
            int voices = d.speakAS.played.Count;
            Do("drag " + Roles + "Roles 99");
            // A 99 pixel drag is under the 100 pixel threshold, so neither the hero nor the voice
            // count changes.
            Assert.Equal((2, voices), (d.curPlayerI, d.speakAS.played.Count));
            // A swipe spread over several drag events switches once it has gone 100 pixels in all.
            var roles = Shell.Find(Roles + "Roles").GetComponent<SelectRolePanel.Roles>();
            Input.mousePosition = Vector3.zero;
            roles.SetBeginDrag(null);
            // The total reaches 100 at the third event (-120 from 0). The assertion after the loop
            // shows the hero moves only once (2 to 1), although the fourth event reaches -160.
            foreach (float x in new[] { -40f, -80f, -120f, -160f })
            {
                Input.mousePosition = new Vector3(x, 0, 0);
                roles.SetDrag(null);
            }
            Assert.Equal(1, d.curPlayerI);
            Do("drag " + Roles + "Roles -100", ClickR + "Roles/Role0");
            Assert.Equal(0, d.curPlayerI);
            // On Android the drag is read from the touch.
            Shell.Start(Application.persistentDataPath, android: true);
            Shell.Run("click Canvas/StartPanel/StartBtn");
            Shell.Run("drag " + Roles + "Roles 150");
            Assert.Equal(2, Data.self.curPlayerI);
        }

        [Fact]
        public void TheHeroScreenLeadsToEachScreenAndTheNextButtonFollowsTheHero()
        {
            // An empty prepare leaves the default save, which is still in the tutorial, so the
            // first tutorial step text shows.
            Begin(s => { });
            Assert.Equal("点击英雄，看看他的本领", Text(Roles + "StartStep0"));
            Do(ClickR + "GoBtn");
            Assert.True(Shown("button Canvas/CapterPanel/BackBtn"));
            Assert.False(Shown(Roles));

            // With the first chapter index at 0, the second chapter's tutorial text shows instead.
            Begin(s => s.savePassChapterI = 0);
            Assert.Equal("点击英雄", Text(Roles + "SecondCapterStep0"));
            // Each side button must open its panel, and back must remove it entirely, not just
            // disable its buttons.
            foreach (var (btn, panel) in new[] { ("PetBtn", "PetPanel"), ("GiftBtn", "GiftPanel"), ("OneVipBtn", "OneVipPanel") })
            {
                Do("click " + Roles + btn);
                Assert.True(Shown("button Canvas/" + panel + "/"), panel);
                Do("back");
                Assert.False(Shown("Canvas/" + panel + "/"), panel);
            }
            Do(ClickR + "BackBtn");
            Assert.True(Shown("button Canvas/StartPanel/StartBtn"));

            // Once past the tutorial, the Go button leads somewhere different for each selected
            // hero: hero 0 to the wing panel, hero 1 to the shop and hero 2 to its pack offer.
            Begin(s => s.savePassChapterI = 1);
            Do(ClickR + "Roles/Role0", ClickR + "GoBtn");
            Assert.True(Shown("button Canvas/WingUpPanel/GoCapterBtn"));
            Do("back", ClickR + "Roles/Role1", ClickR + "GoBtn");
            Assert.True(Shown("button Canvas/ShopPanel/CloseBtn"));
            Do("back", ClickR + "Roles/Role2", ClickR + "GoBtn");
            Assert.True(Shown("button Canvas/Player2PackPanel/BuyBtn"));
            Do("back");
        }

        [Fact]
        public void LevellingSpendsCoinsBelowTheSwitchLevelAndDiamondsFromIt()
        {
            // Level 19 is one below the level where the cost switches to diamonds. With 2000 coins
            // the coin step can be paid, and with 100 diamonds the diamond step after it.
            Data d = Begin(s => { s.savePlayers[0].level = 19; s.saveCoin = 2000; s.saveDiamond = 100; s.savePassChapterI = 1; });
            // Power before the upgrade, so the panel's new value can be checked as an increase of
            // 55.
            int power = UiMgr.self.uselessData[0].FightingPower;
            Do(ClickR + "Roles/Role0", ClickR + "AdvanceBtn");
            Assert.Equal("1150", Text(Up + "BtnCtl/Need/NeedText"));
            // The trailing space makes this match the Coin icon node only.
            Assert.True(Shown(Up + "BtnCtl/Need/Coin "));

            Do(ClickU + "BtnCtl/UpgradeBtn");
            // 2000 coins minus 1150 leaves 850.
            Assert.Equal(850, d.saveCoin);
            // The save file already holds level 20 right after the click, so the upgrade is
            // written to disk at once.
            Assert.Contains("\"level\":20", File.ReadAllText(Data.GetSavePath()));
            Assert.Equal("等级：20", Text(Up + "Level/RoleLevel"));
            Assert.Equal("战斗力：" + (power + 55), Text(Up + "Level/RolePower"));
            Assert.Equal("2000", Text(Up + "Property/curHp"));
            Assert.Equal("升级成功", Text("Canvas/UpSuccessPanel/Text"));
            Assert.NotNull(Shell.Find(Up + "RolePos/UIHero0(Clone)/GrowEffect(Clone)"));
            // The hero screen behind the panel shows the new level as well.
            Assert.Equal("20", Number(Roles + "Level/RoleLevel/RoleLevel"));

            // From the switch level on, diamonds: DiamondBase + (level - 20) * DiamondAddWithLevel.
            Assert.Equal("10", Text(Up + "BtnCtl/Need/NeedText"));
            Assert.True(Shown(Up + "BtnCtl/Need/Diamond "));
            Do(ClickU + "BtnCtl/UpgradeBtn");
            // Coins are untouched at 850 and diamonds fall from 100 to 90.
            Assert.Equal(850, d.saveCoin);
            Assert.Equal(90, d.saveDiamond);
            Assert.Equal(21, d.savePlayers[0].level);
        }

        [Fact]
        public void ShortFundsOfferThePackWhosePurchaseRetriesTheLevel()
        {
            // The default save's diamonds do not cover the level-20 diamond step, so the upgrade
            // asks about a top-up.
            Data d = Begin(s => { s.savePlayers[0].level = 20; s.savePassChapterI = 1; });
            // Cleared so that only this test's purchase requests are compared.
            BillingSdk.Requests.Clear();
            Do(ClickR + "Roles/Role0", ClickR + "AdvanceBtn", ClickU + "BtnCtl/UpgradeBtn");
            Assert.Equal("钻石不足，是否确认花费 4 元购买 40", Text("Canvas/SecondSurePanel/ConstText"));
            Do("click Canvas/SecondSurePanel/SureBtn");
            Assert.Equal(new[] { 4 }, BillingSdk.Requests);
            // Confirming only records the purchase request. The level stays at 20 until the
            // purchase completes.
            Assert.Equal(20, d.savePlayers[0].level);
            Paid(ClickU + "BtnCtl/UpgradeBtn", "click Canvas/SecondSurePanel/SureBtn");
            Assert.Equal(21, d.savePlayers[0].level);
            // The completed pack gives 40 diamonds and the retried step spends 10, leaving 30.
            Assert.Equal(30, d.saveDiamond);

            // Set straight in memory to reach the coin-priced range without a new save.
            d.savePlayers[0].level = 5;
            Do(ClickU + "CloseBtn", ClickR + "AdvanceBtn");
            Paid(ClickU + "BtnCtl/UpgradeBtn", "click Canvas/SecondSurePanel/SureBtn");
            Assert.Equal(6, d.savePlayers[0].level);
            // The coin pack's 20000 coins, less the 450 that level 5 costs.
            Assert.Equal(20000 - 450, d.saveCoin);
            Assert.Equal(12, BillingSdk.Requests.Last());
        }

        [Fact]
        public void AtTheCapsTheHeroAndItsWeaponRefuseAnotherUpgrade()
        {
            // Hero 1 sits one level below the cap of 30, and hero 0's weapon is at its top level
            // and last weapon. Ample coins and diamonds make sure a refusal is caused by the cap,
            // not by short funds.
            Data d = Begin(s => { s.savePlayers[1].level = 29; s.savePlayers[0].weaponsLevel = 25; s.savePlayers[0].weaponI = 4; s.saveCoin = 100000; s.saveDiamond = 1000; s.savePassChapterI = 1; });
            Do(ClickR + "Roles/Role1", ClickR + "AdvanceBtn", ClickU + "BtnCtl/UpgradeBtn");
            Assert.Equal(30, d.savePlayers[1].level);
            Assert.Equal("满级", Text(Up + "BtnCtl/UpgradeBtn/FullLevel"));
            Assert.True(Shown("button " + Up + "BtnCtl/UpgradeBtn (disabled)"));
            Assert.False(Shown(Up + "BtnCtl/OneKeyAdvanceBtn"));
            // Shell.Run is used because the click is expected to fail, and its message is checked.
            Assert.Contains("not clickable", Shell.Run(ClickU + "BtnCtl/UpgradeBtn"));
            Assert.Equal(30, d.savePlayers[1].level);
            Do(ClickU + "CloseBtn");

            // The weapon stops at level 25: no red dot, no spend, no top-up question.
            int diamonds = d.saveDiamond;
            Do(ClickR + "Roles/Role0");
            Assert.False(Shown(Roles + "WeaponBtn/UpTip"));
            Do(ClickR + "WeaponBtn/Weapon0", ClickW + "UpgradeBtn");
            // Level, weapon index, coins and diamonds are compared as one tuple, so a change to
            // any of them fails the test.
            Assert.Equal((25, 4, 100000, diamonds), (d.savePlayers[0].weaponsLevel, d.savePlayers[0].weaponI, d.saveCoin, d.saveDiamond));
            Assert.False(Shown("Canvas/SecondSurePanel/"));
            // At the cap the next-level damage repeats the current value.
            Assert.Equal(Text(Weapon + "PropertyAndPower/curDamage"), Text(Weapon + "PropertyAndPower/nextDamage"));
        }

        [Fact]
        public void ALockedHerosButtonsLeadToItsShopAndShowNoUpgrade()
        {
            // This save owns only hero 0, so heroes 1 and 2 are locked.
            Begin(s => { s.saveCoin = 100000; s.saveDiamond = 1000; s.savePassChapterI = 1; });
            // Each locked hero pairs with the panel its buttons open: hero 1 the shop, hero 2 its
            // pack offer.
            foreach (var (hero, panel) in new[] { (1, "ShopPanel/CloseBtn"), (2, "Player2PackPanel/BuyBtn") })
            {
                Do(ClickR + "Roles/Role" + hero);
                string screen = Shell.Show();
                Assert.Contains(Roles + "AdvanceBtn/Unlock = 解锁", screen);
                Assert.DoesNotContain(Roles + "OneKeyAdvanceBtn", screen);
                Assert.DoesNotContain(Roles + "WeaponBtn/UpTip", screen);
                foreach (string btn in new[] { "AdvanceBtn", "WeaponBtn/Weapon" + hero })
                {
                    Do(ClickR + btn);
                    Assert.True(Shown("button Canvas/" + panel), btn);
                    // Neither upgrade panel may appear, even behind the shop.
                    Assert.False(Shown(Up) || Shown(Weapon), btn);
                    Do("back");
                }
            }
        }

        [Fact]
        public void PowerSumsLevelWeaponWingAndPetAsThePanelsShowIt()
        {
            // Level, weapon level, a wing, a pet and hero 1's level are all set away from their
            // defaults, so each panel has more than a base value to show.
            Begin(s =>
            {
                s.savePlayers[0].level = 5; s.savePlayers[0].weaponsLevel = 3; s.savePlayers[0].normalWingI = 1;
                s.saveNormalWings[1].stageLevel = 2; s.savePetI = 0; s.savePetLevels[0] = 2; s.savePassChapterI = 1; s.savePlayers[1].level = 10;
            });
            Do(ClickR + "Roles/Role0", ClickR + "AdvanceBtn");
            // Power is rebuilt from the four stats the panels display: hp and defense from the
            // hero panel, damage and critical from the weapon panel.
            int sum = int.Parse(Text(Up + "Property/curHp")) + int.Parse(Text(Up + "Property/curDefense"));
            string power = Text(Up + "Level/RolePower");
            Do(ClickU + "CloseBtn", ClickR + "WeaponBtn/Weapon0");
            sum += int.Parse(Text(Weapon + "PropertyAndPower/curDamage")) + int.Parse(Text(Weapon + "PropertyAndPower/curCritical"));
            // The hero panel's power text was read earlier, so it is compared only now, once the
            // sum is complete.
            Assert.Equal("战斗力：" + sum, power);
            Assert.Equal(sum.ToString(), Number(Weapon + "PropertyAndPower/Power/Power"));
            Do(ClickW + "CloseBtn", ClickR + "PetBtn");
            Assert.Equal(sum.ToString(), Number("Canvas/PetPanel/FightingPower/Power/Power"));
            Do("back", ClickR + "GoBtn");
            Assert.Equal(sum.ToString(), Number("Canvas/WingUpPanel/Power/Power/Power"));
            // Picking wing 3 and going back must put that wing on hero 0's model.
            Do("click Canvas/WingUpPanel/WingSelect/Wing3", "click Canvas/WingUpPanel/BackBtn");
            Assert.True(Shown(Model(0) + "Wing3(Clone)"));
            // Hero 1 wears no wing.
            Do(ClickR + "Roles/Role1", ClickR + "GoBtn");
            // Hero 1 has no wing, so the wing panel shows hero 1's own power.
            Assert.Equal(UiMgr.self.uselessData[1].FightingPower.ToString(), Number("Canvas/WingUpPanel/Power/Power/Power"));
        }

        [Fact]
        public void TheWeaponPanelUpgradesAtTheRedDotsCostAndStepsToTheNextWeaponForDiamonds()
        {
            // Weapon level 4 costs exactly the 600 coins given, and the tier step after it costs
            // exactly the 50 diamonds given, so both balances reach 0.
            Data d = Begin(s => { s.savePlayers[0].weaponsLevel = 4; s.savePlayers[1].weaponsLevel = 2; s.saveCoin = 600; s.saveDiamond = 50; s.savePassChapterI = 1; });
            Do(ClickR + "Roles/Role0");
            // The red dot shows while hero 0 can afford its next weapon step.
            Assert.True(Shown(Roles + "WeaponBtn/UpTip"));
            Do(ClickR + "WeaponBtn/Weapon0");
            // The lit count runs one below the level inside a tier: 4 lights 3, 5 lights 4 and 6,
            // the first level of the next weapon, lights none.
            Assert.Equal(3, Lit());
            // Another hero's lower level, shown at once.
            Do(ClickR + "Roles/Role1");
            Assert.Equal(1, Lit());
            Do(ClickR + "Roles/Role0");
            string screen = Shell.Show();
            Assert.Equal(3, Lit());
            Assert.Contains(Weapon + "Weapons/Cur/Weapon0_0(Clone)", screen);
            Assert.Contains(Weapon + "Weapons/Next/Weapon0_1(Clone)", screen);
            Assert.Equal("65", Text(Weapon + "PropertyAndPower/curDamage"));
            Assert.Equal("70", Text(Weapon + "PropertyAndPower/nextDamage"));
            Assert.Equal("4", Text(Weapon + "PropertyAndPower/curArp"));
            int power = UiMgr.self.uselessData[0].FightingPower;

            // Coins within a tier: CoinBase + 3 * CoinAddWithLevel at level 4.
            Do(ClickW + "UpgradeBtn");
            // 600 coins spent exactly, level 4 to 5, still weapon 0.
            Assert.Equal((0, 5, 0), (d.saveCoin, d.savePlayers[0].weaponsLevel, d.savePlayers[0].weaponI));
            Assert.Equal(4, Lit());
            // The level step adds 7 to the power shown on the weapon panel.
            Assert.Equal((power + 7).ToString(), Number(Weapon + "PropertyAndPower/Power/Power"));
            // The tier step costs advanceNeedJewel diamonds and moves to weapon 1.
            Assert.True(Shown(Roles + "WeaponBtn/UpTip"));
            Do(ClickW + "UpgradeBtn");
            Assert.Equal((0, 6, 1), (d.saveDiamond, d.savePlayers[0].weaponsLevel, d.savePlayers[0].weaponI));
            // The save is rewritten at once with the new weapon index and level.
            Assert.Contains("\"weaponI\":1,\"weaponsLevel\":6", File.ReadAllText(Data.GetSavePath()));
            screen = Shell.Show();
            Assert.Contains(Weapon + "Weapons/Cur/Weapon0_1(Clone)", screen);
            Assert.Equal(0, Lit());
            // With no coins and no diamonds left, the red dot goes.
            Assert.DoesNotContain(Roles + "WeaponBtn/UpTip", screen);
            Assert.Equal("90", Text(Weapon + "PropertyAndPower/curDamage"));

            // Short coins: the coin pack's question, and its purchase retries the step.
            Do(ClickW + "UpgradeBtn");
            Assert.Equal("金币不足，是否确认花费 2 元购买 20000", Text("Canvas/SecondSurePanel/ConstText"));
            Paid("click Canvas/SecondSurePanel/SureBtn");
            // The coin pack's 20000 coins, less the 500 that level 6 costs, and the level rises to
            // 7.
            Assert.Equal((20000 - 500, 7), (d.saveCoin, d.savePlayers[0].weaponsLevel));
        }

        [Fact]
        public void OneKeyMaxLevelIsPaidForAndGrantsNothingUnpaid()
        {
            // Level 3, so a one-key max level has a real effect.
            Data d = Begin(s => { s.savePlayers[0].level = 3; s.savePassChapterI = 1; });
            BillingSdk.Requests.Clear();
            Do(ClickR + "Roles/Role0", ClickR + "OneKeyAdvanceBtn");
            Assert.Equal("确认花费18元直接满级?", Text("Canvas/TipMessage/Msg"));
            // The one-key offer is confirmed from both the hero screen and the upgrade panel.
            Do("click Canvas/TipMessage/SureBtn", ClickR + "AdvanceBtn", ClickU + "BtnCtl/OneKeyAdvanceBtn", "click Canvas/TipMessage/SureBtn");
            // Both confirmations record a request, but without payment the level stays at 3.
            Assert.Equal(new[] { 30, 30 }, BillingSdk.Requests);
            Assert.Equal(3, d.savePlayers[0].level);

            Paid(ClickU + "BtnCtl/OneKeyAdvanceBtn", "click Canvas/TipMessage/SureBtn");
            Assert.Equal(30, d.savePlayers[0].level);
            // The maximum level is written to the save file at once.
            Assert.Contains("\"level\":30", File.ReadAllText(Data.GetSavePath()));
            Assert.Equal("升级成功", Text("Canvas/UpSuccessPanel/Text"));

            // Level reset in memory to prove the button on the hero screen also grants the maximum
            // after payment.
            d.savePlayers[0].level = 3;
            Do(ClickU + "CloseBtn");
            Paid(ClickR + "OneKeyAdvanceBtn", "click Canvas/TipMessage/SureBtn");
            Assert.Equal(30, d.savePlayers[0].level);
            Assert.Equal("满级", Text(Roles + "AdvanceBtn/FullLevel"));
        }

        [Fact]
        public void ARandomHeroIsShownAndTheActivityPanelAskedForOncePastTheTutorial()
        {
            Data d = Begin(s => { });
            // The carousel component is used directly, so the random pick can be repeated without
            // any clicks.
            var roles = UiMgr.self.selectRolePanel.roles;
            ActivityPanel.Shown.Clear();
            roles.SetRandomRole();
            Assert.Equal(1, d.curPlayerI);
            // During the tutorial a random pick keeps hero 1 and does not ask for the activity
            // panel.
            Assert.Empty(ActivityPanel.Shown);

            d.savePassChapterI = 1;
            // Eight picks cover several heroes, both owned and not owned.
            for (int k = 0; k < 8; k++)
            {
                // The hero picked is the middle one: dark only if not owned.
                roles.SetRandomRole();
                // A level of 0 or less counts as not owned, and only then is the dark overlay
                // drawn on the model.
                Assert.Equal(d.savePlayers[d.curPlayerI].level <= 0, Shown(Model(d.curPlayerI) + "Black"));
            }
            // Each pick past the tutorial asks for the activity panel once, with the value 1.
            Assert.Equal(Enumerable.Repeat(1, 8), ActivityPanel.Shown);
            Assert.Empty(Host.Errors);
        }
    }
}
