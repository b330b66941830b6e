/*
 * Drives the cost area of the wing upgrade screen for the wing chosen in the parent WingUpgrade
 * panel. On enable, and after each success, it reads the saved stage level and picks one of three
 * button states: unlock by payment, advance, or full. It also recomputes the coin, feather and
 * diamond costs as a base plus the level times a per-level step. Upgrade either pays real money to
 * unlock a level-0 wing or spends coins and feathers. When those are short, it falls back to
 * diamonds or to buying coins. Every success path saves data, writes a log, then calls
 * showSuccess, which raises SuccessAction and refreshes this panel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WingUpgrade
{
    public class UpgradeNeed : MonoBehaviour
    {
        /// <summary>
        /// One entry per wing, indexed by curWingI. sdkId is the payment product for unlocking,
        /// costCnt is the price shown and confirmed, and ItemId is the category written to consume
        /// logs.
        /// </summary>
        [System.Serializable]
        public class WingSdkId
        {
            public int sdkId;
            public int costCnt;
            public int ItemId;
        }

        public WingSdkId[] wingSdk;

        private int curPlayerI, curWingI;

        /// <summary>
        /// WingStage is reset to 0 in OnEnable and passed to every SetUseWingDeb call; no shown
        /// code changes it afterwards.
        /// </summary>
        private int WingStageLevel, maxStageLevel, WingStage;
        public Text FeatherNeed, CoinNeed;
        public Transform NeedTF;
        public Text Unlock, Advance, FullLevel;

        public Button UpgradeBtn;
        public Text PriceText;

        /// <summary>
        /// Filled only by SetBtnShow. Upgrade refreshes the level through GetValue but not these
        /// costs, so any level change must be followed by SetBtnShow, which showSuccess does.
        /// </summary>
        int upGradeCoinCost, upGradeDiomandCost, upGradeFeatherCost;

        /// <summary>
        /// Raised with a null sender on every enable and after each successful unlock or upgrade,
        /// so listeners can redraw.
        /// </summary>
        public event EventHandler SuccessAction;

        void OnEnable()
        {
            WingStage = 0;
            SetBtnShow();
            if (SuccessAction != null)
            {
                SuccessAction(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// curWingI comes from the parent panel, so WingUpgrade must set it before this object is
        /// enabled. maxStageLevel is read from the first stage entry only.
        /// </summary>
        private void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curWingI = UiMgr.self.wingUpgrade.curWingI;
            WingStageLevel = Data.self.saveNormalWings[curWingI].stageLevel;
            maxStageLevel = Data.self.normalWings[curWingI]._stages[0].maxLevel;
        }

        /// <summary>
        /// The state follows the level. For example, with maxStageLevel 10: level 0 shows the
        /// unlock price, levels 1 to 9 show the material needs, and level 10 or more shows full and
        /// disables the button component so clicks stop.
        /// </summary>
        private void SetBtnShow()
        {
            GetValue();
            if (WingStageLevel <= 0)
            {
                Unlock.gameObject.SetActive(true);
                PriceText.gameObject.SetActive(true);
                Advance.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(false);
                UpgradeBtn.enabled = true;
                PriceText.text = wingSdk[curWingI].costCnt.ToString() + "元";
            }
            else if (WingStageLevel > 0 && WingStageLevel < maxStageLevel)
            {
                Unlock.gameObject.SetActive(false);
                PriceText.gameObject.SetActive(false);
                Advance.gameObject.SetActive(true);
                FullLevel.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(true);
                UpgradeBtn.enabled = true;
            }
            else
            {
                Unlock.gameObject.SetActive(false);
                PriceText.gameObject.SetActive(false);
                Advance.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(true);
                NeedTF.gameObject.SetActive(false);
                UpgradeBtn.enabled = false;
            }
            // Each cost is base plus level times step. With CoinBase 100, CoinAddWithLevel 50 and
            // level 3, the coin cost is 100 + 3*50 = 250. Costs are computed in every state,
            // including level 0 and full.
            upGradeCoinCost = UiMgr.self.wingUpCost[curWingI].wingStageCost[0].CoinBase + WingStageLevel *
                                  UiMgr.self.wingUpCost[curWingI].wingStageCost[0].CoinAddWithLevel;
            CoinNeed.text = upGradeCoinCost.ToString();
            upGradeFeatherCost = UiMgr.self.wingUpCost[curWingI].wingStageCost[0].WingDebsCost +
                                 WingStageLevel *
                                 UiMgr.self.wingUpCost[curWingI].wingStageCost[0].WingDebsAddWithLevel;
            FeatherNeed.text = upGradeFeatherCost.ToString();
            // The diamond cost is not displayed; it is used as the fallback price when
            // SetUseWingDeb reports Fail.
            upGradeDiomandCost = UiMgr.self.wingUpCost[curWingI].wingStageCost[0].diamondBase + WingStageLevel *
                                     UiMgr.self.wingUpCost[curWingI].wingStageCost[0].diamondAddWithLevel;
        }

        /// <summary>
        /// Unlocks a level-0 wing by payment. Otherwise it tries coins plus feathers first, then
        /// handles the failure by the SetUseWingDeb result: Fail means feathers are short,
        /// NotEnough means coins are short. Any other result does nothing.
        /// </summary>
        public void Upgrade()
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
            if (WingStageLevel <= 0)
            {
                PageLog pagelog = new PageLog();
                pagelog.type = (int)PageLogType.Click;
                pagelog.OriPage = "翅膀升级界面";
                pagelog.GoalPage = "解锁";
                // The click log gets an extra remark only while UiMgr.self.isFromStrong is set.
                if (UiMgr.self.isFromStrong)
                {
                    pagelog.remark = "我要变强";
                }
                Logment.self.setPageGoto(pagelog);
                // With isShowSecondMoney set, the purchase waits for the confirm callback; the
                // dialog's second action is null.
                if (UiMgr.self.isShowSecondMoney)
                {
                    UiMgr.self.tipMessage.showTips("确认花费" + wingSdk[curWingI].costCnt + "元购买翅膀 " +
                                                   UiMgr.self.wingUpgrade.level.WingNames[curWingI] + "?", () =>
                                                   {
                                                       buyWing();
                                                   }, null);
                }
                else
                {
                    buyWing();
                }
            }
            else
            {
                PageLog pagelog = new PageLog();
                pagelog.type = (int)PageLogType.Click;
                pagelog.OriPage = "翅膀升级界面";
                pagelog.GoalPage = "升级";
                if (UiMgr.self.isFromStrong)
                {
                    pagelog.remark = "我要变强";
                }
                Logment.self.setPageGoto(pagelog);
                // ConsumeCoinCost already calls SetUseWingDeb once. On failure, the branches below
                // call it again to read its result, so one click can make up to three calls.
                if (!ConsumeCoinCost())
                {
                    if (Data.self.SetUseWingDeb(upGradeCoinCost, upGradeFeatherCost, WingStage) == (int)consumeType.Fail)
                    {
                        // The first callback leaves for the boss chapter. It clears isFromStrong,
                        // closes this screen and any open be-strong, wing and win panels, then
                        // opens the boss chapter. The second callback tries the diamond price
                        // instead.
                        UiMgr.self.tipMessage.showDiamondBuy(false, upGradeDiomandCost, "羽毛不足，前往通关BOSS副本可以获得羽毛材料",
                                                             () =>
                                                             {
                                                                 UiMgr.self.isFromStrong = false;
                                                                 UiMgr.self.wingUpgrade.gameObject.SetActive(false);
                                                                 if (UiMgr.self.beStrongPanel.gameObject.activeSelf)
                                                                     UiMgr.self.beStrongPanel.gameObject
                                                                           .SetActive(false);
                                                                 if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
                                                                     UiMgr.self.wingUpPanel.gameObject.SetActive(false);
                                                                 if (UiMgr.self.winPanel.gameObject.activeSelf)
                                                                     UiMgr.self.winPanel.GoBossCapter();
                                                                 UiMgr.self.capterPanel.capter.goBossChapter();
                                                             }, () =>
                                                             {
                                                                 upgradeByDiamond();
                                                             }, null);
                    }
                    else if (Data.self.SetUseWingDeb(upGradeCoinCost, upGradeFeatherCost, WingStage) == (int)consumeType.NotEnough)
                    {
                        //金币值不够 且开启二次提示
                        int sdkId = 12;
                        if (UiMgr.self.isShowSecond)
                        {
                            UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                            SecondSure.self.setProperty(secondSureType.Gold,
                                                        UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(
                                                            sdkId), () =>
                                                        {
                                                            CoinBuy(sdkId);
                                                        }, null);
                        }
                        else
                        {
                            CoinBuy(sdkId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spends diamonds if the balance covers upGradeDiomandCost. Otherwise it offers the
        /// diamond pack that GetPayDiamondIndex picks for that cost, with an optional confirm step
        /// first.
        /// </summary>
        private void upgradeByDiamond()
        {
            if (!ConsumeDiamondCost())
            {
                //先判断二次提示弹出窗是否打开
                if (UiMgr.self.isShowSecond)
                {
                    UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond,
                                                UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(
                                                    UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(
                                                        upGradeDiomandCost)), () =>
                                                    {
                                                        upgradeByDiamondBuy();
                                                    }, null);
                }
                else
                {
                    upgradeByDiamondBuy();
                }
            }
        }

        /// <summary>
        /// After payment succeeds, the pack is credited and the charge logged, then the diamond
        /// spend is retried once. Its result is ignored, so a balance that is still short ends
        /// without a message.
        /// </summary>
        private void upgradeByDiamondBuy()
        {
            int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upGradeDiomandCost);
            Payment.self.SetBuy(
                sdkId,
                () =>
                {
                    UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
                    ChargeLog charge = new ChargeLog(sdkId);
                    Logment.self.setCharge(charge);
                    ConsumeDiamondCost();
                });
        }

        /// <summary>
        /// The level goes up and is saved before logging, so the log records the new level.
        /// consumptionType is Diamond on this path and Gold on the coin path.
        /// </summary>
        private bool ConsumeDiamondCost()
        {
            if (Data.self.SetUseDiamond(upGradeDiomandCost))
            {
                Data.self.saveNormalWings[curWingI].stageLevel += 1;
                Data.self.SetSaveData();
                int consumptionType = (int)logConsumptionType.Diamond;
                int consumeCnt = upGradeDiomandCost;
                int consumePointType = 4;
                int consumePointCategory = wingSdk[curWingI].ItemId;
                int consumePointItem = Data.self.saveNormalWings[curWingI].stageLevel;
                ConsumeLog consume = new ConsumeLog(consumptionType, consumeCnt, consumePointType, consumePointCategory,
                                                    consumePointItem);
                Logment.self.setConsumeLog(consume);
                showSuccess();

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the diamond purchase: credit the bought pack, log the charge, then retry
        /// the coin and feather spend once and ignore its result.
        /// </summary>
        private void CoinBuy(int sdkId)
        {
            Payment.self.SetBuy(
                sdkId,
                () =>
                {   //购买以后的回调
                    UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
                    ChargeLog charge = new ChargeLog(sdkId);
                    Logment.self.setCharge(charge);
                    ConsumeCoinCost();
                });
        }

        private bool ConsumeCoinCost()
        {
            // Only Success counts as paid. The level is not changed on NotEnough or Fail.
            if (Data.self.SetUseWingDeb(upGradeCoinCost, upGradeFeatherCost, WingStage) == (int)consumeType.Success)
            {
                Data.self.saveNormalWings[curWingI].stageLevel += 1;
                Data.self.SetSaveData();
                int consumptionType = (int)logConsumptionType.Gold;
                // Only the coin amount goes into this log; the feather cost is not recorded.
                int consumeCnt = upGradeCoinCost;
                int consumePointType = 4;
                int consumePointCategory = wingSdk[curWingI].ItemId;
                int consumePointItem = Data.self.saveNormalWings[curWingI].stageLevel;
                ConsumeLog consume = new ConsumeLog(consumptionType, consumeCnt, consumePointType, consumePointCategory,
                                                    consumePointItem);
                Logment.self.setConsumeLog(consume);
                showSuccess();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pays for the wing's sdkId. The unlock work in buyWingBack runs only in the success
        /// callback, before the charge is logged.
        /// </summary>
        private void buyWing()

        {
            int sdkId = wingSdk[curWingI].sdkId;
            Payment.self.SetBuy(sdkId, () =>
                                       {
                                           buyWingBack();
                                           ChargeLog charge = new ChargeLog(sdkId);
                                           Logment.self.setCharge(charge);
                                       });
        }

        private void buyWingBack()
        {
            // Wing 0 goes through achiveVip1 instead of being equipped and raised here. Any other
            // wing is equipped for the current player and its level goes from 0 to 1.
            if (curWingI == 0)
            {
                UiMgr.self.achiveVip1();
            }
            else
            {
                Data.self.savePlayers[curPlayerI].normalWingI = (short)curWingI;
                Data.self.saveNormalWings[curWingI].stageLevel += 1;
            }
            Data.self.SetSaveData();
            // Writes the index back to the parent panel so its selection matches the wing just
            // bought.
            UiMgr.self.wingUpgrade.curWingI = curWingI;
            showSuccess();
            UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
        }

        /// <summary>
        /// Refresh order: fighting power, the wing list when its panel is open, SuccessAction
        /// listeners, then this panel's state and costs at the new level, the upgrade sound and the
        /// success popup.
        /// </summary>
        void showSuccess()
        {
            UiMgr.self.setFightingPower();
            if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
            {
                UiMgr.self.wingUpPanel.wingselect.ShowAll(curWingI, false);
            }
            if (SuccessAction != null)
            {
                SuccessAction(null, EventArgs.Empty);
            }
            SetBtnShow();
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.self.upSuccessPanel.showUp(false);
        }
    }
}
