/*
 * Drives the pet screen and the chapter pet choice through scripted UI commands and checks the
 * drawn screen text, the live Data fields and the save file. Open rebuilds a new game, copies pet
 * levels into it and navigates to one of the two pet screens, so each test starts from its own
 * known state. Purchases go through BillingSdk, whose Requests list records each product id asked
 * for; only Paid commands are answered as paid. Costs, stats and level sprites are checked against
 * fixed numbers, so a change to the pet tables shows up here.
 */
using System.IO;
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;
using static Game.Tests.Typed;

namespace Game.Tests
{
    public class PetsTests
    {
        /// <summary>
        /// P prefixes every pet-panel path, Up is the full command that presses the upgrade button,
        /// and Sel prefixes the chapter's pet-choice panel.
        /// </summary>
        const string P = "Canvas/PetPanel/", Up = "click " + P + "SummonOrUpgrade/UpGradeBtn", Sel = "Canvas/CapterPanel/SelectPetPanel/";
        /// <summary>
        /// Reassigned in every test right after Shell.Start, because a new start replaces Data.self
        /// and an old reference would point at a discarded game.
        /// </summary>
        static Data d;

        // A new game with these pet levels; the pet screen opened from the hero screen, or the pet choice of chapter 1.
        static void Open(bool choice, params int[] levels)
        {
            Shell.Start();
            d = Data.self;
            // Fills only the first levels.Length slots and leaves the rest at their new-game value
            // of 0; it runs before the start click so the opened screen reads these levels.
            levels.CopyTo(d.savePetLevels, 0);
            // With choice the hero screen's Go button leads on to chapter 1's pet choice,
            // otherwise the role screen's Pet button opens the pet panel directly.
            Do("click Canvas/StartPanel/StartBtn", choice ? "click Canvas/SelectRolePanel/GoBtn" : "click Canvas/SelectRolePanel/PetBtn");
            if (choice) Do("click Canvas/CapterPanel/Capter/Chapter1");
        }

        /// <summary>
        /// Reads the save file back so a test can prove a change was written, not just held in
        /// memory.
        /// </summary>
        static string Saved() { return File.ReadAllText(Data.GetSavePath()); }

        [Fact]
        public void BrowsingWrapsAroundThePetsAndShowsEach()
        {
            // Pet 0 is unowned and pet 1 is at level 2, so the panel opens on pet 0 with its
            // summon price and without the level or fight sections.
            Open(false, 0, 2);
            string s = Shell.Show();
            Assert.Contains("image  " + P + "MidPetCtl/PetFather/Pet0 ", s);
            Assert.Contains("text   " + P + "SkillAndProperty/summonCost = 花费10元即可获得", s);
            Assert.DoesNotContain(P + "Level/", s);
            Assert.DoesNotContain(P + "Fight/", s);
            // Left from pet 0 wraps to the last pet, index 4, and also swaps the voice clip to
            // that pet's entry.
            Do("click " + P + "MidPetCtl/LeftBtn");
            Assert.Contains("image  " + P + "MidPetCtl/PetName4 ", Shell.Show());
            Assert.Equal(UiMgr.self.petAudioClip[4], d.speakAS.clip);
            // Two steps right go 4 → 0 → 1, proving the wrap also works in that direction.
            Do("click " + P + "MidPetCtl/RightBtn", "click " + P + "MidPetCtl/RightBtn");
            s = Shell.Show();
            Assert.Contains("image  " + P + "MidPetCtl/PetFather/Pet1 ", s);
            Assert.DoesNotContain("PetFather/Pet0 ", s);
            Assert.Contains("image  " + P + "Level/PetLvl/PetLvl0 sprite=num_red_2 ", s);
            Assert.Contains("text   " + P + "FoodNeed/PetFoodNeed = 升级所需:15", s);
            Assert.Contains("text   " + P + "SkillAndProperty/skillText = " + MenuScene.PetSkills[1], s);
            Assert.Contains("text   " + P + "SkillAndProperty/summonCost = \n", s);
            Assert.Contains("button " + P + "Fight/GoToFightBtn", s);
            // Owned pet 1 adds 33 attack at level 2 and the next-level preview adds 36, which is 3
            // more per level; an unowned pet adds 0 and previews 30.
            int atk = d.players[d.curPlayerI].weapons[0].attackBase;
            Assert.Contains("text   " + P + "SkillAndProperty/damageText = " + (atk + 33), s);
            Assert.Contains("text   " + P + "SkillAndProperty/ndamageText = " + (atk + 36), s);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ASummonIsPaidForBeforeThePetIsOwnedFightsAndIsSaved()
        {
            // isMobile is set so the summon goes through BillingSdk and its request can be
            // checked.
            Open(false);
            UiMgr.self.isMobile = true;
            BillingSdk.Requests.Clear();
            Do("click " + P + "SummonOrUpgrade/SummonBtn");
            Assert.Contains("text   Canvas/TipMessage/Msg = 确认花费10元解锁Pet 1？", Shell.Show());
            // Confirming asks for product 40 but nothing answers paid, so the pet stays at level 0
            // and no reward panel opens.
            Do("click Canvas/TipMessage/SureBtn");
            Assert.Equal(new[] { 40 }, BillingSdk.Requests);
            Assert.Equal(0, d.savePetLevels[0]);
            Assert.DoesNotContain("Canvas/AchievePanel", Shell.Show());

            // The paid summon owns the pet at level 1, shows it on the reward panel, marks it as
            // fighting and turns the summon button into the upgrade button.
            Paid("click " + P + "SummonOrUpgrade/SummonBtn", "click Canvas/TipMessage/SureBtn");
            string s = Shell.Show();
            Assert.Contains("image  Canvas/AchievePanel/Pet0 ", s);
            Assert.Contains("image  " + P + "Fight/AlreadyFight ", s);
            Assert.Contains("button " + P + "SummonOrUpgrade/UpGradeBtn", s);
            Do("wait 2");
            // Starting with the data path reloads the save, so level 1 and fighting pet 0 must
            // have been written to disk.
            Shell.Start(Application.persistentDataPath);
            Assert.Equal(1, Data.self.savePetLevels[0]);
            Assert.Equal(0, Data.self.savePetI);
        }

        [Fact]
        public void AnUpgradeSpendsCoinsAndFoodAndRefreshesTheScreen()
        {
            // From level 3 an upgrade costs 800 coins and 22 food: 1000 − 800 = 200 coins and 30 −
            // 22 = 8 food remain, and level 4 then asks 900 and 33.
            Open(false, 3);
            d.saveCoin = 1000; d.savePetFood = 30;
            Assert.Contains("text   " + P + "SummonOrUpgrade/UpGradeBtn/UpLevel/Cost = 800", Shell.Show());
            Assert.Contains("text   " + P + "FoodNeed/PetFoodNeed = 升级所需:22", Shell.Show());
            Do(Up);
            string s = Shell.Show();
            Assert.Equal((4, 200, 8), (d.savePetLevels[0], d.saveCoin, d.savePetFood));
            // The upgraded level must reach the save file right away, without an explicit save
            // call.
            Assert.Contains("\"savePetLevels\":[4,", Saved());
            Assert.Contains("Canvas/UpSuccessPanel", s);
            Assert.Contains("image  " + P + "Level/PetLvl/PetLvl0 sprite=num_red_4 ", s);
            Assert.Contains("text   " + P + "SummonOrUpgrade/UpGradeBtn/UpLevel/Cost = 900", s);
            Assert.Contains("text   " + P + "FoodNeed/PetFoodNeed = 升级所需:33", s);
        }

        [Fact]
        public void ShortFoodOffersTheBossChapterOrDiamondsAndShortCoinsTheCoinTopUp()
        {
            Shell.Start();
            d = Data.self;
            // Level 3 needs 22 food, which the new game does not hold, so the upgrade opens the
            // diamond offer instead; savePassChapterI 0 fixes which chapters are unlocked.
            d.savePetLevels[0] = 3; d.saveCoin = 5000; d.saveDiamond = 100; d.savePassChapterI = 0;
            Do("click Canvas/StartPanel/StartBtn", "click Canvas/SelectRolePanel/GoBtn", "click Canvas/WingUpPanel/PetBtn", Up);
            Assert.Contains("text   Canvas/TipMessage/DiamondBtn/Cost = 45", Shell.Show());
            // The diamond offer pays the whole upgrade: 100 − 45 leaves 55 diamonds and no coins
            // are taken.
            Do("click Canvas/TipMessage/DiamondBtn");
            Assert.Equal((4, 55, 5000), (d.savePetLevels[0], d.saveDiamond, d.saveCoin));
            Assert.Contains("Canvas/UpSuccessPanel", Shell.Show());
            // The next level's diamond price of 67 is more than the 55 held, so the diamond button
            // leads to the diamond top-up confirmation instead.
            Do(Up);
            Assert.Contains("text   Canvas/TipMessage/DiamondBtn/Cost = 67", Shell.Show());
            Do("click Canvas/TipMessage/DiamondBtn");
            Assert.Contains("image  Canvas/SecondSurePanel/Diamond ", Shell.Show());
            // Sure on the short-food message closes both the pet and hero screens and opens the
            // chapter screen, where chapter 3 stays locked and no pet choice is open.
            Do("click Canvas/SecondSurePanel/BackBtn", Up, "click Canvas/TipMessage/SureBtn");
            string s = Shell.Show();
            Assert.DoesNotContain(P, s);
            Assert.DoesNotContain("Canvas/WingUpPanel", s);
            Assert.Contains("button Canvas/CapterPanel/Capter/Chapter3 (disabled)", s);
            Assert.DoesNotContain(Sel, s);

            // A new game with 100 food but no coins checks the coin path on its own.
            Open(false, 3);
            BillingSdk.Requests.Clear();
            d.savePetFood = 100;
            Do(Up);
            // Short coins show the gold top-up confirmation, and its Sure asks for product 12, the
            // 2-yuan pack of 20000 coins.
            Assert.Contains("image  Canvas/SecondSurePanel/Gold ", Shell.Show());
            Do("click Canvas/SecondSurePanel/SureBtn");
            // With the second confirmation turned off, Up asks for product 12 at once, which is
            // why the request appears twice.
            UiMgr.self.isShowSecond = false;
            Do(Up);
            Assert.Equal(new[] { 12, 12 }, BillingSdk.Requests);
            // Neither request was paid, so both the level and the food stay as they were.
            Assert.Equal((3, 100), (d.savePetLevels[0], d.savePetFood));
        }

        [Fact]
        public void AtTheMaximumLevelTheUpgradeIsClosed()
        {
            // Level 10 is the top level, and large balances prove the close comes from the level,
            // not from a shortage.
            Open(false, 10);
            d.saveCoin = 99999; d.savePetFood = 99999;
            string s = Shell.Show();
            Assert.Contains("button " + P + "SummonOrUpgrade/UpGradeBtn (disabled)", s);
            Assert.Contains("image  " + P + "SummonOrUpgrade/UpGradeBtn/FullLevel ", s);
            Assert.DoesNotContain("UpLevel", s);
            Assert.DoesNotContain(P + "FoodNeed", s);
            // The button is disabled, so the click is refused and the level stays at 10.
            Assert.Contains("button not clickable", Shell.Run(Up));
            Assert.Equal(10, d.savePetLevels[0]);
            // At the top level the next-level hp preview must equal the current hp; the text after
            // '=' is taken from the hpText line and looked for on the nhpText line.
            string hp = s.Split('\n').First(l => l.Contains("SkillAndProperty/hpText")).Split('=')[1];
            Assert.Contains("SkillAndProperty/nhpText =" + hp, s);
        }

        [Fact]
        public void GoingToFightCarriesTheShownPetAndTheWingScreenFollows()
        {
            Shell.Start();
            d = Data.self;
            // Pets 0 and 1 are owned and pet 0 fights, so the hero screen starts with pet 0's
            // model.
            d.savePetLevels[0] = d.savePetLevels[1] = 1; d.savePetI = 0; d.savePassChapterI = 0;
            Do("click Canvas/StartPanel/StartBtn", "click Canvas/SelectRolePanel/GoBtn", "click Canvas/WingUpPanel/PetBtn", "click " + P + "MidPetCtl/RightBtn");
            // The hero screen's pet holder, read again after the fight change to see whether its
            // model was swapped.
            var pets = Shell.Find("Canvas/WingUpPanel/PetsParent").transform;
            Assert.Equal("UIPet0(Clone)", pets.GetChild(0).name);
            // Sends the shown pet 1 into the fight, which must update savePetI, the save file and
            // both power displays.
            Do("click " + P + "Fight/GoToFightBtn");
            string s = Shell.Show();
            Assert.Equal(1, d.savePetI);
            Assert.Contains("\"savePetI\":1", Saved());
            // The power is recomputed here and compared with what both screens already show, so a
            // screen still showing the old value fails.
            UiMgr.self.setFightingPower();
            string power = UiMgr.self.uselessData[d.curPlayerI].FightingPower.ToString();
            Assert.Equal((power, power), (Number(P + "FightingPower/Power/Power"), Number("Canvas/WingUpPanel/Power/Power/Power")));
            Assert.Contains("image  " + P + "Fight/AlreadyFight ", s);
            Assert.DoesNotContain("GoToFightBtn", s);
            // Exactly one child proves the old pet model was removed, not just joined by the new
            // one.
            Assert.Equal(new[] { "UIPet1(Clone)" }, Enumerable.Range(0, pets.childCount).Select(i => pets.GetChild(i).name));
        }

        [Fact]
        public void ThePetPackButtonShowsWhileAPetIsMissingAndOpensThePack()
        {
            // Pets 0–3 are owned and pet 4 is missing, so the pack button shows.
            Open(false, 1, 1, 1, 1);
            Do("click " + P + "BuyAllPetBtn");
            Assert.Contains("button Canvas/PetPackPanel/SureBtn", Shell.Show());
            // Whether the pack button shows is decided when the pet panel opens, so the test
            // leaves it and reopens it after owning pet 4.
            Do("click Canvas/PetPackPanel/CloseBtn", "back");
            d.savePetLevels[4] = 1;
            Do("click Canvas/SelectRolePanel/PetBtn");
            Assert.DoesNotContain("BuyAllPetBtn", Shell.Show());
        }

        [Fact]
        public void TheChapterPetOpensOnTheLastChoiceAndPlaysWithThePick()
        {
            Shell.Start();
            d = Data.self;
            // Every pet is owned and saveEquipPetI is 3, so the chapter choice must open on pet 3.
            d.savePetLevels = new[] { 2, 2, 2, 2, 2 }; d.saveEquipPetI = 3; d.savePassChapterI = 0;
            Do("click Canvas/StartPanel/StartBtn", "click Canvas/SelectRolePanel/GoBtn", "click Canvas/WingUpPanel/GoCapterBtn", "click Canvas/CapterPanel/Capter/Chapter1");
            string s = Shell.Show();
            Assert.Contains("image  " + Sel + "Avatar3 ", s);
            Assert.Contains("text   " + Sel + "PetSkill/Text = " + MenuScene.PetSkills[3], s);
            Assert.Contains(Sel + "SecondCapterStep2", s);
            // Picking pet 2 swaps the avatar, moves the guide from step 2 to step 3 and saves
            // saveEquipPetI before play starts.
            Do("click " + Sel + "SelectBtn/Pet2");
            s = Shell.Show();
            Assert.Contains("image  " + Sel + "Avatar2 ", s);
            Assert.DoesNotContain("Avatar3", s);
            Assert.Contains(Sel + "SecondCapterStep3", s);
            Assert.Contains("\"saveEquipPetI\":2", Saved());
            // Play copies the pick into savePetI, sets chapter index 0 and swaps the chapter
            // screen for the load screen.
            Do("click " + Sel + "GoPlayBtn");
            Assert.Equal((2, 0), (d.savePetI, d.curChapterI));
            s = Shell.Show();
            Assert.Contains("Canvas/LoadPanel", s);
            Assert.DoesNotContain("Canvas/CapterPanel", s);
        }

        [Fact]
        public void PlayAsksToBecomeStrongerOnlyBelowTheChaptersPowerAndWithAWeakWeapon()
        {
            // With no pets owned the chapter pet choice opens straight away.
            Open(true);
            // An unreachable power demand makes the hero too weak for chapter 1, so Play offers
            // the become-stronger prompt.
            ChapterMgr.self.mainChapters[0].needPowerNum = 99999;
            Do("click " + Sel + "GoPlayBtn", "click " + Sel + "BeStrong/BeStrongBtn");
            string s = Shell.Show();
            Assert.Contains("Canvas/WeaponUpPanel", s);
            Assert.DoesNotContain("SelectPetPanel", s);
            // Only the weapon level changes and the power demand stays at 99999, so passing on to
            // loading shows the prompt also needs a weak weapon.
            d.savePlayers[d.curPlayerI].weaponsLevel = 25;
            Do("click Canvas/WeaponUpPanel/CloseBtn", "click Canvas/CapterPanel/Capter/Chapter1", "click " + Sel + "GoPlayBtn");
            Assert.Contains("Canvas/LoadPanel", Shell.Show());
        }

        [Fact]
        public void PetStatsJoinTheHerosTotalsOnlyForOwnedPets()
        {
            // Pet 0 is at level 3 and pet 3 at level 1; selecting pet 3 must add its stats to the
            // hero's base at the saved level.
            Open(true, 3, 0, 0, 1);
            Do("click " + Sel + "SelectBtn/Pet3");
            int c = d.curPlayerI, lv = d.savePlayers[c].level;
            // The expected base is built the way the property panel builds it: max hp base plus
            // the per-level gain times the level, and the first weapon's base attack.
            int hp = d.players[c].maxHpBase + d.players[c].maxHpAddWithLevel * lv, atk = d.players[c].weapons[0].attackBase;
            int def = (int)(UiMgr.self.PlayerProperty[c].maxDefenseBase + UiMgr.self.PlayerProperty[c].DefenseAddWithLevel * lv);
            string s = Shell.Show();
            // Pet 3 at level 1 adds 240 hp and 22 defense but no attack.
            Assert.Contains("text   " + Sel + "Property/Hp = " + (hp + 240), s);
            Assert.Contains("text   " + Sel + "Property/Damage = " + atk + "\n", s);
            Assert.Contains("text   " + Sel + "Property/Defense = " + (def + 22), s);
            BillingSdk.Requests.Clear();
            // Pet 2 is unowned, so its summon price shows and Summon asks for product 42, which
            // stays unpaid and leaves its level at 0.
            Do("click " + Sel + "SelectBtn/Pet2", "click " + Sel + "SummonBtn");
            s = Shell.Show();
            Assert.Contains("text   " + Sel + "Property/Critical = 30", s);
            Assert.Contains("text   " + Sel + "Property/SummonCost = 花费10元即可获得", s);
            Assert.Equal(new[] { 42 }, BillingSdk.Requests);
            Assert.Equal(0, d.savePetLevels[2]);
            // After the paid summon pet 2 is at level 1, Play returns, and the save holds
            // [3,0,1,1,…].
            Paid("click " + Sel + "SummonBtn");
            Assert.Contains("button " + Sel + "GoPlayBtn", Shell.Show());
            Assert.Contains("\"savePetLevels\":[3,0,1,1,", Saved());
            // The pet shown after one Right here is unowned, so its damage adds nothing and the
            // next-level preview adds 30.
            Do("back", "click Canvas/SelectRolePanel/PetBtn", "click " + P + "MidPetCtl/RightBtn");
            s = Shell.Show();
            Assert.Contains("text   " + P + "SkillAndProperty/damageText = " + atk + "\n", s);
            Assert.Contains("text   " + P + "SkillAndProperty/ndamageText = " + (atk + 30), s);
        }
    }
}
