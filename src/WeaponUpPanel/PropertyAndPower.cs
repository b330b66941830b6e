/*
 * Computes the selected character's attack, critical and armour at its current weapon level and at
 * the next one, writes them into the cur/next texts, and draws the fighting-power figure as sprite
 * digits. setRoleProperty does all the work: Awake runs it once, and Update reruns it whenever the
 * current player index or that player's weaponsLevel differs from the cached copy. Attack and
 * critical add pet and wing buffs to the weapon's base value and per-level gain. Armour comes from
 * UiMgr's per-weapon table and the overall level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WeaponUpPanel {
    public class PropertyAndPower : MonoBehaviour {
        /// <summary>
        /// These are cached keys compared in Update. tempLvl holds the overall weapon level, and
        /// selectWeaponLevel holds its step within a five-level tier.
        /// </summary>
        int selectRoleNum;
        int normalWingI;
        int selectWeaponNum;
        int tempLvl;
        int selectWeaponLevel;

        public Text curDamage;
        public Text curCritical;
        public Text curArp;
        public Text nextDamage;
        public Text nextCritical;
        public Text nextArp;

        public Image[] powerNumSmall;

        void Awake() {
            setRoleProperty();
        }

        void Update() {
            // Only the player index and weapon level are compared, so a change of weaponI, pet or
            // wing alone leaves the texts as they are until one of these two also differs.
            if (selectRoleNum != Data.self.curPlayerI || tempLvl != Data.self.savePlayers[selectRoleNum].weaponsLevel) {
                setRoleProperty();
            }
        }

        void setRoleProperty() {
            selectRoleNum = Data.self.curPlayerI;
            normalWingI = Data.self.savePlayers[selectRoleNum].normalWingI;
            selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            tempLvl = Data.self.savePlayers[selectRoleNum].weaponsLevel;
            // Maps overall levels 1–5, 6–10 and so on to steps 0–4, so level 7 gives 1 and level
            // 10 gives 4.
            selectWeaponLevel = (tempLvl - 1) % 5;


            int tmpAttack = 0;//加成伤害
            int tmpTAttack = 0;//总伤害
            // A negative savePetI means no pet. The pet's attack buffs are scaled by its saved
            // level and cast to int before adding, so fractions are dropped per source.
            if (Data.self.savePetI >= 0) {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                tmpAttack += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Attack, Data.self.savePetLevels[Data.self.savePetI]);

            }
            // Wing buffs count only for an equipped wing whose saved stage level is above zero,
            // and they are read from the saved stage index.
            if (normalWingI >= 0 && Data.self.saveNormalWings[normalWingI].stageLevel > 0) {
                Buff[] normalWingBuffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                tmpAttack += (int)Data.self.GetBuffTotalNum(normalWingBuffs, Buff.Type.Attack, Data.self.saveNormalWings[normalWingI].stageLevel);
            }
            // Example: buff bonus 5, attackBase 100 and attackAddWithLevel 12 at level 7 give 5 +
            // 100 + 12×1 = 117.
            tmpTAttack = tmpAttack + Data.self.players[selectRoleNum].weapons[selectWeaponNum].attackBase
                + Data.self.players[selectRoleNum].weapons[selectWeaponNum].attackAddWithLevel * selectWeaponLevel;

            int tmpTAttackNext;
            // Level 25 and above is the cap, so next equals current. This check comes before the
            // tier-end branch, which at level 25 would otherwise read weapons[selectWeaponNum +
            // 1].
            if (tempLvl >= 25) {
                tmpTAttackNext = tmpTAttack;
            } else {
                // At a tier end (levels 5, 10, 15, 20) the next level belongs to the following
                // weapon. tempLvl % 5 is then 0, so only that weapon's base plus the buffs counts.
                if (selectWeaponLevel == 4) {
                    tmpTAttackNext = tmpAttack + Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].attackBase
                        + Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].attackAddWithLevel * (tempLvl % 5);
                } else {
                    // Inside a tier, the next level adds one more per-level gain to the current
                    // total.
                    tmpTAttackNext = tmpTAttack + Data.self.players[selectRoleNum].weapons[selectWeaponNum].attackAddWithLevel;
                }
            }



            curDamage.text = tmpTAttack.ToString();
            nextDamage.text = tmpTAttackNext.ToString();

            //暴击
            float tmpCritical = 0f;//总暴击
            float tmpTCritical;
            float tmpTCriticalNext;
            if (Data.self.savePetI >= 0) {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                tmpCritical += Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Critical, Data.self.savePetLevels[Data.self.savePetI]);
            }
            if (normalWingI >= 0 && Data.self.saveNormalWings[normalWingI].stageLevel > 0) {
                Buff[] normalWingBuffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                tmpCritical += Data.self.GetBuffTotalNum(normalWingBuffs, Buff.Type.Critical, Data.self.saveNormalWings[normalWingI].stageLevel);
            }
            tmpTCritical = tmpCritical + Data.self.players[selectRoleNum].weapons[selectWeaponNum].critRateBase
                + Data.self.players[selectRoleNum].weapons[selectWeaponNum].critRateAddWithLevel * selectWeaponLevel;
            if (tempLvl >= 25) {
                tmpTCriticalNext = tmpTCritical;
            } else {
                if (selectWeaponLevel == 4) {
                    tmpTCriticalNext = tmpCritical + Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].critRateBase
                        + Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].critRateAddWithLevel * (tempLvl % 5);
                } else {
                    tmpTCriticalNext = tmpTCritical + Data.self.players[selectRoleNum].weapons[selectWeaponNum].critRateAddWithLevel;
                }
            }
            // Critical is a fraction shown per mille and truncated, so 0.0525 displays as 52.
            curCritical.text = ((int)(tmpTCritical * 1000f)).ToString();
            nextCritical.text = ((int)(tmpTCriticalNext * 1000f)).ToString();

            //护甲
            float arp_base = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum].arpBase;
            float arp_add = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum].arpAddWithLevel;
            float arp_next = 0f;
            // Unlike attack, armour grows with the overall level rather than the tier step:
            // arpBase 10 and arpAddWithLevel 1.5 at level 7 give (int)20.5 = 20.
            int tmpTArp = (int)(arp_base + tempLvl * arp_add);
            if (tempLvl >= 25) {
                arp_next = tmpTArp;
            } else {
                if (selectWeaponLevel == 4) {
                    //套装下一阶第一级
                    arp_base = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum + 1].arpBase;
                    arp_add = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum + 1].arpAddWithLevel;
                }
                // The next armour is taken at the next overall level, truncated like the current
                // value; at the end of a tier from the following weapon's figures.
                arp_next = (int)(arp_base + (tempLvl + 1) * arp_add);
            }
            curArp.text = tmpTArp.ToString();
            nextArp.text = arp_next.ToString();

            // Fighting power is read from UiMgr rather than from the values computed here, and it
            // is drawn in green sprite digits into powerNumSmall.
            UiMgr.self.SetImageNumber(UiMgr.self.uselessData[selectRoleNum].FightingPower, powerNumSmall, UiMgr.NumSpriteEnum.Green, false, false);
        }
    }
}
