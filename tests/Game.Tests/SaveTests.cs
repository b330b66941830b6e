/*
 * Checks new-game defaults, saving and reloading, balance checks, buff totals, gift keys, dialogs,
 * the back stack, digit sprites and Android logging. Most tests change Data.self directly, then
 * restart with Shell.Start(Application.persistentDataPath) to prove values came back from the
 * save, while Shell.Start() with no path gives a new game. Spending methods are called directly,
 * with balances set so each refusal has a single cause. The Android test reads
 * AndroidJavaClass.Calls and the text Shell.Run returns to check the order of log calls each
 * action makes.
 */
using System.IO;
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;
using static Game.Tests.Typed;

namespace Game.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// The start button leads to the role selection screen.
        /// </summary>
        const string ToRoles = "click Canvas/StartPanel/StartBtn";

        [Fact]
        public void ANewGameStartsFromScratchAndARestartKeepsTheSave()
        {
            Shell.Start();
            Data d = Data.self;
            // A new game owns only hero 0, at level 1; heroes 1 and 2 are at level 0.
            Assert.Equal(new[] { 1, 0, 0 }, d.savePlayers.Select(p => p.level));
            // −1 means no wing equipped; the same value in savePetI and savePassChapterI means no
            // fighting pet and no passed chapter.
            Assert.All(d.savePlayers, p => { Assert.Equal(1, p.weaponsLevel); Assert.Equal(0, p.weaponI); Assert.Equal(-1, p.normalWingI); });
            Assert.All(d.saveNormalWings, w => Assert.Equal(0, w.stageLevel));
            Assert.All(d.savePetLevels, l => Assert.Equal(0, l));
            Assert.Equal(-1, d.savePetI);
            Assert.Equal(-1, d.savePassChapterI);

            d.saveCoin = 1234;
            d.savePlayers[1].level = 3;
            d.savePlayers[0].level = 4;
            d.savePlayers[0].normalWingI = 2;
            d.saveNormalWings[2].stageLevel = 2;
            d.savePetLevels[4] = 1;
            d.savePassChapterI = 0;
            // SetSaveData writes the changed values, and the restart with the data path proves
            // each one is read back.
            d.SetSaveData();
            Shell.Start(Application.persistentDataPath);
            d = Data.self;
            Assert.Equal(1234, d.saveCoin);
            Assert.Equal(3, d.savePlayers[1].level);
            Assert.Equal(2, d.savePlayers[0].normalWingI);
            Assert.Equal(2, d.saveNormalWings[2].stageLevel);
            Assert.Equal(1, d.savePetLevels[4]);
            Assert.Equal(0, d.savePassChapterI);
            Do(ToRoles, "click Canvas/SelectRolePanel/AdvanceBtn");
            // The role upgrade screen shows level 4, the value saved for hero 0, so the reload
            // reaches the screens and not only the data.
            Assert.Contains("text   Canvas/RoleUpgradePanel/Level/RoleLevel = 等级：4", Shell.Show());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void SpendingIsRefusedWithoutSpendingWhenABalanceIsShort()
        {
            Shell.Start();
            Data d = Data.self;
            d.saveCoin = 100; d.saveDiamond = 10; d.savePetFood = 5; d.saveOrderWingDebs[0] = 3;
            // A refused spend returns false and leaves the balance as it was; spending exactly the
            // balance is allowed and leaves 0.
            Assert.False(d.SetUseCoin(101));
            Assert.True(d.SetUseCoin(100));
            Assert.False(d.SetUseDiamond(11));
            Assert.True(d.SetUseDiamond(4));
            Assert.Equal(0, d.saveCoin);
            Assert.Equal(6, d.saveDiamond);

            d.saveCoin = 50;
            // SetUsePetFood takes coins, then food: 6 food against 5 gives Fail, 60 coins against
            // 50 gives NotEnough, and 50 and 5 succeed and empty both.
            Assert.Equal((int)consumeType.Fail, d.SetUsePetFood(10, 6));
            Assert.Equal((int)consumeType.NotEnough, d.SetUsePetFood(60, 5));
            Assert.Equal((int)consumeType.Success, d.SetUsePetFood(50, 5));
            Assert.Equal(0, d.saveCoin);
            Assert.Equal(0, d.savePetFood);

            d.saveCoin = 20;
            // SetUseWingDeb returns 2 when the wing pieces are short (4 > 3), 1 when the coins are
            // short (30 > 20), and 0 on success, which takes both.
            Assert.Equal(2, d.SetUseWingDeb(10, 4, 0));
            Assert.Equal(1, d.SetUseWingDeb(30, 3, 0));
            Assert.Equal(0, d.SetUseWingDeb(20, 3, 0));
            Assert.Equal(0, d.saveCoin);
            Assert.Equal(0, d.saveOrderWingDebs[0]);
        }

        [Fact]
        public void BuffTotalsGrowByOneLevelsGrowthOfTheirType()
        {
            Shell.Start();
            var buffs = new[]
            {
                new Buff { type = Buff.Type.Attack, baseNum = 500, addWithLevel = 20 },
                new Buff { type = Buff.Type.MaxHp, baseNum = 900, addWithLevel = 90 },
                new Buff { type = Buff.Type.Attack, baseNum = 30, addWithLevel = 2 },
            };
            Data d = Data.self;
            // Attack buffs add up while MaxHp is skipped: level 1 gives 500 + 30 = 530, each level
            // adds 20 + 2 = 22 so level 2 gives 552, level 0 gives 0, and a type with no buffs
            // gives 0.
            Assert.Equal(530f, d.GetBuffTotalNum(buffs, Buff.Type.Attack, 1));
            Assert.Equal(22f, d.GetBuffNumAddWithLevel(buffs, Buff.Type.Attack));
            Assert.Equal(552f, d.GetBuffTotalNum(buffs, Buff.Type.Attack, 2));
            Assert.Equal(0f, d.GetBuffTotalNum(buffs, Buff.Type.Attack, 0));
            Assert.Equal(0f, d.GetBuffTotalNum(buffs, Buff.Type.Defense, 3));
        }

        [Fact]
        public void GiftKeysGrantAndSaveAndAnUnknownCodeOnlySaves()
        {
            Shell.Start();
            AchievePanel panel = UiMgr.self.achievePanel;
            // Code 2 grants the given 500 coins and code 28 unlocks hero 2; the restart shows each
            // call saved.
            panel.ShowKeyAchieve(new[] { 2, 500 });
            panel.ShowKeyAchieve(new[] { 28, 0 });
            Shell.Start(Application.persistentDataPath);
            Assert.Equal(500, Data.self.saveCoin);
            Assert.Equal(1, Data.self.savePlayers[2].level);

            // With the save file gone, an unknown code still writes one, holding the kept 500
            // coins and granting nothing new.
            File.Delete(Data.GetSavePath());
            UiMgr.self.achievePanel.ShowKeyAchieve(new[] { 99, 7 });
            Assert.True(File.Exists(Data.GetSavePath()));
            Shell.Start(Application.persistentDataPath);
            Assert.Equal(500, Data.self.saveCoin);
            Assert.Equal(0, Data.self.saveDiamond);
        }

        [Fact]
        public void DialogsShowTheirTextAndRunTheChosenAction()
        {
            Shell.Start();
            // Upgrading the hero reached by one Right step without enough coins opens the coin
            // top-up confirmation, priced like product 12.
            Do(ToRoles, "click Canvas/SelectRolePanel/LRBtn/RBtn", "click Canvas/SelectRolePanel/AdvanceBtn",
                "click Canvas/RoleUpgradePanel/BtnCtl/UpgradeBtn");
            Assert.Contains("text   Canvas/SecondSurePanel/ConstText = 金币不足，是否确认花费 2 元购买 20000", Shell.Show());
            // Back closes only the confirmation and leaves the role upgrade screen open.
            Do("click Canvas/SecondSurePanel/BackBtn");
            Assert.DoesNotContain("Canvas/SecondSurePanel", Shell.Show());
            Assert.Contains("Canvas/RoleUpgradePanel", Shell.Show());

            int sure = 0, diamond = 0, cancel = 0;
            // The counters prove each button runs only its own callback: Sure once, the diamond
            // button once, and Back runs the cancel callback.
            UiMgr.self.tipMessage.showTips("确定吗", () => sure++);
            Assert.Contains("text   Canvas/TipMessage/Msg = 确定吗", Shell.Show());
            Do("click Canvas/TipMessage/SureBtn");
            UiMgr.self.tipMessage.showDiamondBuy(false, 30, "口粮不足", () => sure++, () => diamond++, () => cancel++);
            Assert.Contains("text   Canvas/TipMessage/DiamondBtn/Cost = 30", Shell.Show());
            Do("click Canvas/TipMessage/DiamondBtn");
            UiMgr.self.tipMessage.showDiamondBuy(false, 30, "口粮不足", () => sure++, () => diamond++, () => cancel++);
            Do("back");
            Assert.Equal((1, 1, 1), (sure, diamond, cancel));
            Assert.DoesNotContain("Canvas/TipMessage", Shell.Show());

            // The tip and the success panel hide themselves on a timer, so both are gone after 2.5
            // seconds.
            UiMgr.self.tipPanel.SetTip("更新包正在下载中");
            UiMgr.self.upSuccessPanel.showUp(false);
            string screen = Shell.Show();
            Assert.Contains("text   Canvas/TipPanel/Tip = 更新包正在下载中", screen);
            Assert.Contains("Canvas/UpSuccessPanel", screen);
            Do("wait 2.5");
            Assert.DoesNotContain("Canvas/TipPanel", Shell.Show());
            Assert.DoesNotContain("Canvas/UpSuccessPanel", Shell.Show());
        }

        [Fact]
        public void BackClosesTheTopPanelAndReturnsToTheOneBelow()
        {
            Shell.Start();
            Do(ToRoles, "click Canvas/SelectRolePanel/PetBtn");
            // UiPos is a stack of screen positions: opening the pet screen pushes Pet and Back
            // pops it to SelectRole.
            Assert.Equal(LogUiPos.Pet, UiMgr.self.UiPos.Last());
            Do("back");
            Assert.Equal(LogUiPos.SelectRole, UiMgr.self.UiPos.Last());
            Assert.Contains("button Canvas/SelectRolePanel/PetBtn", Shell.Show());
            // A second Back leaves the role screen for the start screen and leaves no panel action
            // pending.
            Do("back");
            string screen = Shell.Show();
            Assert.DoesNotContain("Canvas/SelectRolePanel", screen);
            Assert.Contains("button Canvas/StartPanel/StartBtn", screen);
            Assert.Empty(UiMgr.self.PanelAction);
        }

        [Fact]
        public void NumbersAreDrawnWithTheDigitSpritesOfTheirColour()
        {
            Shell.Start();
            Do(ToRoles, "click Canvas/SelectRolePanel/PetBtn");
            // Each digit of the power gets its own image: power 1234 would draw Power0 with
            // num_green_1 through Power3 with num_green_4, and no Power4.
            string power = UiMgr.self.uselessData[Data.self.curPlayerI].FightingPower.ToString();
            string screen = Shell.Show();
            for (int i = 0; i < power.Length; i++)
                Assert.Contains("image  Canvas/PetPanel/FightingPower/Power/Power" + i + " sprite=num_green_" + power[i] + " ", screen);
            Assert.DoesNotContain("FightingPower/Power/Power" + power.Length + " ", screen);
        }

        [Fact]
        public void LogsGoToTheAndroidLogApiOnlyOnAndroid()
        {
            // Without Android no log call reaches AndroidJavaClass.
            Shell.Start();
            Do(ToRoles, "click Canvas/SelectRolePanel/AdvanceBtn");
            Logment.self.setDeathLog(new DeathLog());
            Assert.Empty(AndroidJavaClass.Calls);

            // With android: true every call is recorded and also printed, so Shell.Run returns the
            // lines each command caused.
            Shell.Start(null, android: true);
            Data.self.saveCoin = 1000;
            string page = Shell.Run(ToRoles) + Shell.Run("click Canvas/SelectRolePanel/AdvanceBtn");
            // The class prefix is cut from the first call, so the checks follow the calls without
            // naming the full class.
            string api = AndroidJavaClass.Calls[0].Substring(0, AndroidJavaClass.Calls[0].IndexOf("initLogT"));
            Assert.EndsWith(".LogAPI.", api);
            string printed = "android: " + api;
            // One screen change logs type 8: page type 2, the from and to pages, an empty remark,
            // then the send.
            Assert.Equal(printed + "initLogT(8)\n" + printed + "setPageType(2)\n" + printed + "setPageFrom(选人界面)\n" + printed + "setPageTo(解锁)\n"
                + printed + "setPageRemark()\n" + printed + "sendLogT(8,)\n", page);
            // try/finally turns paid answers off again even if the run throws, so the commands
            // after it are not answered as paid.
            BillingSdk.AnswerPaid = true;
            string charge;
            try { charge = Shell.Run("click Canvas/ShopPanel/CoinDiamond/0"); }
            finally { BillingSdk.AnswerPaid = false; }
            // Buying shop coin pack 0 logs a type 3 charge of 2 with id 12.
            Assert.StartsWith(printed + "initLogT(3)\n" + printed + "setChargeMoney(2)\n" + printed + "setChargeId(12)\n", charge);
            Assert.EndsWith(printed + "sendLogT(3,)\n", charge);
            string consume = Shell.Run("wait 2") + Shell.Run("click Canvas/ShopPanel/CloseBtn") + Shell.Run("click Canvas/SelectRolePanel/LRBtn/RBtn")
                + Shell.Run("click Canvas/SelectRolePanel/AdvanceBtn") + Shell.Run("click Canvas/RoleUpgradePanel/BtnCtl/UpgradeBtn");
            // Upgrading the next hero with the bought coins logs a type 2 consume.
            Assert.Contains(printed + "initLogT(2)\n" + printed + "setConsumeItemId(", consume);
            Assert.EndsWith(printed + "sendLogT(2,)\n", consume);
            Logment.self.setDeathLog(new DeathLog { score = 77 });
            // setDeathScore is followed by 13 more recorded calls, so it sits 14th from the end.
            Assert.Equal(api + "setDeathScore(77)", AndroidJavaClass.Calls[AndroidJavaClass.Calls.Count - 14]);
            Assert.Empty(Host.Errors);
        }
    }
}
