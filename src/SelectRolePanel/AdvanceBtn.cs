/*
 * Drives the hero panel's unlock, advance and full-level labels, and a paid one-key purchase that
 * raises the current hero straight to its maximum level. Each frame, BtnShow compares the cached
 * hero index and level with Data.self and only redraws when one of them has changed.
 * RoleAdvanceBtn sends a locked hero to a shop and an unlocked one to the upgrade panel.
 * OneKeyAdvance refreshes the cached values, logs the click, may ask for confirmation, then
 * requests payment. Only the payment success callback writes the new level, saves and refreshes
 * the display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SelectRolePanel
{
    public class AdvanceBtn : MonoBehaviour
    {
        public Text Unlock;
        public Text Advance;
        public Text FullLevel;
        public Text Forward;

        public Transform OneKeyAdvanceBtn;
        public Transform advanceBtn;
        /// <summary>
        /// Both caches start at -1, which no real index or level equals, so the first Update always
        /// redraws.
        /// </summary>
        int CurRoleI = -1;
        int CurRoleLevel = -1;
        /// <summary>
        /// Read by OneKeyAdvanceCallBack as the level to write, so it must be refreshed (by BtnShow
        /// or GetValue) before a purchase completes.
        /// </summary>
        int RoleMaxlevel;
        public Text oneKeyAdvanceRMBText;

        void Start()
        {
            // A channel-specific price label replaces whatever text the prefab holds.
            if (Data.self.channelType == ChannelType.XiaoMi)
            {
                oneKeyAdvanceRMBText.text = "14元";
            }
        }

        void Update()
        {
            BtnShow();
        }

        void BtnShow()
        {
            // Change detection keeps SetActive calls out of most frames. Example with max level
            // 10: level 0 shows Unlock and hides the one-key button; level 3 shows Advance and the
            // one-key button; level 10 shows FullLevel and hides the one-key button.
            if (CurRoleI != Data.self.curPlayerI || CurRoleLevel != Data.self.savePlayers[Data.self.curPlayerI].level)
            {
                CurRoleI = Data.self.curPlayerI;
                CurRoleLevel = Data.self.savePlayers[Data.self.curPlayerI].level;
                RoleMaxlevel = UiMgr.self.PlayerProperty[CurRoleI].RoleMaxlevel;
                //一键满级
                if (CurRoleLevel > 0 && CurRoleLevel < RoleMaxlevel)
                {
                    OneKeyAdvanceBtn.gameObject.SetActive(true);
                }
                else
                {
                    OneKeyAdvanceBtn.gameObject.SetActive(false);
                }
                //Up
                if (CurRoleLevel <= 0)
                {
                    Unlock.gameObject.SetActive(true);
                    Advance.gameObject.SetActive(false);
                    FullLevel.gameObject.SetActive(false);
                }
                else if (CurRoleLevel > 0 && CurRoleLevel < RoleMaxlevel)
                {
                    Unlock.gameObject.SetActive(false);
                    Advance.gameObject.SetActive(true);
                    FullLevel.gameObject.SetActive(false);
                }
                else
                {
                    Unlock.gameObject.SetActive(false);
                    Advance.gameObject.SetActive(false);
                    FullLevel.gameObject.SetActive(true);
                }
            }
        }

        public void RoleAdvanceBtn()
        {
            int i = Data.self.curPlayerI;
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
            // Level 0 means the hero is locked. Hero 1 logs a page jump and opens the main shop;
            // any other locked hero opens player2ShopPanel.
            if (Data.self.savePlayers[i].level == 0)
            {
                if (i == 1)
                {
                    PageLog pagelog = new PageLog();
                    pagelog.type = (int)PageLogType.Click;
                    pagelog.OriPage = "选人界面";
                    pagelog.GoalPage = "解锁";
                    if (UiMgr.self.isFromStrong)
                    {
                        pagelog.remark = "我要变强";
                    }
                    Logment.self.setPageGoto(pagelog);
                    // Cleared after logging so the remark is attached to only one page jump.
                    UiMgr.self.isFromStrong = false;

                    UiMgr.self.shopPanel.SetShowShop();
                }
                else
                {
                    UiMgr.self.player2ShopPanel.gameObject.SetActive(true);
                }
            }
            else
            {
                UiMgr.self.roleUpgrade.OpenPanel();
            }
        }

        void GetValue()
        {
            CurRoleI = Data.self.curPlayerI;
            CurRoleLevel = Data.self.savePlayers[CurRoleI].level;
            RoleMaxlevel = UiMgr.self.PlayerProperty[CurRoleI].RoleMaxlevel;
        }

        public void OneKeyAdvance()
        {
            // The success callback reads CurRoleI and RoleMaxlevel, so they are refreshed here
            // before the purchase starts.
            GetValue();

            PageLog pagelog = new PageLog();
            pagelog.type = (int)PageLogType.Click;
            pagelog.OriPage = "选人界面";
            pagelog.GoalPage = "超级觉醒";
            if (UiMgr.self.isFromStrong)
            {
                pagelog.remark = "我要变强";
            }
            Logment.self.setPageGoto(pagelog);

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            // The same product id goes to Payment.SetBuy and to the ChargeLog written on success.
            int sdkId = 30;
            // With isShowSecondMoney set, the purchase waits for the player to confirm in the tip
            // dialog; otherwise it starts at once.
            if (UiMgr.self.isShowSecondMoney)
            {
                UiMgr.self.tipMessage.showTips("确认花费18元直接满级?", () =>
                {
                    upMaxLevel(sdkId);
                });
            }
            else
            {
                upMaxLevel(sdkId);
            }
        }

        void upMaxLevel(int sdkId)
        {
            // The level change and the charge log happen only inside the success callback handed
            // to SetBuy.
            Payment.self.SetBuy(sdkId, () => {
                OneKeyAdvanceCallBack();

                ChargeLog chargelog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargelog);
            });
        }

        void OneKeyAdvanceCallBack()
        {
            // Sets the level to the cached max, then saves, so the next BtnShow sees a full-level
            // hero.
            Data.self.savePlayers[CurRoleI].level = RoleMaxlevel;
            Data.self.SetSaveData();

            showAdvanceSuccess();
        }

        void showAdvanceSuccess()
        {
            UiMgr.self.setFightingPower();

            // Called directly so the labels switch in this frame rather than on the next Update.
            BtnShow();

            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
            // An already visible success panel is hidden before showUp so it is shown again from
            // an inactive state.
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.self.upSuccessPanel.showUp(false);
        }
    }
}
