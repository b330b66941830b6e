/*
 * Shows the current role's name, level and fighting power, indexed by curPlayerI, on enable and
 * again each time the upgrade button controller raises SuccessAction.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

namespace RoleUpgrade
{
    public class Level : MonoBehaviour
    {
        public string[] RoleNames;
        public Text RoleName;
        public Text RoleLevel;
        public Text RolePower;
        void Awake()
        {
            // Subscribed in Awake rather than OnEnable, so the handler stays registered while the
            // panel is disabled.
            UiMgr.self.roleUpgrade.btnCtl.SuccessAction += SetRolelevel;
        }   
        void OnEnable()
        {
            SetRolelevel(null,EventArgs.Empty);
        }
        /// <summary>设置当前角色等级</summary>
        private void SetRolelevel(System.Object sender, EventArgs e)
        {
            int playeri = Data.self.curPlayerI;
            RoleName.text = RoleNames[playeri];
            RoleLevel.text = "等级：" + Data.self.savePlayers[playeri].level;
            RolePower.text = "战斗力：" + UiMgr.self.uselessData[playeri].FightingPower;
        }

    }
}
