/*
 * Fills the pet details view whenever the carousel raises AvatarShow: skill text, a summon price
 * for unowned pets, and four stats. Each stat is shown twice, as a current value and a next value.
 * Every stat starts from the current player's base values, adds the equipped normal wing's buffs
 * when it has a stage level, and then adds the selected pet's buffs. For an owned pet, the next
 * value is one pet level higher, capped at the pet's maxLevel. For an unowned pet, it previews the
 * stat after summoning. GetData must run first, because every other step reads the fields it sets.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace PetPanel
{
    public class SkillAndProperty : MonoBehaviour
    {
        /// <summary>
        /// Unlike PetPanel.PetSdkId, this type holds prices per distribution channel, plus a
        /// fallback price for channels that are not listed.
        /// </summary>
        [Serializable]
        public class PetSdkId
        {
            public int sdkId;
            [Serializable]
            public class RMBWithChannel
            {
                public ChannelType channelType;
                public int rmbNum;
            }
            public RMBWithChannel[] rmbWithChannels;
            public int rmbNumWithNormalChannel;
            public int ItemId;
        }

        public PetSdkId[] petSdk;
        public Text hpText, damageText, criticalText, defenseText, nhpText,
            ndamageText, ncriticalText, ndefenseText, summonCost, skillText;

        int curPlayerI;
        int tempSelectNum;
        int petLevel;

        void Awake()
        {
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += ShowSkillProperty;
        }

        void GetData()
        {
            curPlayerI = Data.self.curPlayerI;
            tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
        }

        void ShowSkillProperty(object sender, EventArgs e)
        {
            GetData();
            ShowSkill();
            ShowPrice();
            showProperty();
        }

        /// <summary>
        /// The first rmbWithChannels entry whose channel equals Data.self.channelType sets the
        /// price, and the method returns at once. If no entry matches, the fallback price is used.
        /// An owned pet shows no price.
        /// </summary>
        void ShowPrice()
        {
            if (petLevel <=0)
            {
                for (int i = 0; i < petSdk[tempSelectNum].rmbWithChannels.Length; i++)
                {
                    if(petSdk[tempSelectNum].rmbWithChannels[i].channelType==Data.self.channelType)
                    {
                        summonCost.text = "花费" + petSdk[tempSelectNum].rmbWithChannels[i].rmbNum + "元即可获得";
                        return;
                    }
                }
                summonCost.text = "花费" + petSdk[tempSelectNum].rmbNumWithNormalChannel + "元即可获得";
            }
            else
                summonCost.text = string.Empty;
        }

        void ShowSkill()
        {
            skillText.text = UiMgr.self.petSkills[tempSelectNum];
        }

        void showProperty()
        {
            int NormalWingI = Data.self.savePlayers[curPlayerI].normalWingI;
            int maxHp = 0;
            // For example, with maxHpBase 500, maxHpAddWithLevel 20 and player level 10, this
            // gives 700.
            maxHp = Data.self.players[curPlayerI].maxHpBase + Data.self.players[curPlayerI].maxHpAddWithLevel * Data.self.savePlayers[curPlayerI].level;
            // Wing buffs count only when a wing is equipped (index 0 or more) and its stageLevel
            // is above 0. The buffs come from the wing's current stage, scaled by that stage
            // level.
            if (NormalWingI >= 0 && Data.self.saveNormalWings[NormalWingI].stageLevel > 0)
            {
                Buff[] buffs = Data.self.normalWings[NormalWingI]._stages[Data.self.saveNormalWings[NormalWingI].stageI]._buffs;
                maxHp += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, Data.self.saveNormalWings[NormalWingI].stageLevel);
            }
            int nextMaxHp = 0;
            if (petLevel > 0)
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                maxHp += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, petLevel);
                // At or above the pet's maxLevel, the next value equals the current one. Below it,
                // one level's increment from GetBuffNumAddWithLevel is added.
                nextMaxHp = (petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel) ? maxHp : maxHp + (int)Data.self.GetBuffNumAddWithLevel(buffs, Buff.Type.MaxHp);
            }
            else
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                // An unowned pet adds no current buff. The preview uses the buff total at petLevel
                // + 1, which is level 1 when the saved level is 0.
                nextMaxHp += maxHp + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, petLevel + 1);
            }
            hpText.text = maxHp.ToString();
            nhpText.text = nextMaxHp.ToString();

            int damage = 0;
            // Weapon stats scale with a stage that repeats every five weapon levels. weaponsLevel
            // 7 gives (7-1)%5 = 1; weaponsLevel 5 gives 4; weaponsLevel 6 gives 0.
            int stage = (Data.self.savePlayers[curPlayerI].weaponsLevel - 1) % 5;
            damage += Data.self.players[curPlayerI].weapons[Data.self.savePlayers[curPlayerI].weaponI].attackBase + stage * Data.self.players[curPlayerI].weapons[Data.self.savePlayers[curPlayerI].weaponI].attackAddWithLevel;
            if (NormalWingI >= 0 && Data.self.saveNormalWings[NormalWingI].stageLevel > 0)
            {
                Buff[] buffs = Data.self.normalWings[NormalWingI]._stages[Data.self.saveNormalWings[NormalWingI].stageI]._buffs;
                damage += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, Data.self.saveNormalWings[NormalWingI].stageLevel);
            }
            int nextDamage = 0;
            if (petLevel > 0)
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                damage += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, petLevel);
                nextDamage = (petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel) ? damage : damage + (int)Data.self.GetBuffNumAddWithLevel(buffs, Buff.Type.Attack);
            }
            else
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                nextDamage += damage + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, petLevel + 1);
            }
            damageText.text = damage.ToString();
            ndamageText.text = nextDamage.ToString();

            float critical = 0;
            critical += Data.self.players[curPlayerI].weapons[Data.self.savePlayers[curPlayerI].weaponI].critRateBase + stage * Data.self.players[curPlayerI].weapons[Data.self.savePlayers[curPlayerI].weaponI].critRateAddWithLevel;

            if (NormalWingI >= 0 && Data.self.saveNormalWings[NormalWingI].stageLevel > 0)
            {
                Buff[] buffs = Data.self.normalWings[NormalWingI]._stages[Data.self.saveNormalWings[NormalWingI].stageI]._buffs;
                critical += Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, Data.self.saveNormalWings[NormalWingI].stageLevel);
            }
            float nextCritical = 0;
            if (petLevel > 0)
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                critical += Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, petLevel);
                nextCritical = (petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel) ? critical : critical + Data.self.GetBuffNumAddWithLevel(buffs, Buff.Type.Critical);
            }
            else
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                nextCritical += critical + Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, petLevel + 1);
            }
            // Critical is a float. It is shown multiplied by 1000 and truncated, so 0.0525
            // displays as 52.
            criticalText.text = ((int)(critical * 1000)).ToString();
            ncriticalText.text = ((int)(nextCritical * 1000)).ToString();

            int shield = 0;
            // Defense base values come from UiMgr.self.PlayerProperty rather than
            // Data.self.players, scaled by the player's level.
            shield += (int)(UiMgr.self.PlayerProperty[curPlayerI].maxDefenseBase + UiMgr.self.PlayerProperty[curPlayerI].DefenseAddWithLevel * Data.self.savePlayers[curPlayerI].level);
            if (NormalWingI >= 0 && Data.self.saveNormalWings[NormalWingI].stageLevel > 0)
            {
                Buff[] buffs = Data.self.normalWings[NormalWingI]._stages[Data.self.saveNormalWings[NormalWingI].stageI]._buffs;
                shield += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, Data.self.saveNormalWings[NormalWingI].stageLevel);
            }
            int nextShield = 0;
            if (petLevel > 0)
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                shield += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, petLevel);
                nextShield = (petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel) ? shield : shield + (int)Data.self.GetBuffNumAddWithLevel(buffs, Buff.Type.Defense);
            }
            else
            {
                Buff[] buffs = Data.self.pets[tempSelectNum].buffs;
                nextShield += shield + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, petLevel + 1);
            }
            defenseText.text = shield.ToString();
            ndefenseText.text = nextShield.ToString();
        }
    }
}
