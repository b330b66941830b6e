/*
 * Hosts the wing upgrade screen. On enable it reads the current player, weapon and wing from save
 * data, rebuilds a preview of the role with that weapon and wing, and turns on its four
 * sub-panels. It also registers close on the shared PanelAction list and removes the last entry
 * when disabled.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WingUpgrade
{
    public class WingUpgrade : MonoBehaviour
    {
        public Transform RolePos;
        private int curPlayerI, curWeaponI;
        public int curWingI;
        private Transform roleTF;
        private Animator _animator;
        public Level level;
        public UpgradeNeed upgradeNeed;
        public property proper;
        public Feather feather;
        void OnEnable()
        {
            GetValue();
            CloneTF();
            // OnDisable removes whichever PanelAction entry is last, not this one by identity.
            UiMgr.self.PanelAction.Add(() =>
                                       {
                                           close();
                                       });
        }

        void CloneTF()
        {
            // Destroys the previous preview so that enabling the screen again does not stack
            // clones.
            if (roleTF)
            {
                Destroy(roleTF.gameObject);
            }
            roleTF = UiMgr.self.CloneRole(curPlayerI, RolePos, this.transform);
            UiMgr.self.CloneWeapon(curPlayerI, curWeaponI, roleTF, this.transform);
            UiMgr.self.CloneWing(curPlayerI, curWingI, roleTF, this.transform);
        }

        private void OnDisable()
        {
            UiMgr.self.isFromStrong = false;
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        private void GetValue()
        {

            curPlayerI = Data.self.curPlayerI;
            curWeaponI = Data.self.savePlayers[curPlayerI].weaponI;
            curWingI = Data.self.savePlayers[curPlayerI].normalWingI;
            // With no wing equipped (-1), a random wing is previewed. The int overload of
            // Random.Range excludes the max, so the result is 1 to 4, and it is not saved.
            if (curWingI == -1)
            {
                curWingI = UnityEngine.Random.Range(1, 5);
            }
            // Must run after curWingI is set, because enabling upgradeNeed runs its OnEnable,
            // which reads curWingI.
            CtlPanel(true);
        }

        private void CtlPanel(bool IsOpen)
        {
            level.gameObject.SetActive(IsOpen);
            upgradeNeed.gameObject.SetActive(IsOpen);
            proper.gameObject.SetActive(IsOpen);
            feather.gameObject.SetActive(IsOpen);
        }

        public void close()
        {
            CtlPanel(false);
            gameObject.SetActive(false);
        }

        public void OpenPanel()
        {
            gameObject.SetActive(true);
        }
    }
}
