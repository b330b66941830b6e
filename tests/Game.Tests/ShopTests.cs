/*
 * Drives the shop, VIP gifts and packs with scripted commands and checks the rewards shown,
 * Data.self, the pause state and what survives a restart. The local Paid runs the commands
 * answered as paid, keeps the screen that shows the rewards, then lets them hide. PowerIsFresh and
 * Restart are the shared checks: the power shown must already match a recompute, and values must
 * reload from the save. Tests reach each offer the way a player would, from a locked hero, a
 * button or a running endless game.
 */
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;
using static Game.Tests.Typed;

namespace Game.Tests
{
    public class ShopTests
    {
        const string ToRoles = "click Canvas/StartPanel/StartBtn";

        // The billing stand-in answers paid only for these commands. Returns the screen they leave, then lets the
        // rewards shown hide so the game resumes.
        static string Paid(params string[] lines)
        {
            // Reaches the shared Paid in Typed; the explicit class name is needed because this
            // method hides it.
            Typed.Paid(lines);
            string screen = Shell.Show();
            // Read before the wait, so the reward panel is still in the returned screen.
            Do("wait 2");
            return screen;
        }

        // The power the screens show was recomputed after the purchase.
        static void PowerIsFresh()
        {
            // Taken before the recompute: if the purchase left old power values on screen, the two
            // arrays differ.
            int[] shown = UiMgr.self.uselessData.Select(u => u.FightingPower).ToArray();
            UiMgr.self.setFightingPower();
            Assert.Equal(shown, UiMgr.self.uselessData.Select(u => u.FightingPower));
        }

        static void Restart()
        {
            // A start with the data path reloads the save instead of beginning a new game.
            Shell.Start(Application.persistentDataPath);
        }

        [Fact]
        public void ALockedHeroOpensTheShopWhosePacksCreditAndSave()
        {
            Shell.Start();
            Do(ToRoles);
            // The role screen opens on hero 1, which is still locked.
            Assert.Equal(1, Data.self.curPlayerI);
            // With a chapter marked passed, Go on a locked hero opens the shop.
            Data.self.savePassChapterI = 1;
            Do("click Canvas/SelectRolePanel/GoBtn");
            Assert.Contains("text   Canvas/ShopPanel/CoinDiamond/3/Money = 10元购买120钻石", Shell.Show());
            // One run buys 120 diamonds, the 20000-coin pack and hero 1's pack; the wait between
            // lets the first rewards hide first.
            string screen = Paid("click Canvas/ShopPanel/CoinDiamond/3", "click Canvas/ShopPanel/CoinDiamond/0", "wait 2", "click Canvas/ShopPanel/PackBtn", "click Canvas/Player1PackPanel/SureBtn");
            foreach (string row in new[] { "Player1", "Wing4", "Pet4" })
                Assert.Contains("Canvas/AchievePanel/" + row, screen);
            Assert.True(UiMgr.self.capterPanel.LavaBagBtn.gameObject.activeSelf);
            // Hero 1's select icon loses its locked overlay once the pack is bought.
            Assert.DoesNotContain("SelectHero1(Clone)/Black", Shell.Show());
            Restart();
            Data d = Data.self;
            // The restart shows every balance and unlock was saved.
            Assert.Equal((120, 20000), (d.saveDiamond, d.saveCoin));
            Assert.Equal((1, 1, 1), (d.savePlayers[1].level, d.saveNormalWings[4].stageLevel, d.savePetLevels[4]));
        }

        [Fact]
        public void TheSmallestCoveringGemPackIsOfferedWithItsPrice()
        {
            Shell.Start();
            var shop = UiMgr.self.shopPanel.coinDiamond;
            // GetPayDiamondIndex picks the smallest pack that covers the need: 1–40 diamonds pick
            // 4, 41–120 pick 5, 121–260 pick 6, and 261 still picks 6, the largest.
            Assert.Equal(new[] { 4, 4, 5, 5, 6, 6 }, new[] { 1, 40, 41, 120, 121, 260 }.Select(shop.GetPayDiamondIndex));
            Assert.Equal(6, shop.GetPayDiamondIndex(261));
            // GetPriceOfGoods returns amount then price: pack 5 is 120 diamonds for 10 yuan, pack
            // 12 is 20000 coins for 2 yuan, and an unknown id gives zeros.
            Assert.Equal(new[] { 120, 10 }, shop.GetPriceOfGoods(5));
            Assert.Equal(new[] { 20000, 2 }, shop.GetPriceOfGoods(12));
            Assert.Equal(new[] { 0, 0 }, shop.GetPriceOfGoods(99));
        }

        [Theory]
        [InlineData(ChannelType.General, null, "2元购买20000金币", "购买礼包仅需14元，即可获得")]
        [InlineData(ChannelType.XiaoMi, "14元", "2元购买20000金币", "购买“雅塔莱斯礼包”仅需14元，即可获得")]
        [InlineData(ChannelType.UUC, "20元", "2元购买", "购买“雅塔莱斯礼包”仅需20元，即可获得")]
        public void XiaoMiAndUucShowTheirOwnPrices(ChannelType channel, string honour, string coinPack, string heroTwoPack)
        {
            Shell.Start();
            // The channel is set before the panels open, because they read it when they activate.
            Data.self.channelType = channel;
            UiMgr ui = UiMgr.self;
            var panels = new Component[] { ui.giftPanel, ui.shopPanel, ui.player2ShopPanel };
            foreach (Component panel in panels)
                panel.gameObject.SetActive(true);
            // The short wait lets the panels fill in their texts before the screen is read.
            Do("wait 0.1");
            string screen = Shell.Show();
            if (honour == null) Assert.DoesNotContain("Special", screen);
            else Assert.Contains("text   Canvas/GiftPanel/HonourVIP/Special/RMB = " + honour, screen);
            Assert.Contains("text   Canvas/ShopPanel/CoinDiamond/0/Money = " + coinPack + "\n", screen);
            Assert.Contains("text   Canvas/Player2PackPanel/RMB = " + heroTwoPack, screen);
            // The panels are closed again so nothing stays open from this case.
            foreach (Component panel in panels)
                panel.gameObject.SetActive(false);
        }

        [Fact]
        public void APaidVipTierGrantsDisablesItsButtonAndTheHeroScreenShowsTheNewHero()
        {
            Shell.Start();
            // One Right step and the gift button; the wait lets the opening animations reach their
            // show states.
            Do(ToRoles, "click Canvas/SelectRolePanel/LRBtn/RBtn", "click Canvas/SelectRolePanel/GiftBtn", "wait 5.5");
            string screen = Shell.Show();
            Assert.Contains("Canvas/GiftPanel/HonourVIP/Cost = 14元", screen);
            Assert.DoesNotContain("HonourVIP/Money", screen);
            GiftPanel g = UiMgr.self.giftPanel;
            // Every role slot's animator must be in one of the states Show1 to Show4.
            Assert.All(g.RolePos, p => Assert.Contains(new[] { 1, 2, 3, 4 }, k => p.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Show" + k)));
            // The rewards show while the game is paused; it resumes after them.
            Assert.Contains("text   Canvas/AchievePanel/Coin/Num = " + g.vipItem[1].CoinNum, Paid("click Canvas/GiftPanel/HonourVIP"));
            Assert.Equal(1f, Time.timeScale);
            Data d = Data.self;
            Assert.True(d.saveIsVip3 && d.saveIsSkills.All(b => b));
            // The tier unlocks hero 1 and wing 2 and equips wing 2 on hero 0, along with vip 3 and
            // every skill flag.
            Assert.Equal((1, 1, 2), (d.savePlayers[1].level, d.saveNormalWings[2].stageLevel, d.savePlayers[0].normalWingI));
            screen = Shell.Show();
            Assert.Contains("button Canvas/GiftPanel/HonourVIP (disabled)", screen);
            Assert.Contains("Canvas/GiftPanel/HonourVIP/Already", screen);
            // The gift button stays while another tier is still unowned, and goes once SuperVIP is
            // bought.
            Assert.Contains("button Canvas/SelectRolePanel/GiftBtn", screen);
            Paid("click Canvas/GiftPanel/SuperVIP");
            Assert.DoesNotContain("GiftBtn", Shell.Show());
            Do("click Canvas/GiftPanel/CloseBtn");
            Assert.Equal(1, d.curPlayerI);
            Restart();
            Assert.True(Data.self.saveIsVip2 && Data.self.saveIsVip3);
        }

        [Fact]
        public void AnOwnedTierShowsAsOwnedAndCannotBeBoughtAgain()
        {
            Shell.Start();
            // SuperVIP is owned through saveIsVip2, so its button is disabled from the start.
            Data.self.saveIsVip2 = true;
            // isMobile routes any purchase through BillingSdk, so an empty Requests list shows
            // nothing was asked.
            UiMgr.self.isMobile = true;
            BillingSdk.Requests.Clear();
            Do(ToRoles, "click Canvas/SelectRolePanel/GiftBtn");
            Assert.Contains("button not clickable", Shell.Run("click Canvas/GiftPanel/SuperVIP"));
            string screen = Shell.Show();
            Assert.Contains("Canvas/GiftPanel/SuperVIP/Already", screen);
            Assert.DoesNotContain("SuperVIP/Money", screen);
            Assert.Contains("Canvas/GiftPanel/HonourVIP/Money = 14元购买", screen);
            Assert.Empty(BillingSdk.Requests);
        }

        [Fact]
        public void TheOneTimeVipGrantsWingZeroAndItsOfferGoes()
        {
            Shell.Start();
            Do(ToRoles, "click Canvas/SelectRolePanel/OneVipBtn");
            // The one-time VIP shows three shields and grants 20 diamonds, 2000 coins and wing 0.
            Assert.Contains("text   Canvas/AchievePanel/Shield/Num = × 3", Paid("click Canvas/OneVipPanel/BuyBtn"));
            string screen = Shell.Show();
            Assert.DoesNotContain("OneVipBtn", screen);
            Assert.DoesNotContain("Canvas/OneVipPanel", screen);
            Data d = Data.self;
            Assert.True(d.saveIsVip1);
            Assert.Equal((20, 2000, 3, 1), (d.saveDiamond, d.saveCoin, d.saveShieldNum, d.saveNormalWings[0].stageLevel));
        }

        [Fact]
        public void ThePetPackPausesAndUnlocksEveryUnownedPetAndSendsPetFourToFight()
        {
            Shell.Start();
            Data d = Data.self;
            // Pet 1 already at level 3 must keep that level while the others are raised to 1.
            d.savePetLevels[1] = 3;
            Do(ToRoles, "click Canvas/SelectRolePanel/PetBtn", "click Canvas/PetPanel/BuyAllPetBtn");
            // Opening the pack panel pauses the game; the paid purchase resumes it.
            Assert.Equal(0f, Time.timeScale);
            Paid("click Canvas/PetPackPanel/SureBtn");
            // Every unowned pet is set to level 1, and pet 4 fights and is shown.
            Assert.Equal(new[] { 1, 3, 1, 1, 1 }, d.savePetLevels);
            Assert.Equal(4, d.savePetI);
            Assert.Equal(1f, Time.timeScale);
            string screen = Shell.Show();
            Assert.Contains("Canvas/PetPanel/MidPetCtl/PetFather/Pet4", screen);
            Assert.Contains("Canvas/PetPanel/Fight/AlreadyFight", screen);
            Assert.DoesNotContain("BuyAllPetBtn", screen);
            Restart();
            Assert.Equal(4, Data.self.savePetI);
        }

        [Fact]
        public void TheHeroOnePackBoughtOnTheChapterScreenHidesItsButton()
        {
            Shell.Start();
            // The chapter screen's bag button opens hero 1's pack and pauses the game.
            Do(ToRoles, "click Canvas/SelectRolePanel/GoBtn", "click Canvas/CapterPanel/LavaBagBtn");
            Assert.Equal(0f, Time.timeScale);
            Paid("click Canvas/Player1PackPanel/SureBtn");
            Assert.DoesNotContain("LavaBagBtn", Shell.Show());
            Assert.Equal(1, Data.self.savePlayers[1].level);
        }

        [Fact]
        public void TheHeroTwoPackUnlocksItsHeroWingAndPet()
        {
            Shell.Start();
            // Left from hero 1 moves to hero 2.
            Do(ToRoles, "click Canvas/SelectRolePanel/LRBtn/LBtn");
            Assert.Equal(2, Data.self.curPlayerI);
            // With a chapter marked passed, Go on locked hero 2 opens hero 2's pack.
            Data.self.savePassChapterI = 1;
            Do("click Canvas/SelectRolePanel/GoBtn");
            Paid("click Canvas/Player2PackPanel/BuyBtn");
            PowerIsFresh();
            Data d = Data.self;
            // The pack unlocks hero 2, wing 3 and pet 3, and removes the locked overlay.
            Assert.Equal((1, 1, 1), (d.savePlayers[2].level, d.saveNormalWings[3].stageLevel, d.savePetLevels[3]));
            string screen = Shell.Show();
            Assert.DoesNotContain("Canvas/Player2PackPanel", screen);
            Assert.DoesNotContain("SelectHero2(Clone)/Black", screen);
        }

        [Fact]
        public void InEndlessModeTheHeroTwoPackSwapsTheLiveHero()
        {
            Shell.Start();
            // The wait lets the endless game start so Player.self is the live hero.
            Do(ToRoles, "click Canvas/SelectRolePanel/GoBtn", "click Canvas/CapterPanel/AttackEndlessBtn", "click Canvas/AttackEndlessPanel/StartGameBtn", "wait 3");
            Assert.Equal(ChapterMode.AttackEndless, Data.self.curChapterMode);
            Player hero = Player.self;
            Do("click Canvas/GamePanel/BuyPlayer2Btn");
            // The position is read just before buying, to check the new hero takes the old one's
            // place.
            Vector3 pos = hero.transform.position;
            Paid("click Canvas/Player2PackPanel/BuyBtn");
            // The old hero is destroyed, and Unity's == reports a destroyed object as null.
            Assert.True(hero == null);
            Assert.Equal((2, 2), (Player.self.id, Data.self.curPlayerI));
            Assert.True(Vector3.Distance(pos, Player.self.transform.position) < 0.01f);
            Assert.Equal(Player.self.transform, CameraMgr.self.followTargetTF);
            // The new hero's move speed is 5 plus 0.2 for each enemy level index.
            Assert.Equal(5f + 0.2f * Data.self.curEnemyLevelI, Player.self.curMoveSpeed);
            string screen = Shell.Show();
            Assert.Contains("image  Canvas/GamePanel/Head sprite=head_2 ", screen);
            Assert.DoesNotContain("BuyPlayer2Btn", screen);
        }

        [Fact]
        public void TheRecommendedPetShowsItsOfferAndABuyOwnsAndSpawnsIt()
        {
            Shell.Start();
            Do(ToRoles, "click Canvas/SelectRolePanel/GoBtn", "click Canvas/CapterPanel/AttackEndlessBtn", "click Canvas/AttackEndlessPanel/StartGameBtn", "wait 3");
            Do("click Canvas/GamePanel/RecommdPetBtn");
            string screen = Shell.Show();
            // The offer shows only pet 0, its skill and a 10-yuan price, and pauses the game.
            Assert.Contains("Canvas/RecommdItemPanel/PetName0", screen);
            Assert.DoesNotContain("Canvas/RecommdItemPanel/PetName2", screen);
            Assert.Contains("text   Canvas/RecommdItemPanel/Skill = " + MenuScene.PetSkills[0], screen);
            Assert.Contains("text   Canvas/RecommdItemPanel/Price = 仅需10元", screen);
            Assert.Equal(0f, Time.timeScale);
            Paid("click Canvas/RecommdItemPanel/SureBtn");
            PowerIsFresh();
            Data d = Data.self;
            // The purchase owns pet 0, makes it fight in both the saved and current slots, and
            // spawns its object.
            Assert.Equal((1, 0, 0), (d.savePetLevels[0], d.savePetI, d.curPetI));
            Assert.Contains(Host.Roots(), o => o.name.StartsWith("Pet0"));
        }

        [Fact]
        public void UnpaidOffersGrantNothing()
        {
            Shell.Start();
            BillingSdk.Requests.Clear();
            // Each offer is confirmed without a paid answer and then closed.
            Do(ToRoles, "click Canvas/SelectRolePanel/OneVipBtn", "click Canvas/OneVipPanel/BuyBtn", "click Canvas/OneVipPanel/CloseBtn",
                "click Canvas/SelectRolePanel/PetBtn", "click Canvas/PetPanel/BuyAllPetBtn", "click Canvas/PetPackPanel/SureBtn", "click Canvas/PetPackPanel/CloseBtn", "back",
                "click Canvas/SelectRolePanel/GoBtn", "click Canvas/CapterPanel/LavaBagBtn", "click Canvas/Player1PackPanel/SureBtn", "click Canvas/Player1PackPanel/CloseBtn");
            // Requests 22, 23 and 24 are the one-time VIP, the pet pack and hero 1's pack, asked
            // in that order.
            Assert.Equal(new[] { 22, 23, 24 }, BillingSdk.Requests);
            Assert.Contains("button Canvas/CapterPanel/LavaBagBtn", Shell.Show());
            // The restart shows nothing was granted or saved by the unpaid offers.
            Restart();
            Data d = Data.self;
            Assert.False(d.saveIsVip1);
            Assert.Equal((0, 0, 0), (d.saveDiamond, d.saveNormalWings[0].stageLevel, d.savePlayers[1].level));
            Assert.All(d.savePetLevels, l => Assert.Equal(0, l));
        }
    }
}
