/*
 * Shows and runs the summon and upgrade actions for the pet that the carousel last raised
 * AvatarShow for. showBtn caches that pet's index, its level and its upgrade costs. summon,
 * Advance and the purchase callbacks all act on these cached values. An unowned pet is bought
 * through Payment. An owned pet is upgraded with coins plus pet food, or with diamonds when food
 * runs out, buying currency first if needed. Each success raises the saved level, saves the data,
 * logs the purchase or spending, and calls showAvatar, which raises AvatarShow again so every
 * carousel listener refreshes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace PetPanel
{
    public class SummonOrUpgrade : MonoBehaviour
    {
        public Transform upLevelTF, fullLevelTF;
        public Button summonBtn, upGradeBtn;
        public Text upGradeCost;
        private upPetNeedCost cost;
        int tempSelectNum;
        int petLevel;
        int upCostCoin;
        int upCostDiamond;
        int upCostPetFood;
        int upGradeDiomandCost;

        void Awake()
        {
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += showBtn;
        }

        /// <summary>
        /// A level of zero or below shows only the summon button. Otherwise the upgrade button is
        /// shown and the costs for the next level are computed.
        /// </summary>
        void showBtn(object sender, EventArgs e)
        {
            tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
            cost = UiMgr.self.upPetCost[tempSelectNum];

            if (petLevel <=0)
            {
                summonBtn.gameObject.SetActive(true);
                upGradeBtn.gameObject.SetActive(false);
            }
            else
            {
                summonBtn.gameObject.SetActive(false);
                upGradeBtn.gameObject.SetActive(true);


                // Coins grow linearly: coinBase 100 and coinAddWithLevel 50 at level 3 give 250.
                upCostCoin = cost.coinBase + petLevel * cost.coinAddWithLevel;
                upGradeCost.text = upCostCoin.ToString();

                // Food and diamond costs grow geometrically: base times costCliff to the power of
                // (level - 1), truncated. Base 10 with costCliff 1.5 at level 3 gives 10*2.25 =
                // 22.5, which becomes 22.
                upCostPetFood = (int)(cost.petFoodBase * Mathf.Pow(cost.costCliff, petLevel - 1));
                upGradeDiomandCost = (int)(cost.diamondBase * Mathf.Pow(cost.costCliff, petLevel - 1));

                // At max level only the Button component is disabled, so the button stays visible
                // but cannot be clicked, and the full-level marker replaces the upgrade marker.
                if (petLevel >= cost.maxLevel)
                {
                    upGradeBtn.enabled = false;
                    fullLevelTF.gameObject.SetActive(true);
                    upLevelTF.gameObject.SetActive(false);
                }
                else
                {
                    upGradeBtn.enabled = true;
                    fullLevelTF.gameObject.SetActive(false);
                    upLevelTF.gameObject.SetActive(true);
                }
            }
        }

        public void summon()
        {
            PageLog pagelog = new PageLog();
            pagelog.type = (int)PageLogType.Click;
            pagelog.OriPage = "宠物界面";
            pagelog.GoalPage = "购买";
            if (UiMgr.self.isFromStrong)
            {
                pagelog.remark = "我要变强";
            }
            Logment.self.setPageGoto(pagelog);

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
            // On mobile, a confirmation with the price and the pet's name from ReadData's DicData
            // must be accepted before payment starts; otherwise payment starts at once.
            if (UiMgr.self.isMobile)
            {
                UiMgr.self.tipMessage.showTips("确认花费" + UiMgr.self.PetPanelTF.petSdk[tempSelectNum].costCnt + "元解锁" + ReadData.self.DicData[UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId].name + "？", () => {

                    buyPet();
                }, null);
            }
            else
            {
                buyPet();
            }
        }

        public void Advance()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
            PageLog pagelog = new PageLog();
            pagelog.type = (int)PageLogType.Click;
            pagelog.OriPage = "宠物界面";
            pagelog.GoalPage = "升级";
            if (UiMgr.self.isFromStrong)
            {
                pagelog.remark = "我要变强";
            }
            Logment.self.setPageGoto(pagelog);

            // When a direct coin-and-food upgrade does not succeed, the result of SetUsePetFood
            // chooses the next step. Fail offers a diamond upgrade or a trip to the boss chapter.
            // NotEnough starts the purchase of shop item 12.
            if (!ConsumeCoinCost())
            {
                if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == (int)consumeType.Fail)
                {
                    // The first callback closes any open pet, role-select or wing-upgrade panel
                    // before going to the boss chapter. The second callback upgrades with diamonds
                    // instead.
                    UiMgr.self.tipMessage.showDiamondBuy(false, upGradeDiomandCost, "口粮不足，前往通关BOSS副本可以获得口粮", () => {
                        UiMgr.self.isFromStrong = false;
                        if (UiMgr.self.PetPanelTF.gameObject.activeSelf)
                        {
                            UiMgr.self.PetPanelTF.gameObject.SetActive(false);
                        }
                        if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
                        {
                            UiMgr.self.selectRolePanel.gameObject.SetActive(false);
                        }
                        if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
                        {
                            UiMgr.self.wingUpPanel.gameObject.SetActive(false);
                        }
                        UiMgr.self.capterPanel.capter.goBossChapter();
                    }, () => {
                        upgradeByDiamond();
                    }, null);
                }
                else if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == (int)consumeType.NotEnough)
                {
                    int sdkId = 12;

                    // When isShowSecond is set, the player confirms the item's price on the
                    // second-sure panel first; otherwise the purchase starts at once.
                    if (UiMgr.self.isShowSecond)
                    {
                        UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Gold, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), () => {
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

        /// <summary>
        /// After payment succeeds, the bought item is credited and logged, and the coin upgrade is
        /// tried again. Its result is not checked here.
        /// </summary>
        public void CoinBuy(int sdkId)
        {
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
                ChargeLog chargeLog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargeLog);
                ConsumeCoinCost();
            });
        }

        /// <summary>
        /// The level is raised only when SetUsePetFood reports Success. The consume log records the
        /// coins spent and the new level as getnum.
        /// </summary>
        private bool ConsumeCoinCost()
        {
            if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == (int)consumeType.Success)
            {
                Data.self.savePetLevels[tempSelectNum]++;
                int use = (int)logConsumptionType.Gold;
                int num = upCostCoin;
                int consumption = (int)logReasonType.PetUp;
                int Id = UiMgr.self.PetPanelTF.petSdk[tempSelectNum].ItemId;
                int getnum = Data.self.savePetLevels[tempSelectNum];
                ConsumeLog consumeLog = new ConsumeLog(use, num, consumption, Id, getnum);
                Logment.self.setConsumeLog(consumeLog);
                Data.self.SetSaveData();
                showSuccess(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The diamond pack is picked by the diamond cost. If the player lacks diamonds, the
        /// confirm panel offers that pack, and the diamond upgrade is retried after payment.
        /// </summary>
        private void upgradeByDiamond()
        {
            int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upGradeDiomandCost);
            if (!ConsumeDiamondCost())//消费钻石
            {
                UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), delegate () {
                    Payment.self.SetBuy(sdkId, () =>
                    {
                        UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
                        ChargeLog chargeLog = new ChargeLog(sdkId);
                        Logment.self.setCharge(chargeLog);
                        ConsumeDiamondCost();
                    });
                }, null);
            }
        }

        private bool ConsumeDiamondCost()
        {
            if (Data.self.SetUseDiamond(upGradeDiomandCost))
            {
                Data.self.savePetLevels[tempSelectNum]++;
                Data.self.SetSaveData();

                int use = (int)logConsumptionType.Diamond;
                int num = upGradeDiomandCost;
                int consumption = (int)logReasonType.PetUp;
                int Id = UiMgr.self.PetPanelTF.petSdk[tempSelectNum].ItemId;
                int getnum = Data.self.savePetLevels[tempSelectNum];
                ConsumeLog consumeLog = new ConsumeLog(use, num, consumption, Id, getnum);
                Logment.self.setConsumeLog(consumeLog);

                showSuccess(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The payment item comes from PetPanel.petSdk for the cached pet index. Success raises its
        /// level and logs the charge.
        /// </summary>
        void buyPet()
        {
            int sdkId = UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId;
            Payment.self.SetBuy(sdkId, () =>
            {
                //成功
                buyPetBack();
                ChargeLog chargeLog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargeLog);
            });
        }

        /// <summary>
        /// This raises the level from 0 to 1 and calls Fight.self.GotoFight before the success
        /// display and the save.
        /// </summary>
        void buyPetBack()
        {
            Data.self.savePetLevels[tempSelectNum]++;
            Fight.self.GotoFight();
            showSuccess(true);
            Data.self.SetSaveData();
        }

        /// <summary>
        /// showAvatar is called again so the Level, SkillAndProperty and SummonOrUpgrade displays
        /// all read the new level. An upgrade opens the upgrade-success panel; a summon adds a Pet
        /// achievement for this index.
        /// </summary>
        private void showSuccess(bool isSummon)
        {
            UiMgr.self.setFightingPower();
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
            UiMgr.self.PetPanelTF.ShowPetBagBtn();
            UiMgr.self.PetPanelTF.midPetCtl.showAvatar(tempSelectNum);

            if (!isSummon)
            {
                if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
                {
                    UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
                }
                UiMgr.self.upSuccessPanel.showUp(false);
            }
            else
            {
                UiMgr.self.achievePanel.gameObject.SetActive(true);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, tempSelectNum);
                UiMgr.self.achievePanel.SetHideAchieve();
            }
        }
    }
}
