/*
 * Hosts the pet panel and the per-pet purchase data that SummonOrUpgrade and RecommdItem look up
 * by pet index. While the panel is enabled, it pushes a Pet position onto UiMgr's UiPos list and a
 * back handler onto PanelAction; OnDisable pops the last entry of each, so the pushes and pops
 * must stay paired. The buy-all-pets button is shown only while some pet is still unowned.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PetPanel
{
    public class PetPanel : MonoBehaviour
    {
        [Serializable]
        public class PetSdkId
        {
            public int sdkId;
            public int costCnt;
            public int ItemId;
        }
        /// <summary>
        /// Indexed by pet number. sdkId is the payment item, costCnt is the price shown to the
        /// player, and ItemId is written to upgrade consume logs.
        /// </summary>
        public PetSdkId[] petSdk;
        public MidPetCtl midPetCtl;
        public Fight fight;
        public Transform vipPanel;
        public Button buyAllPetBtn;
        int curPlayerI;
        int tempSelectNum;
        int petLevel;

        void OnEnable()
        {
            ShowPetBagBtn();
            UiMgr.self.UiPos.Add(LogUiPos.Pet);
            // The pushed handler runs Back, which plays the back sound and deactivates the panel.
            // That in turn fires OnDisable and pops this same entry.
            UiMgr.self.PanelAction.Add(() => {
                Back();
            });
        }

        public void Back()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            UiMgr.self.isFromStrong = false;
            this.gameObject.SetActive(false);
        }

        public void goGift()
        {
			Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            UiMgr.self.isFromStrong = false;
            UiMgr.self.giftPanel.gameObject.SetActive(true);
        }

        public void showBuyAllPet()
        {
            PageLog pagelog = new PageLog();
            pagelog.type = (int)PageLogType.Click;
            pagelog.OriPage = "宠物界面";
            pagelog.GoalPage = "宠物礼包";
            if (UiMgr.self.isFromStrong)
            {
                pagelog.remark = "我要变强";
            }
            Logment.self.setPageGoto(pagelog);
            UiMgr.self.petPackPanel.ShowPetBag();
        }

        /// <summary>
        /// The button starts hidden and is turned on at the first pet whose saved level is zero or
        /// below. With every pet at level 1 or more, it stays hidden.
        /// </summary>
        public void ShowPetBagBtn()
        {
            buyAllPetBtn.gameObject.SetActive(false);
            for (int i = 0; i < Data.self.savePetLevels.Length; i++)
            {
                if (Data.self.savePetLevels[i]<=0)
                {
                    buyAllPetBtn.gameObject.SetActive(true);
                    break;
                }
            }
        }

        void OnDisable()
        {
            // The count checks keep RemoveAt from throwing when a list is already empty.
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            }
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }
    }

}
