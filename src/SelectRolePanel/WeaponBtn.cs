/*
 * Keeps the select screen's weapon button and upgrade red dot in line with the current hero. Each
 * frame it compares five cached values (hero, coins, diamonds, hero level and weapon level) with
 * Data.self and recomputes only on a change. GoWeapon sends locked heroes to a shop and unlocked
 * ones to the weapon panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelectRolePanel
{
    public class WeaponBtn : MonoBehaviour
    {
        public Image weaponUpTipIma;
        public Button[] WeaponBtnNew;

        /// <summary>
        /// Starts at -1 so the first Update always refreshes.
        /// </summary>
        int CurRoleI = -1;
        int CurCoinNum;
        int CurDiamondNum;
        int CurRoleLevel = -1;
        int CurWeaponLevel = -1;

        void Update()
        {
            CheckRoleI();
        }

        void CheckRoleI()
        {
            if (CurRoleI != Data.self.curPlayerI
                || CurCoinNum != Data.self.saveCoin
                || CurDiamondNum != Data.self.saveDiamond
                || CurRoleLevel != Data.self.savePlayers[Data.self.curPlayerI].level
                || CurWeaponLevel != Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel)
            {
                CurRoleI = Data.self.curPlayerI;
                CurCoinNum = Data.self.saveCoin;
                CurDiamondNum = Data.self.saveDiamond;
                CurRoleLevel = Data.self.savePlayers[Data.self.curPlayerI].level;
                CurWeaponLevel = Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel;


                showWeaponBtnNew(CurRoleI);
                showWeaponUpIma(CurRoleI);
            }
        }

        void showWeaponBtnNew(int num)
        {
            for (int i = 0; i < WeaponBtnNew.Length; i++)
            {
                WeaponBtnNew[i].gameObject.SetActive(false);
            }

            // Expects one button per hero, indexed by hero number. All buttons are hidden first so
            // only this one shows.
            WeaponBtnNew[num].gameObject.SetActive(true);
        }

        //武器升级小红点
        void showWeaponUpIma(int curRoleI)
        {
            int weaponI = Data.self.savePlayers[curRoleI].weaponI;
            int weaponLevel = Data.self.savePlayers[curRoleI].weaponsLevel;


            // No red dot for a locked hero or at weapon level 25.
            if (Data.self.savePlayers[curRoleI].level == 0 || weaponLevel == 25)
            {
                weaponUpTipIma.gameObject.SetActive(false);
            }
            else
            {
                // Every fifth level is an advance paid in diamonds; the others cost coins.
                // Example: level 7 gives levelJ 1, so the cost is CoinBase + 1 × CoinAddWithLevel.
                // Level 5 gives levelJ 4 and nextLevelJ 5, so diamonds are checked against
                // advanceNeedJewel.
                int levelJ = (weaponLevel - 1) % 5;
                int nextLevelJ = levelJ + 1;

                if (nextLevelJ == 5)
                {
                    int needJewel = UiMgr.self.weaponUpCost[curRoleI].Cost[weaponI].advanceNeedJewel;
                    weaponUpTipIma.gameObject.SetActive(Data.self.saveDiamond >= needJewel);
                }
                else
                {
                    int weaponCostNum = UiMgr.self.weaponUpCost[curRoleI].Cost[weaponI].CoinBase
                        + levelJ * UiMgr.self.weaponUpCost[curRoleI].Cost[weaponI].CoinAddWithLevel;
                    weaponUpTipIma.gameObject.SetActive(Data.self.saveCoin >= weaponCostNum);
                }
            }
        }

        public void GoWeapon()
        {
            int i = Data.self.curPlayerI;
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            UiMgr.self.isFromStrong = false;

            // Same locked-hero routing as AdvanceBtn.RoleAdvanceBtn, without the page log.
            if (Data.self.savePlayers[i].level <= 0)
            {
                if (i == 1)
                {
                    UiMgr.self.shopPanel.SetShowShop();
                }
                else
                {
                    UiMgr.self.player2ShopPanel.gameObject.SetActive(true);
                }
            }
            else
            {
                UiMgr.self.WeaponUpPanelTF.showWeaponPanelNormal();
            }
        }
    }
}
