/*
 * Computes and shows four stats of the current player (hp, damage, critical and defense), each as
 * its current value and as its value after one more wing level. Wing selection shows the panel and
 * recomputes every stat, while deselection only hides it. Each stat sums a level-scaled base, the
 * selected pet's buff at the pet's level and the equipped wing stage's buff at its stage level.
 * The next value is then derived from the same wing buffs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


namespace WingUpPanel
{
    /// <summary>
    /// 翅膀的属性
    /// </summary>
    public class Property : MonoBehaviour
    {
        public Text curHp;
        public Text curDamage;
        public Text curCritical;
        public Text curDef;

        public Text nextHp;
        public Text nextDamage;
        public Text nextCritical;
        public Text nextDef;

        /// <summary>
        /// Parent of all eight texts; it stays hidden while no wing is selected.
        /// </summary>
        public Transform propertyTF;

        void Awake()
        {
            UiMgr.self.wingUpPanel.wingselect.SelectNone += HideTF;
            UiMgr.self.wingUpPanel.wingselect.SelectWing += ShowTF;
        }

        void Start()
        {
        }

        void Update()
        {

        }

        private void ShowTF(object sender, EventArgs e)
        {
            propertyTF.gameObject.SetActive(true);
            setRoleProperty();
        }

        private void HideTF(object sender, EventArgs e)
        {
            propertyTF.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads every value fresh from Data.self and UiMgr.self on each call, so the texts reflect
        /// saves made since the last selection.
        /// </summary>
        private void setRoleProperty()
        {
            int index = Data.self.curPlayerI;
            short wingIndex = Data.self.savePlayers[index].normalWingI;
            byte wingLvl = Data.self.saveNormalWings[wingIndex].stageLevel;
            // HP

            int hpShow = 0;
            // Example: maxHpBase 100, player level 3 and maxHpAddWithLevel 20 give 160 before pet
            // and wing buffs.
            hpShow += Data.self.players[index].maxHpBase + Data.self.savePlayers[index].level * Data.self.players[index].maxHpAddWithLevel;
            // A negative savePetI means no pet, so pet buffs are skipped for every stat.
            if (Data.self.savePetI >= 0)
            {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                hpShow += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.MaxHp, Data.self.savePetLevels[Data.self.savePetI]);
            }

            int hpShowNext = 0;
            int lastIndex = Data.self.savePlayers[index].normalWingI;
            // With wing level above 0, the current value already includes the wing buff. Next adds
            // one level's increment unless the level has reached the first stage's maxLevel, in
            // which case next equals current.
            if (wingLvl > 0)
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                hpShow += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, Data.self.saveNormalWings[lastIndex].stageLevel);

                if (wingLvl >= Data.self.normalWings[Data.self.savePlayers[index].normalWingI]._stages[0].maxLevel)
                {
                    hpShowNext = hpShow;
                }
                else
                {
                    // Example: hpShow 500 and a per-level MaxHp increase of 30 show 530 as next.
                    hpShowNext = hpShow + (int)Data.self.GetBuffNumAddWithLevel(buffs, Buff.Type.MaxHp);
                }
            }
            else
            {
                // At wing level 0 the wing adds nothing to the current value. Next is current plus
                // the total buff at stageLevel + 1, which here is the level-1 buff, since the byte
                // level cannot be below 0.
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                hpShowNext += hpShow + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, Data.self.saveNormalWings[lastIndex].stageLevel + 1);
            }
            curHp.text = hpShow.ToString();
            nextHp.text = hpShowNext.ToString();

            // damage
            int damge = 0;

            // Damage and critical scale with this weapon level, not with the player level.
            // Example: weaponsLevel 7 gives (7 - 1) % 5 = 1.
            int weaponLvl = (Data.self.savePlayers[index].weaponsLevel - 1) % 5;
            damge += Data.self.players[index].weapons[Data.self.savePlayers[index].weaponI].attackBase + weaponLvl * Data.self.players[index].weapons[Data.self.savePlayers[index].weaponI].attackAddWithLevel;
            if (Data.self.savePetI >= 0)
            {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                damge += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Attack, Data.self.savePetLevels[Data.self.savePetI]);
            }

            int damageNext = 0;
            if (wingLvl > 0)
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                damge += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, Data.self.saveNormalWings[lastIndex].stageLevel);
                if(wingLvl >= Data.self.normalWings[Data.self.savePlayers[index].normalWingI]._stages[0].maxLevel)
                {
                    damageNext = damge;
                }
                else
                {
                    damageNext = damge + (int)Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.Attack);
                }
            }
            else
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                damageNext += damge + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, Data.self.saveNormalWings[lastIndex].stageLevel + 1);

            }
            curDamage.text = damge.ToString();
            nextDamage.text = damageNext.ToString();


            // Critics
            float critical = 0;

            // Critical uses the same weapon and weapon level as damage, kept as a float rate.
            critical += Data.self.players[index].weapons[Data.self.savePlayers[index].weaponI].critRateBase + weaponLvl * Data.self.players[index].weapons[Data.self.savePlayers[index].weaponI].critRateAddWithLevel;
            if (Data.self.savePetI >= 0)
            {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                critical += Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Critical, Data.self.savePetLevels[Data.self.savePetI]);
            }

            float criticalNext = 0;
            if (wingLvl > 0)
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                critical += Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, Data.self.saveNormalWings[lastIndex].stageLevel);
                if(wingLvl >= Data.self.normalWings[Data.self.savePlayers[index].normalWingI]._stages[0].maxLevel)
                {
                    criticalNext = critical;
                }
                else
                {
                    criticalNext = critical + Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.Critical);
                }
            }
            else
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                criticalNext += critical + Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, Data.self.saveNormalWings[lastIndex].stageLevel + 1);
            }

            // The rate is shown scaled by 1000 and truncated. Example: 0.0525 becomes 52.
            curCritical.text = ((int)(critical * 1000)).ToString();
            nextCritical.text = ((int)(criticalNext * 1000)).ToString();

            //Defend
            int defend = 0;            
            // The defense base comes from UiMgr.self.PlayerProperty rather than Data.self.players.
            // It is scaled by the player level and truncated to int.
            defend += (int)(UiMgr.self.PlayerProperty[index].maxDefenseBase + UiMgr.self.PlayerProperty[index].DefenseAddWithLevel * Data.self.savePlayers[index].level);
            if (Data.self.savePetI >= 0)
            {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                defend += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Defense, Data.self.savePetLevels[Data.self.savePetI]);
            }

            int defendNext = 0;
            if (wingLvl > 0)
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                // As with hp and damage, each pet and wing defense buff is truncated to int before
                // it is added.
                defend += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, Data.self.saveNormalWings[lastIndex].stageLevel);
                if(wingLvl >= Data.self.normalWings[Data.self.savePlayers[index].normalWingI]._stages[0].maxLevel)
                {
                    defendNext = defend;
                }
                else
                {
                    defendNext = defend + (int)Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.Defense);
                }
            }
            else
            {
                Buff[] buffs = Data.self.normalWings[lastIndex]._stages[Data.self.saveNormalWings[lastIndex].stageI]._buffs;
                defendNext += defend+ (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, Data.self.saveNormalWings[lastIndex].stageLevel + 1);
            }
            curDef.text = defend.ToString();
            nextDef.text = defendNext.ToString();
        }
    }
}
