/*
 * Shows models of the selected character's current weapon and the one after it in two UI slots,
 * rebuilding both whenever the current player or its weaponI changes. Old clones are destroyed
 * before new ones are made and parented, and each clone is passed with this panel to UIDepthMgr
 * for render depth.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WeaponUpPanel {
    public class Weapons : MonoBehaviour {

        int selectRoleNum = -1;
        int selectWeaponNum = -1;

        int WeaponLevel;
        [System.Serializable]
        public class RoleWeaponPrefab {
            public Transform[] WeaponPrefabs;
        }
        [System.Serializable]
        public class WeaponPrefab {
            public RoleWeaponPrefab[] Prefabs;
        }
        public WeaponPrefab weaponPrefab;
        public Transform[] WeaponPos;

        private Transform[] WeaponsClone = new Transform[2];

        void Update() {
            // The -1 start values force a first build. The player test must come first, because
            // with selectRoleNum still -1 the second test would index savePlayers[-1].
            if (selectRoleNum != Data.self.curPlayerI || selectWeaponNum != Data.self.savePlayers[selectRoleNum].weaponI) {
                showWeapon();
            }
        }

        void showWeapon() {
            selectRoleNum = Data.self.curPlayerI;
            selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;

            for (int i = 0; i < 2; i++) {
                if (WeaponsClone[i]) {
                    Destroy(WeaponsClone[i].gameObject);
                }
                // Slot 0 gets weaponI and slot 1 gets weaponI + 1, except that index 5 falls back
                // to 4, so at weapon 4 both slots show the same model.
                WeaponsClone[i] = Instantiate(weaponPrefab.Prefabs[selectRoleNum].WeaponPrefabs[selectWeaponNum + i != 5 ? selectWeaponNum + i : 4]);
                WeaponsClone[i].SetParent(WeaponPos[i], false);
                BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(gameObject, WeaponsClone[i].gameObject);
            }
        }
    }
}
