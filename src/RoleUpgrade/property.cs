/*
 * Fills current and next-level labels for the current role's max HP, defense and skill damage, on
 * enable and after each upgrade SuccessAction. HP and defense each add the saved pet's buffs, the
 * equipped wing stage's buffs and base plus per-level growth. The next value adds one level's
 * growth unless the role is at or above its max level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace RoleUpgrade
{
    public class property : MonoBehaviour
    {

        public Text curHp;
        public Text curSkillHurt;
        public Text curDefense;
        public Text nextHp;
        public Text nextSkillHurt;
        public Text nextDefense;
        
        void Awake()
        {
            // Subscribed once per instance; OnEnable covers the refresh when the panel is shown
            // again.
            UiMgr.self.roleUpgrade.btnCtl.SuccessAction += setRoleProperty;
        }

        void OnEnable()
        {
            setRoleProperty(null,EventArgs.Empty);
        }

        /// <summary>设置属性</summary>
        private void setRoleProperty(object sender, EventArgs e)
        {
            // A negative normalWing skips both wing bonuses below.
            int playeri = Data.self.curPlayerI, playerLevel = Data.self.savePlayers[playeri].level, normalWing = Data.self.savePlayers[playeri].normalWingI,
                maxLevel = UiMgr.self.PlayerProperty[playeri].RoleMaxlevel, curMaxHp = 0;
            
            //宠物血量加成
            if (Data.self.savePetI >= 0)
            {
                var buffs = Data.self.pets[Data.self.savePetI].buffs;
                // The pet's buff total scales with that pet's saved level; a savePetI below zero
                // adds nothing.
                curMaxHp += (int)Data.self.GetBuffTotalNum(buffs,Buff.Type.MaxHp, Data.self.savePetLevels[Data.self.savePetI]);
            }
            //翅膀血量加成
            if (normalWing>=0&& Data.self.saveNormalWings[normalWing].stageLevel > 0)
            {
                // Only a wing with stageLevel above zero contributes; its buffs come from the
                // saved stage index and scale with stageLevel.
                var buffs = Data.self.normalWings[normalWing]._stages[Data.self.saveNormalWings[normalWing].stageI]._buffs;
                curMaxHp += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, Data.self.saveNormalWings[normalWing].stageLevel);
            }

            curMaxHp += Data.self.players[playeri].maxHpBase + Data.self.players[playeri].maxHpAddWithLevel * Data.self.savePlayers[playeri].level;
            // At or above maxLevel the next value equals the current one. With no buffs, base 100,
            // growth 10 and level 3, the labels show 130 now and 140 next.
            int nextmaxHp = (playerLevel>=maxLevel)? (curMaxHp) : (curMaxHp + Data.self.players[playeri].maxHpAddWithLevel);
            curHp.text = curMaxHp.ToString();
            nextHp.text = nextmaxHp.ToString();

            //防御
            int curDefens = 0;
            if (Data.self.savePetI >= 0)
            {
                var buffs = Data.self.pets[Data.self.savePetI].buffs;
                curDefens += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, Data.self.savePetLevels[Data.self.savePetI]);
            }
            //翅膀防御加成
            if (normalWing >= 0 && Data.self.saveNormalWings[normalWing].stageLevel > 0)
            {
                var buffs = Data.self.normalWings[normalWing]._stages[Data.self.saveNormalWings[normalWing].stageI]._buffs;
                curDefens += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, Data.self.saveNormalWings[normalWing].stageLevel);
            }
            // Defense base and growth come from UiMgr's role table, not the role data used for HP,
            // and the sum is truncated to int.
            curDefens += (int)(UiMgr.self.PlayerProperty[playeri].maxDefenseBase + UiMgr.self.PlayerProperty[playeri].DefenseAddWithLevel * Data.self.savePlayers[playeri].level);
            int nextmaxDefens = (playerLevel >= maxLevel) ? (curDefens) : (curDefens + (int)UiMgr.self.PlayerProperty[playeri].DefenseAddWithLevel);
            curDefense.text = curDefens.ToString();
            nextDefense.text = nextmaxDefens.ToString();

            //技能伤害
            var curSkillHurtNum = UiMgr.self.uselessData[playeri].curSkillHurt;
            var nextSkillHurtNum = curSkillHurtNum+UiMgr.self.PlayerProperty[playeri].SkillHurtAddWithLevel;
            // Current skill damage is read from the uselessData entry and gets the same max-level
            // cap as HP and defense.
            nextSkillHurtNum = playerLevel < maxLevel ? (nextSkillHurtNum) : (curSkillHurtNum);
            curSkillHurt.text = curSkillHurtNum.ToString();
            nextSkillHurt.text = nextSkillHurtNum.ToString();
        }
    }
}
