/*
 * Plays the wing screens through Shell commands on top of a prepared save and checks the text and
 * images they render. The tests cover equipping a wing and showing it on the hero model, the
 * upgrade panel for an owned wing or a random unowned one, and unlocking with real money. They
 * also cover level-ups paid in coins and feathers, the shortage prompts, the level cap, and the
 * wing's effect on stats in other screens. Results are read from Data.self and, after restarting
 * Shell from the persistent data path, from the reloaded save.
 */
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;
using static Game.Tests.Typed;

namespace Game.Tests
{
    public class WingsTests
    {
        /// <summary>
        /// Path prefixes for the wing and upgrade panels, plus the full click command for the
        /// upgrade button that several tests reuse.
        /// </summary>
        const string Wings = "Canvas/WingUpPanel/", Up = "Canvas/WingUpgradePanel/", UpBtn = "click Canvas/WingUpgradePanel/UpgradeNeed/UpgradeBtn";

        // A game past the first chapter with pet 1 carried and wing 1 owned at level 3, on the wing screen.
        static Data OpenWings(int wingI = 1)
        {
            Shell.Start();
            Data d = Data.self;
            // The save is edited after Start and before the first click. A wingI of -1 leaves no
            // wing equipped.
            d.savePassChapterI = 0; d.savePetI = 1; d.savePetLevels[1] = 2; d.saveNormalWings[1].stageLevel = 3;
            d.savePlayers[0].normalWingI = (short)wingI;
            Do("click Canvas/StartPanel/StartBtn", "click Canvas/SelectRolePanel/GoBtn");
            return d;
        }

        /// <summary>
        /// Wing and weapon models are checked as children of the hero instance spawned under each
        /// panel's RolePos.
        /// </summary>
        static Transform Hero(string panel) { return Shell.Find(panel + "RolePos/UIHero0(Clone)").transform; }

        static void Has(string screen, params string[] lines)
        {
            // The trailing newline makes each expected line match only a whole value, so "curHp =
            // 141" would not pass against "curHp = 1410".
            foreach (string l in lines) Assert.Contains(l + "\n", screen);
        }

        [Fact]
        public void TheWingScreenEquipsAChosenWingAndShowsItOnTheHero()
        {
            // With no wing equipped, owned wing 1 shows its Have mark, the level and stat blocks
            // stay hidden, and the hero wears no wing model.
            OpenWings(-1);
            string screen = Shell.Show();
            Assert.Contains(Wings + "WingSelect/Wing1/Have", screen);
            Assert.DoesNotContain("Wing0/Have", screen);
            Assert.DoesNotContain(Wings + "Level/Name", screen);
            Assert.DoesNotContain(Wings + "Property", screen);
            Assert.DoesNotContain(Enumerable.Range(0, Hero(Wings).childCount), i => Hero(Wings).GetChild(i).name.StartsWith("Wing"));
            Assert.NotNull(Shell.Find(Wings + "PetsParent/UIPet1(Clone)"));

            // Selecting wing 1 at level 3 shows HP 1410 rising to 1440 and defence 91 rising to
            // 94, and mounts Wing1 on the hero.
            Do("click " + Wings + "WingSelect/Wing1");
            Has(Shell.Show(), "text   " + Wings + "Level/Name = 烈焰之翼", "image  " + Wings + "Level/LvlIma/Lvl/Lvl0 sprite=num_red_3 fill=1",
                "text   " + Wings + "Property/PropertyTF/curHp = 1410", "text   " + Wings + "Property/PropertyTF/nextHp = 1440",
                "text   " + Wings + "Property/PropertyTF/curDef = 91", "text   " + Wings + "Property/PropertyTF/nextDef = 94",
                "image  " + Wings + "Power/Power/Power1 sprite=num_green_6 fill=1");
            Assert.NotNull(Hero(Wings).Find("Wing1(Clone)"));
            Do("drag " + Wings + "Role 90");
            // A drag of 90 must leave the hero at yaw 270, compared to one decimal place.
            Assert.Equal(270f, Hero(Wings).eulerAngles.y, 1);

            Do("click " + Wings + "GoCapterBtn");
            Assert.Contains("button Canvas/CapterPanel/BackBtn", Shell.Show());
            // Reading the reloaded Data.self after a restart shows that the equip choice was
            // saved.
            Shell.Start(Application.persistentDataPath);
            Assert.Equal(1, Data.self.savePlayers[0].normalWingI);
        }

        [Fact]
        public void TheUpgradeShowsTheEquippedWingOrOffersARandomOneToUnlock()
        {
            Data d = OpenWings();
            // The feather count shown as owned comes from slot 0 of saveOrderWingDebs.
            d.saveOrderWingDebs[0] = 7;
            Do("click " + Wings + "UpgradeBtn");
            Has(Shell.Show(), "text   " + Up + "Level/WingName = 烈焰之翼", "text   " + Up + "Level/WingLevel = 等级：3", "text   " + Up + "Level/RolePower = 战斗力：1604",
                "text   " + Up + "UpgradeNeed/Need/CoinNeed = 1800", "text   " + Up + "UpgradeNeed/Need/FeatherNeed = 11", "text   " + Up + "Feather/FeatherHad = 当前拥有：7",
                "text   " + Up + "Property/curHp = 1410", "text   " + Up + "Property/nextDefense = 94");
            Assert.NotNull(Hero(Up).Find("Wing1(Clone)"));
            Assert.NotNull(Hero(Up).Find("WeaponPosL/Weapon0_0(Clone)"));

            Do("click " + Up + "CloseBtn", "click " + Wings + "BackBtn");
            // With the wing unequipped, the upgrade panel picks a wing index from 1 to 4 and
            // offers it for a price instead of coin and feather costs.
            d.savePlayers[0].normalWingI = -1;
            Do("click Canvas/SelectRolePanel/GoBtn", "click " + Wings + "UpgradeBtn");
            int w = UiMgr.self.wingUpgrade.curWingI;
            Assert.InRange(w, 1, 4);
            string screen = Shell.Show();
            Has(screen, "text   " + Up + "Level/WingName = " + MenuScene.WingNames[w], "text   " + Up + "UpgradeNeed/UpgradeBtn/Price = 10元", "text   " + Up + "UpgradeNeed/UpgradeBtn/Unlock = 解锁");
            Assert.DoesNotContain(Up + "UpgradeNeed/Need", screen);
            Assert.NotNull(Hero(Up).Find("Wing" + w + "(Clone)"));
        }

        [Fact]
        public void AnUnlockIsPaidForWithRealMoneyOnlyWhenPaid()
        {
            Data d = OpenWings(-1);
            BillingSdk.Requests.Clear();
            // Only a confirmation tip appears, and the purchase starts after SureBtn.
            Do("click " + Wings + "UpgradeBtn", UpBtn);
            int w = UiMgr.self.wingUpgrade.curWingI;
            Assert.Contains("text   Canvas/TipMessage/Msg = 确认花费10元购买翅膀 " + MenuScene.WingNames[w] + "?", Shell.Show());
            Do("click Canvas/TipMessage/SureBtn");
            // Confirming outside Paid records a billing request of 50 plus the wing index but
            // changes nothing, leaving stage 0 and no wing equipped.
            Assert.Equal(new[] { 50 + w }, BillingSdk.Requests);
            Assert.Equal((0, -1), (d.saveNormalWings[w].stageLevel, d.savePlayers[0].normalWingI));
            // Under Paid the same steps unlock the wing at stage 1 and equip it, and the button
            // switches from unlock to upgrade.
            Paid(UpBtn, "click Canvas/TipMessage/SureBtn");
            Assert.Equal((1, w), (d.saveNormalWings[w].stageLevel, d.savePlayers[0].normalWingI));
            Has(Shell.Show(), "image  " + Wings + "WingSelect/Wing" + w + "/Have sprite=wing_have fill=1", "text   " + Up + "UpgradeNeed/UpgradeBtn/Advance = 升级");
            // Buying wing 0 also sets saveIsVip1, and both purchases survive a restart.
            Paid("click " + Up + "CloseBtn", "click " + Wings + "WingSelect/Wing0", "click " + Wings + "UpgradeBtn", UpBtn, "click Canvas/TipMessage/SureBtn");
            Assert.True(d.saveIsVip1);
            Assert.Equal(1, d.saveNormalWings[0].stageLevel);
            Shell.Start(Application.persistentDataPath);
            Assert.Equal((1, true), (Data.self.saveNormalWings[w].stageLevel, Data.self.saveIsVip1));
        }

        [Fact]
        public void CoinsAndFeathersRaiseTheWingByOneLevel()
        {
            Data d = OpenWings();
            // This is exactly the level 3 cost of 1800 coins and 11 feathers. Both drop to 0 and
            // the wing reaches level 4, which lifts power from 1604 to 1637 and the next coin cost
            // to 2000.
            d.saveCoin = 1800; d.saveOrderWingDebs[0] = 11;
            Do("click " + Wings + "UpgradeBtn", UpBtn);
            Assert.Equal((4, 0, 0), (d.saveNormalWings[1].stageLevel, d.saveCoin, d.saveOrderWingDebs[0]));
            Has(Shell.Show(), "text   " + Up + "Level/WingLevel = 等级：4", "text   " + Up + "Level/RolePower = 战斗力：1637",
                "text   " + Up + "UpgradeNeed/Need/CoinNeed = 2000", "text   Canvas/UpSuccessPanel/Text = 升级成功", "image  " + Wings + "Level/LvlIma/Lvl/Lvl0 sprite=num_red_4 fill=1");
            Shell.Start(Application.persistentDataPath);
            Assert.Equal(4, Data.self.saveNormalWings[1].stageLevel);
        }
    
        [Fact]
        public void ShortFeathersOfferTheBossChapterOrDiamondsAndShortCoinsTheCoinTopUp()
        {
            Data d = OpenWings();
            BillingSdk.Requests.Clear();
            // Ten feathers against the 11 needed, with chapter 1 passed, bring up the feather tip
            // that offers the boss chapter or 35 diamonds.
            d.saveCoin = 5000; d.saveOrderWingDebs[0] = 10; d.savePassChapterI = 1;
            Do("click " + Wings + "UpgradeBtn", UpBtn);
            Has(Shell.Show(), "text   Canvas/TipMessage/Msg = 羽毛不足，前往通关BOSS副本可以获得羽毛材料", "text   Canvas/TipMessage/DiamondBtn/Cost = 35");
            Do("click Canvas/TipMessage/DiamondBtn");
            // With no diamonds, the diamond route only shows a shortage panel.
            Assert.Contains("text   Canvas/SecondSurePanel/ConstText = 钻石不足", Shell.Show());
            d.saveDiamond = 35;
            Do("click Canvas/SecondSurePanel/BackBtn", UpBtn, "click Canvas/TipMessage/DiamondBtn");
            // With exactly 35 diamonds the level is bought with diamonds alone, which fall to 0
            // while the 5000 coins and 10 feathers stay untouched.
            Assert.Equal((4, 0, 5000, 10), (d.saveNormalWings[1].stageLevel, d.saveDiamond, d.saveCoin, d.saveOrderWingDebs[0]));
            // Still short of feathers at level 4, SureBtn closes both wing panels and opens the
            // chapter screen with BossChapterI selected.
            Do(UpBtn, "click Canvas/TipMessage/SureBtn");
            string screen = Shell.Show();
            Assert.DoesNotContain(Up, screen);
            Assert.DoesNotContain(Wings, screen);
            Assert.Contains("button Canvas/CapterPanel/SelectPetPanel/GoPlayBtn", screen);
            Assert.Equal(MenuScene.BossChapterI, UiMgr.self.capterPanel.selectLevel);

            // 1999 coins is one short of the 2000 needed at level 4, while 13 feathers suffice, so
            // the coin shortage panel appears instead.
            d.saveCoin = 1999; d.saveOrderWingDebs[0] = 13;
            Do("click Canvas/CapterPanel/BackBtn", "click Canvas/SelectRolePanel/GoBtn", "click " + Wings + "UpgradeBtn", UpBtn);
            Assert.Contains("text   Canvas/SecondSurePanel/ConstText = 金币不足", Shell.Show());
            Do("click Canvas/SecondSurePanel/SureBtn");
            // Its SureBtn records billing request 12 and spends nothing.
            Assert.Equal(new[] { 12 }, BillingSdk.Requests);
            Assert.Equal((4, 1999, 13), (d.saveNormalWings[1].stageLevel, d.saveCoin, d.saveOrderWingDebs[0]));
        }

        [Fact]
        public void AWingStopsAtItsMaxLevel()
        {
            Data d = OpenWings();
            // The upgrade from level 9 to 10 costs 3000 coins and 23 feathers, leaving 3000 and
            // 27.
            d.saveNormalWings[1].stageLevel = 9; d.saveCoin = 6000; d.saveOrderWingDebs[0] = 50;
            Do("click " + Wings + "UpgradeBtn", UpBtn);
            string screen = Shell.Show();
            // At the cap the button is disabled, the costs are hidden, and current and next HP are
            // both 1620 on both panels.
            Has(screen, "text   " + Up + "UpgradeNeed/UpgradeBtn/FullLevel = 满级", "button " + Up + "UpgradeNeed/UpgradeBtn (disabled)",
                "text   " + Up + "Property/curHp = 1620", "text   " + Up + "Property/nextHp = 1620", "text   " + Wings + "Property/PropertyTF/nextHp = 1620");
            Assert.DoesNotContain(Up + "UpgradeNeed/Need", screen);
            // The refused click spends nothing, so the checked values come from the single
            // upgrade.
            Assert.Contains("button not clickable", Shell.Run(UpBtn));
            Assert.Equal((10, 3000, 27), (d.saveNormalWings[1].stageLevel, d.saveCoin, d.saveOrderWingDebs[0]));
        }

        [Fact]
        public void AnEquippedWingCountsInTheStatsAndPowerOfEveryScreen()
        {
            OpenWings(-1);
            // The equipped wing's HP 1410, defence 91 and power 1604 show on the role upgrade
            // panel. The pet and weapon screens show the same power image as the wing screen.
            Do("click " + Wings + "WingSelect/Wing1", "click " + Wings + "BackBtn", "click Canvas/SelectRolePanel/AdvanceBtn");
            Has(Shell.Show(), "text   Canvas/RoleUpgradePanel/Level/RolePower = 战斗力：1604", "text   Canvas/RoleUpgradePanel/Property/curHp = 1410",
                "text   Canvas/RoleUpgradePanel/Property/curDefense = 91");
            Do("click Canvas/RoleUpgradePanel/CloseBtn", "click Canvas/SelectRolePanel/PetBtn");
            Has(Shell.Show(), "image  Canvas/PetPanel/FightingPower/Power/Power1 sprite=num_green_6 fill=1", "text   Canvas/PetPanel/SkillAndProperty/hpText = 1410");
            Do("click Canvas/PetPanel/BackBtn", "click Canvas/SelectRolePanel/WeaponBtn/Weapon0");
            Has(Shell.Show(), "image  Canvas/WeaponUpPanel/PropertyAndPower/Power/Power1 sprite=num_green_6 fill=1");
        }
    }
}
