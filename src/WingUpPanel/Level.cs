/*
 * Shows the name and numeric stage level of the current player's equipped wing. The wing
 * selector's SelectWing and SelectNone events toggle it. Awake subscribes to those events, so
 * UiMgr.self and its wing selector must already exist when this component wakes.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using Lean;
using UI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WingUpPanel
{
	/// <summary>
	/// 翅膀数字等级显示
	/// </summary>
	public class Level : MonoBehaviour 
	{
        public Text NameText;
        public Image wingLvlIma;
        public Image[] wingLvl;
        public string[] WingNames;
        /// <summary>
        /// Points at the most recently awakened instance; it is set in Awake.
        /// </summary>
        public static Level self;
        
        void Awake()
        {
            self = this;
            UiMgr.self.wingUpPanel.wingselect.SelectNone += HideTF;
            UiMgr.self.wingUpPanel.wingselect.SelectWing += ShowTF;
        }
		void Start () 
		{
		}
		
		void Update () 
		{
		}

        private void ShowTF(object sender ,EventArgs e)
        {
            var index = Data.self.curPlayerI;
            short wingIndex = Data.self.savePlayers[index].normalWingI;
            byte wingLvl = Data.self.saveNormalWings[wingIndex].stageLevel;
            NameText.gameObject.SetActive(true);
            NameText.text = WingNames[wingIndex];
            // A stage level of 0 hides the level image instead of drawing digits. The local
            // wingLvl shadows the image-array field, which is why the field is passed below as
            // this.wingLvl.
            if (wingLvl <= 0)
            {
                wingLvlIma.gameObject.SetActive(false);
            }
            else
            {
                wingLvlIma.gameObject.SetActive(true);
                UiMgr.self.SetImageNumber(wingLvl, this.wingLvl, UiMgr.NumSpriteEnum.Red, false, false);
            }
        }

        private void HideTF(object sender, EventArgs e)
        {
            NameText.gameObject.SetActive(false);
            wingLvlIma.gameObject.SetActive(false);
        }
	}
}
