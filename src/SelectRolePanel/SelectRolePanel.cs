/*
 * Manages the hero select panel's lifecycle and its navigation buttons. OnEnable pushes a log
 * position and a back action onto UiMgr's lists, and OnDisable pops the last entry of each, so
 * enabling and disabling must stay paired. Enabling also starts the tutorial check and updates the
 * one-VIP button. The other public methods switch to the wing, start, pet, gift and VIP panels.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Security.Cryptography;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;



namespace SelectRolePanel
{
    public class SelectRolePanel : MonoBehaviour
    {
        [NonSerialized]
        public RectTransform thisRTF;
        public Transform vipPanel;
        public Transform oneVipBtn;
        public Transform petsParentTF;
        Transform petTF;
        public int[] PlayerItemId;

        public Roles roles;

        void Awake()
        {
            thisRTF = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            UiMgr.self.UiPos.Add(LogUiPos.SelectRole);
            // The back handler is registered while the panel is open, and OnDisable removes this
            // last entry.
            UiMgr.self.PanelAction.Add(() =>
            {
                Back();
            });

            Tool.SetCoroutine(this, () =>
            {
                gameTeach();
            });

            showOneVipBtn();
        }

        public void showOneVipBtn()
        {
            if (Data.self.channelType != ChannelType.UUC)
            {
                // Shown only while the first normal wing's stageLevel is 0 or below; one channel
                // always hides it.
                oneVipBtn.gameObject.SetActive(Data.self.saveNormalWings[0].stageLevel <= 0);
            }
            else
            {
                oneVipBtn.gameObject.SetActive(false);
            }
        }

        void gameTeach()
        {
            // Chapter below 0 starts the Start tutorial, chapter 0 starts SecondCapter, and
            // chapter 1 or above starts none.
            if (Data.self.savePassChapterI < 0)
            {
                UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Start);
            }
            else if (Data.self.savePassChapterI < 1)
            {
                UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.SecondCapter);
            }
        }

        void teachWingExperience()
        {
            if (Data.self.savePassChapterI == 2 && Data.self.saveIsShowNewChapter)
            {
                UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.WingExperience);
            }
        }

        public void showPet()
        {
            if (petTF)
            {
                Destroy(petTF.gameObject);
            }

            // A negative saved pet index falls back to the last prefab. For example, with 4
            // prefabs, -1 gives index 3.
            int petI = Data.self.savePetI >= 0 ? Data.self.savePetI : UiMgr.self.petPrefs.Length - 1;

            petTF = Instantiate(UiMgr.self.petPrefs[petI]).transform;
            petTF.SetParent(petsParentTF, false);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(this.gameObject, petTF.gameObject);
        }

        private void OnDisable()
        {

            oneVipBtn.gameObject.SetActive(false);
            // The count checks prevent RemoveAt(-1) when the lists are already empty.
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            }
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        //设置当前是选人还是解锁
        public void showWingPanel()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            UiMgr.self.isFromStrong = false;

            int cl = Data.self.savePlayers[Data.self.curPlayerI].level;

            // Routing order: before the tutorial chapter it goes to the chapter panel. An unlocked
            // hero, or any hero while the chapter is still 0, goes to the wing-up panel. A locked
            // hero 1 goes to the main shop and any other locked hero to player2ShopPanel.
            if (Data.self.savePassChapterI < 0)//新手关卡引导
            {
                this.gameObject.SetActive(false);
                UiMgr.self.capterPanel.gameObject.SetActive(true);
            }
            else if (cl > 0 || Data.self.savePassChapterI < 1)
            {
                this.gameObject.SetActive(false);
                UiMgr.self.wingUpPanel.gameObject.SetActive(true);
            }
            else if (Data.self.curPlayerI == 1)
            {
                UiMgr.self.shopPanel.SetShowShop();
            }
            else
            {
                UiMgr.self.player2ShopPanel.gameObject.SetActive(true);
            }
        }

        //—返回到开始界面
        public void Back()
        {
            UiMgr.self.isFromStrong = false;
            this.gameObject.SetActive(false);
            UiMgr.self.startPanel.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
        }

        //—跳到宠物画面
        public void GoPet()
        {
            UiMgr.self.PetPanelTF.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        }

        public void goGift()
        {
            UiMgr.self.isFromStrong = false;
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            UiMgr.self.giftPanel.gameObject.SetActive(true);
        }

        public void showOneVipPanel()
        {
            UiMgr.self.oneVipPanel.showOneVip();
        }
    }
}
