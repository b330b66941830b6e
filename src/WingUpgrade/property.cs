/*
 * Fills the wing upgrade panel with the current role's HP, attack, crit and defense, both now and
 * after the next wing level. Each stat is the role's base value plus growth, plus the equipped
 * pet's buffs, plus the selected wing's buffs at its saved level. The "next" value adds one
 * level's increment, unless the level has reached the maxLevel of stage 0. The figures are
 * recomputed whenever the panel is enabled and whenever the upgrade-need SuccessAction fires.
 */
using UnityEngine;

namespace WingUpgrade
{
	public class property : MonoBehaviour
	{
		public UnityEngine.UI.Text curHp;
		public UnityEngine.UI.Text curAttackHurt;
		public UnityEngine.UI.Text curCritHurt;
		public UnityEngine.UI.Text curDefense;

		public UnityEngine.UI.Text nextHp;
		public UnityEngine.UI.Text nextAttackHurt;
		public UnityEngine.UI.Text nextCritHurt;
		public UnityEngine.UI.Text nextDefense;

		private void Awake()
		{
			UiMgr.self.wingUpgrade.upgradeNeed.SuccessAction += setRoleProperty;
		}
		private void OnEnable()
		{
			// The handler ignores both arguments, so null and Empty are enough to refresh the
			// figures on show.
			setRoleProperty(null, System.EventArgs.Empty);
		}

		private void setRoleProperty(object sender, System.EventArgs e)
		{
			// pi is the current role and wi is the wing chosen in the upgrade panel; stagelV is
			// that wing's saved level within its current stage.
			int pi = Data.self.curPlayerI;
			int wi = UiMgr.self.wingUpgrade.curWingI;
			int stagelV = Data.self.saveNormalWings[wi].stageLevel;
			int playerHp = 0;
			// For example, a maxHpBase of 100, a maxHpAddWithLevel of 10 and a level of 5 give
			// 150.
			playerHp += Data.self.players[pi].maxHpBase + Data.self.players[pi].maxHpAddWithLevel * Data.self.savePlayers[pi].level;
			Buff[] tempB;
			// A negative savePetI means no pet is equipped, so pet buffs are skipped.
			if (Data.self.savePetI >= 0)
			{
				tempB = Data.self.pets[Data.self.savePetI].buffs;
				playerHp += (int)Data.self.GetBuffTotalNum(tempB, Buff.Type.MaxHp, Data.self.savePetLevels[Data.self.savePetI]);
			}
			int maxHp = 0;
			Buff[] tempbuff;
			// At level 1 or higher, the current value already holds the wing buffs. The next value
			// adds one level's increment, and stays equal to the current value once stagelV
			// reaches _stages[0].maxLevel.
			if (stagelV > 0)
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				playerHp += (int)Data.self.GetBuffTotalNum(tempbuff, Buff.Type.MaxHp, stagelV);
				maxHp = stagelV >= Data.self.normalWings[wi]._stages[0].maxLevel ? playerHp : playerHp + (int)Data.self.GetBuffNumAddWithLevel(tempbuff, Buff.Type.MaxHp);
			}
			else
			{
				// At level 0 the current value has no wing buff, and the next value is the buff
				// total at level 1.
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				maxHp += playerHp + (int)Data.self.GetBuffTotalNum(tempbuff, Buff.Type.MaxHp, stagelV + 1);
			}
			curHp.text = playerHp.ToString();
			nextHp.text = maxHp.ToString();

			int playerAttack = 0;
			// A weapon level of 1 to 5 maps to 0 to 4, and 6 wraps back to 0; for example, level 7
			// gives 1.
			int weapLevelInt = (Data.self.savePlayers[pi].weaponsLevel - 1) % 5;
			playerAttack += Data.self.players[pi].weapons[Data.self.savePlayers[pi].weaponI].attackBase + weapLevelInt * Data.self.players[pi].weapons[Data.self.savePlayers[pi].weaponI].attackAddWithLevel;
			if (Data.self.savePetI >= 0)
			{
				tempB = Data.self.pets[Data.self.savePetI].buffs;
				playerAttack += (int)Data.self.GetBuffTotalNum(tempB, Buff.Type.Attack, Data.self.savePetLevels[Data.self.savePetI]);
			}
			int attack = 0;
			if (stagelV > 0)
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				playerAttack += (int)Data.self.GetBuffTotalNum(tempbuff, Buff.Type.Attack, stagelV);
				attack = stagelV >= Data.self.normalWings[wi]._stages[0].maxLevel ? playerAttack : playerAttack + (int)Data.self.GetBuffNumAddWithLevel(tempbuff, Buff.Type.Attack);

			}
			else
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				attack += playerAttack + (int)Data.self.GetBuffTotalNum(tempbuff, Buff.Type.Attack, stagelV + 1);
			}
			curAttackHurt.text = playerAttack.ToString();
			nextAttackHurt.text = attack.ToString();

			// Crit follows the same steps as attack, but in float, so fractional buffs are kept
			// until display.
			float playerCrit = 0;
			playerCrit += Data.self.players[pi].weapons[Data.self.savePlayers[pi].weaponI].critRateBase + weapLevelInt * Data.self.players[pi].weapons[Data.self.savePlayers[pi].weaponI].critRateAddWithLevel;
			if (Data.self.savePetI >= 0)
			{
				tempB = Data.self.pets[Data.self.savePetI].buffs;
				playerCrit += Data.self.GetBuffTotalNum(tempB, Buff.Type.Critical, Data.self.savePetLevels[Data.self.savePetI]);
			}
			float critical = 0;
			if (stagelV > 0)
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				playerCrit += Data.self.GetBuffTotalNum(tempbuff, Buff.Type.Critical, stagelV);
				critical = stagelV >= Data.self.normalWings[wi]._stages[0].maxLevel ? playerCrit : playerCrit + Data.self.GetBuffNumAddWithLevel(tempbuff, Buff.Type.Critical);
			}
			else
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				critical += playerCrit + Data.self.GetBuffTotalNum(tempbuff, Buff.Type.Critical, stagelV + 1);
			}
			// Crit is shown times 1000 and truncated; for example, 0.0525 shows as 52.
			curCritHurt.text = ((int)(playerCrit * 1000)).ToString();
			nextCritHurt.text = ((int)(critical * 1000)).ToString();

			int playerDerfense = 0;
			// Defense growth is taken from UiMgr's PlayerProperty, not from Data.players; the sum
			// is truncated to int.
			playerDerfense += (int)(UiMgr.self.PlayerProperty[pi].maxDefenseBase + UiMgr.self.PlayerProperty[pi].DefenseAddWithLevel * Data.self.savePlayers[pi].level);
			if (Data.self.savePetI >= 0)
			{
				tempB = Data.self.pets[Data.self.savePetI].buffs;
				playerDerfense += (int)Data.self.GetBuffTotalNum(tempB, Buff.Type.Defense, Data.self.savePetLevels[Data.self.savePetI]);
			}
			int derfense = 0;
			if (stagelV > 0)
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				playerDerfense += (int)Data.self.GetBuffTotalNum(tempbuff, Buff.Type.Defense, stagelV);
				// The next-level rule here matches the HP rule, including the cap at stage 0's
				// maxLevel.
				derfense = stagelV >= Data.self.normalWings[wi]._stages[0].maxLevel ? playerDerfense : playerDerfense + (int)Data.self.GetBuffNumAddWithLevel(tempbuff, Buff.Type.Defense);
			}
			else
			{
				tempbuff = Data.self.normalWings[wi]._stages[Data.self.saveNormalWings[wi].stageI]._buffs;
				derfense += playerDerfense + (int)Data.self.GetBuffTotalNum(tempbuff, Buff.Type.Defense, stagelV + 1);
			}
			curDefense.text = playerDerfense.ToString();
			nextDefense.text = derfense.ToString();
		}
	}
}
