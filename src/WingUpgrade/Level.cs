/*
 * Shows the name and stage level of the wing chosen on the upgrade screen, plus the current
 * player's fighting power. These refresh on enable and again whenever the upgrade's SuccessAction
 * fires.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using Lean;
using UI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WingUpgrade
{
	/// <summary>
	/// 翅膀数字等级显示
	/// </summary>
	public class Level : MonoBehaviour 
	{
        public string[] WingNames;
        public Text WingName;
        public Text WingLevel;
        public Text RolePower;


        void Awake()
        {
            UiMgr.self.wingUpgrade.upgradeNeed.SuccessAction += SetWinglevel; 
        }
        void OnEnable()
        {
            SetWinglevel(null, EventArgs.Empty);
        }

        /// <summary>
        /// 设置翅膀等级，名字等
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetWinglevel(object sender, EventArgs e)
        {
            int curIndex = Data.self.curPlayerI;
            // The wing comes from the upgrade screen's curWingI, not from the player's equipped
            // wing. That index is used for both WingNames and saveNormalWings.
            int curWingInde = UiMgr.self.wingUpgrade.curWingI;
            WingName.text = WingNames[curWingInde];
            WingLevel.text = "等级：" + Data.self.saveNormalWings[curWingInde].stageLevel.ToString();
            RolePower.text = "战斗力：" + UiMgr.self.uselessData[curIndex].FightingPower.ToString();
        }
	}
}
