/*
 * Displays a 3D clone of the current player wearing the equipped wing on the wing panel, and lets
 * the user spin it by dragging. The role model is cloned once per enable, guarded by IsClone,
 * which OnDisable clears. Either selector event triggers that first clone. SelectWing then
 * replaces the wing clone on the role, while SelectNone only removes it.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using Lean;
using UI;
using UnityEngine.Events;

namespace WingUpPanel
{
	/// <summary>
	/// 翅膀的role显示
	/// </summary>
	public class Role : MonoBehaviour 
	{
		public Transform RolePos;
        private Transform RoleTF;
        private Transform WingClone;
        private int selectRoleNum;
        /// <summary>
        /// True once the role has been cloned since the component was last enabled.
        /// </summary>
        private bool IsClone;

        private float LastMousePositionX;
        private Vector2 rotationVelocity;

        void Awake()
        {
            UiMgr.self.wingUpPanel.wingselect.SelectNone += RemoveClone;
            UiMgr.self.wingUpPanel.wingselect.SelectWing += CloneWing;
        }

        void Start()
        {

		}

        void  OnDisable()
        {
            IsClone = false;
        }

		
		void Update () 
		{
		}

        private void CloneRole()
        {
            
            selectRoleNum = Data.self.curPlayerI;
            if(RoleTF != null)
            {
                // Destroying the previous model keeps only one role under RolePos after a
                // re-enable.
                Destroy(RoleTF.gameObject);
            }           
            RoleTF = UiMgr.self.CloneRole(selectRoleNum, RolePos, UiMgr.self.wingUpPanel.transform);
            RoleTF.GetComponentInChildren<Animator>().SetInteger("StateI", 1);
		}



        private void RemoveClone(object sender, EventArgs e)
        {
            if (!IsClone)
            {
                IsClone = true;
                CloneRole();
            }
            if (WingClone)
            {
                Destroy(WingClone.gameObject);
            }
        }

        private void CloneWing(object sender, EventArgs e)
        {
            
            selectRoleNum = Data.self.curPlayerI;
            if (!IsClone)
            {
                IsClone = true;
                CloneRole();
            }
            if (WingClone)
            {
                Destroy(WingClone.gameObject);
            }
            // The wing is cloned onto RoleTF, so CloneRole must have run first; the IsClone check
            // above ensures it has.
            WingClone = UiMgr.self.CloneWing(selectRoleNum,Data.self.savePlayers[selectRoleNum].normalWingI, RoleTF, UiMgr.self.wingUpPanel.transform);
        }

        /// <summary>
        /// 拖动turn
        /// </summary>
        /// <param name="baseEventData"></param>
        public void SetBeginDrag(BaseEventData baseEventData)
        {

            LastMousePositionX = Input.mousePosition.x;
           
        }

        public void SetDrag(BaseEventData baseEventData)
        {
 
            float deleta = Input.mousePosition.x - LastMousePositionX;
            Transform platform = RolePos.GetChild(0);
            // Killing running tweens stops rotations from overlapping. Example: dragging 20 pixels
            // right turns the platform's yaw by -20 degrees over 0.1 s.
            platform.DOKill();
            platform.DORotate(platform.eulerAngles + new Vector3(0, -deleta, 0), 0.1f);
            LastMousePositionX = Input.mousePosition.x;
        }


    }
}
