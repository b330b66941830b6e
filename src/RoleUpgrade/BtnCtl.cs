/*
 * Drives the role upgrade buttons: it shows whether the current role is locked, upgradable or at
 * full level, prices the next level in coins or diamonds, and spends that currency to raise the
 * saved level. GetValue reads the role index, its saved level and the level cap into fields, and
 * every price or state refresh starts from that read. When the player lacks the currency, a paid
 * purchase is started, and its success callback retries the same spend. After each level change,
 * showAdvanceSuccess raises SuccessAction and recomputes the buttons and the price, so the next
 * Upgrade call uses the new level.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RoleUpgrade
{
    public class BtnCtl : MonoBehaviour
    {

        // 升级所需金钱类
        [System.Serializable]
        public class upCost
        {
            /// <summary>
            /// Coin price at level 0; each level adds CoinAddWithLevel.
            /// </summary>
            public int CoinBase;
            public int CoinAddWithLevel;

            /// <summary>
            /// Diamond price at exactly CoinBecomeDiamondLevel; each level above it adds
            /// DiamondAddWithLevel.
            /// </summary>
            public int DiamondBase;
            public int DiamondAddWithLevel;
            /// <summary>
            /// Threshold read by GetValue: at or above this level, upgrades charge diamonds instead
            /// of coins.
            /// </summary>
            public int CoinBecomeDiamondLevel;
        }

        // 导入升级所需金钱组
        public upCost[] upGradeNeed;

        // 监听升级事件
        public event System.EventHandler SuccessAction;

        // 当前界面角色ID和等级
        private int curPlayerI, curPlayerLevel, RoleMaxlevel;
        // 是否升级钻石
        private bool isUpTransformLevel;

        //升级界面控件
        public Text Unlock, Advance, FullLevel;
        public Button UpgradeBtn, AdvanceBtn;
        public Text NeedText;
        public Image CoinIma, DiamondIma;
        public Transform NeedTF;
        public Text oneKeyAdvanceRMBText;

        //  花费的金币和钻石
        private int upCostCoin, upCostDiamond;

        // 一键升10级花费钻石
        private int UpTenLevelCostDiomand;

        /// <summary>
        /// GetValue must run first because SetBtnShow compares against RoleMaxlevel and uses
        /// curPlayerI without reading them itself.
        /// </summary>
        private void OnEnable()
        {
            //   获得数据
            GetValue();
            SetBtnShow();
            //  设置升级所需金币和钻石数量
            setUpCost();
        }

        private void Start()
        {
            // On this channel type the one-key upgrade price label is replaced with a fixed text.
            if(Data.self.channelType==ChannelType.XiaoMi)
            {
                oneKeyAdvanceRMBText.text = "14元";
            }
        }

        //   获得数据
        private void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curPlayerLevel = Data.self.savePlayers[curPlayerI].level;
            RoleMaxlevel = UiMgr.self.PlayerProperty[curPlayerI].RoleMaxlevel;
            // Chooses the currency for the next upgrade; upGradeNeed is indexed by role, so it
            // needs an entry for every role index.
            isUpTransformLevel = curPlayerLevel >= upGradeNeed[curPlayerI].CoinBecomeDiamondLevel;
        }

        //  设置按钮等级信息显示
        // 0级为未解锁
        //  低于最大等级为未达满级 达到最大等级为满级
        private void SetBtnShow()
        {
            curPlayerLevel = Data.self.savePlayers[curPlayerI].level;

            // Level 0 or below counts as locked, but the upgrade button stays enabled, so one
            // upgrade from level 0 unlocks the role at level 1.
            if (curPlayerLevel <= 0)
            {
                Unlock.gameObject.SetActive(true);
                Advance.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(false);
                UpgradeBtn.enabled = true;
              
            }
            else if (curPlayerLevel > 0 && curPlayerLevel < RoleMaxlevel)
            {
                Unlock.gameObject.SetActive(false);
                Advance.gameObject.SetActive(true);
                FullLevel.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(true);
                UpgradeBtn.enabled = true;
             
            }
            else
            {
                Unlock.gameObject.SetActive(false);
                Advance.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(true);
                NeedTF.gameObject.SetActive(false);
                UpgradeBtn.enabled = false;
            }

            // The one-key button only appears between locked and full level, matching the middle
            // branch above.
            if(curPlayerLevel <= 0 || curPlayerLevel >= RoleMaxlevel)
            {
                AdvanceBtn.gameObject.SetActive(false);
            }
            else
            {
                AdvanceBtn.gameObject.SetActive(true);
            }
        }


        //  升级按钮
        public void Upgrade()
        {
           
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);

            // Refreshes the currency choice, but the price fields are not recomputed here; they
            // hold the values setUpCost wrote during OnEnable or the last showAdvanceSuccess.
            GetValue();

            PageLog plog = new PageLog();
            plog.type = (int)PageLogType.Click;
            plog.OriPage = "人物升级界面";
            plog.GoalPage = "升级";
            if (UiMgr.self.isFromStrong)
                plog.remark = "我要变强";
            Logment.self.setPageGoto(plog);

            // Both branches try the spend first, and they open a purchase only when the spend
            // returns false because the balance is too low.
            if (isUpTransformLevel)
            {
                if (!ConsumeDiamondCost())
                {
                    // The diamond pack is chosen from the amount still needed, while the coin
                    // branch below always uses one fixed product id.
                    int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upCostDiamond);
                    //先判断是否需要提示
                    if (UiMgr.self.isShowSecond)
                    {
                        // When confirmation is on, the purchase only starts if the player confirms
                        // in the SecondSure dialog.
                        UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), () => DiamondBuy(sdkId));
                    }
                    else
                    {
                        DiamondBuy(sdkId);
                    }

                }
            }
            else
            {
                if (!ConsumeCoinCost())
                {
                    int sdkId = 12;
                    //先判断是否需要提示
                    if (UiMgr.self.isShowSecond)
                    {
                        UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Gold, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), () => CoinBuy(sdkId));
                    }
                    else
                    {
                        CoinBuy(sdkId);
                    }

                }
            }
        }
        private void DiamondBuy(int sdkId)
        {
            // The callback runs only after a successful payment: it credits the bought currency,
            // logs the charge, then retries the upgrade with the new balance.
            Payment.self.SetBuy(sdkId, () =>
               {
                   UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);

                   ChargeLog log = new ChargeLog(sdkId);
                   Logment.self.setCharge(log);
                   ConsumeDiamondCost();
               });
        }
    private void CoinBuy(int sdkId)
        {
            Payment.self.SetBuy(sdkId,
                       () =>
                       {
                           UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);

                           ChargeLog log = new ChargeLog(sdkId);
                           Logment.self.setCharge(log);
                           ConsumeCoinCost();
                       });
        }
        /// <summary>
        /// Upgrade succeeds only if SetUseCoin accepts the full price; then the level goes up by
        /// one, is saved, logged with the new level, and the UI refreshes.
        /// </summary>
        private bool ConsumeCoinCost()
        {
            if (Data.self.SetUseCoin(upCostCoin))
            {
                // The level is raised before saving and logging, so the consume log records the
                // level after the upgrade.
                Data.self.savePlayers[curPlayerI].level++;
                Data.self.SetSaveData();

                int type = (int)logConsumptionType.Gold;
                int count = upCostCoin;
                int action = 4;
                int itemId = UiMgr.self.selectRolePanel.PlayerItemId[curPlayerI];
                int level = Data.self.savePlayers[Data.self.curPlayerI].level;

                ConsumeLog log = new ConsumeLog(type, count, action, itemId, level);
                Logment.self.setConsumeLog(log);

                showAdvanceSuccess();

                return true;
            }
            return false;
        }
        /// <summary>
        /// Same flow as ConsumeCoinCost, but it deducts upCostDiamond through SetUseDiamond.
        /// </summary>
        private bool ConsumeDiamondCost()
        {
            if (Data.self.SetUseDiamond(upCostDiamond))
            {
                Data.self.savePlayers[curPlayerI].level++;
                Data.self.SetSaveData();

                int type = (int)logConsumptionType.Diamond;
                int count = upCostDiamond;
                int action = 4;
                int itemId = UiMgr.self.selectRolePanel.PlayerItemId[curPlayerI];
                int level = Data.self.savePlayers[curPlayerI].level;

                ConsumeLog log = new ConsumeLog(type, count, action, itemId, level);
                Logment.self.setConsumeLog(log);

                showAdvanceSuccess();

                return true;
            }
            return false;
        }

        //  设置升级内容，金币数量和钻石数量
        private void setUpCost()
        {

            // 获得数据
            GetValue();

            // Only one of the two price fields is updated, and the other keeps its previous value;
            // the icon shown tells which currency applies.
            if (isUpTransformLevel)
            {
                // Counts levels past the threshold: base 10, step 5, threshold 20 and level 22
                // give 10 + 2 * 5 = 20 diamonds.
                upCostDiamond = upGradeNeed[curPlayerI].DiamondBase + (curPlayerLevel - upGradeNeed[curPlayerI].CoinBecomeDiamondLevel) * upGradeNeed[curPlayerI].DiamondAddWithLevel;
                NeedText.text = upCostDiamond.ToString();
                CoinIma.gameObject.SetActive(false);
                DiamondIma.gameObject.SetActive(true);
            }
            else
            {
                // Linear in the current level: base 100, step 20 at level 3 gives 100 + 3 * 20 =
                // 160 coins.
                upCostCoin = upGradeNeed[curPlayerI].CoinBase + curPlayerLevel * upGradeNeed[curPlayerI].CoinAddWithLevel;
                NeedText.text = upCostCoin.ToString();
                CoinIma.gameObject.SetActive(true);
                DiamondIma.gameObject.SetActive(false);
            }
        }

        // 一键升级
        public void OneKeyAdvance()
        {
            GetValue();

            PageLog plog = new PageLog();
            plog.type = (int)PageLogType.Click;
            plog.OriPage = "人物升级界面";
            plog.GoalPage = "超级觉醒";
            if (UiMgr.self.isFromStrong)
                plog.remark = "我要变强";
            Logment.self.setPageGoto(plog);

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);

            int sdkId = 30;

            // Without the confirmation setting, the payment starts at once.
            if (UiMgr.self.isShowSecondMoney)
            {
                UiMgr.self.tipMessage.showTips("确认花费18元直接满级?", () =>
                {
                    upMaxLevel(sdkId);
                }, null);
            }
            else
            {
                upMaxLevel(sdkId);
            }
        }
        private void upMaxLevel(int sdkId)
        {
            Payment.self.SetBuy(sdkId, () =>
                {

                    OneKeyAdvanceCallBack();

                    ChargeLog log = new ChargeLog(sdkId);
                    Logment.self.setCharge(log);
                });
        }

        /// <summary>
        /// Jumps straight to RoleMaxlevel without spending coins or diamonds, then runs the same
        /// refresh as a normal upgrade.
        /// </summary>
        private void OneKeyAdvanceCallBack()
        {
            Data.self.savePlayers[curPlayerI].level = RoleMaxlevel;
            Data.self.SetSaveData();

            showAdvanceSuccess();
        }

        /// <summary>
        /// Order matters: listeners hear of the upgrade first, and then the buttons and the price
        /// are rebuilt from the saved level, which by now is raised.
        /// </summary>
        private void showAdvanceSuccess()
        {
            UiMgr.self.setFightingPower();

            if (SuccessAction != null)
                SuccessAction(null, System.EventArgs.Empty);

            //  刷新按钮等级信息
            SetBtnShow();

            //  刷新升级记载
            setUpCost();

            // 刷新模型等级信息
            UiMgr.self.selectRolePanel.roles.ShowRole(curPlayerI);

            //   播放升级音效
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
            // An already open success panel is deactivated first, so showUp always starts from an
            // inactive panel.
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);

            UiMgr.self.upSuccessPanel.showUp(false);
        }
    }
}
