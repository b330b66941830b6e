using UnityEngine;

namespace WeaponUpPanel
{
    /// <summary>
    /// Weapon screen of the current hero: its weapons, tier progress, stats and power.
    /// </summary>
    public class WeaponUpPanel : MonoBehaviour
    {
        void OnEnable()
        {
            UiMgr.self.UiPos.Add(LogUiPos.WeaponUp);
            UiMgr.self.PanelAction.Add(() => close());
        }

        void OnDisable()
        {
            UiMgr.self.isFromStrong = false;
            if (UiMgr.self.UiPos.Count >= 1)
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            if (UiMgr.self.PanelAction.Count >= 1)
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }

        /// <summary>
        /// Opens the panel the normal way, not from the 'get stronger' flow.
        /// </summary>
        public void showWeaponPanelNormal()
        {
            UiMgr.self.isFromStrong = false;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Raises the current hero's weapon one level, up to 25, at the cost WeaponBtn shows: coins
        /// within a tier, advanceNeedJewel diamonds at its last step, which moves to the next
        /// weapon. Short funds offer the top-up pack as RoleUpgrade.BtnCtl.Upgrade does.
        /// </summary>
        public void Upgrade()
        {
            int i = Data.self.curPlayerI;
            int weaponLevel = Data.self.savePlayers[i].weaponsLevel;
            if (weaponLevel >= 25 || ConsumeCost())
                return;
            UiMgr.WeaponCost cost = UiMgr.self.weaponUpCost[i].Cost[Data.self.savePlayers[i].weaponI];
            bool isAdvance = (weaponLevel - 1) % 5 == 4;
            int sdkId = isAdvance ? UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(cost.advanceNeedJewel) : 12;
            // The purchase credits the pack, then retries the spend.
            System.Action buy = () => Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
                ConsumeCost();
            });
            if (UiMgr.self.isShowSecond)
            {
                UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setProperty(isAdvance ? secondSureType.Diamond : secondSureType.Gold, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), buy);
            }
            else
            {
                buy();
            }
        }

        bool ConsumeCost()
        {
            Data.SavePlayer save = Data.self.savePlayers[Data.self.curPlayerI];
            UiMgr.WeaponCost cost = UiMgr.self.weaponUpCost[Data.self.curPlayerI].Cost[save.weaponI];
            int levelJ = (save.weaponsLevel - 1) % 5;
            if (levelJ == 4)
            {
                if (!Data.self.SetUseDiamond(cost.advanceNeedJewel))
                    return false;
                save.weaponI++;
            }
            else if (!Data.self.SetUseCoin(cost.CoinBase + levelJ * cost.CoinAddWithLevel))
            {
                return false;
            }
            save.weaponsLevel++;
            Data.self.SetSaveData();
            UiMgr.self.setFightingPower();
            UiMgr.self.selectRolePanel.roles.ShowRole(Data.self.curPlayerI);
            return true;
        }

        public void close()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
        }
    }
}
