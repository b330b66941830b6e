/*
 * Shows the current player's fighting power as green digit images, plus an upgrade arrow, driven
 * by the wing selector's events. Awake draws the digits and calls HideTF so the arrow starts
 * hidden. SelectWing shows the arrow only while the equipped wing's stage level is 0 or less, and
 * both handlers redraw the power digits.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;


namespace WingUpPanel
{
    /// <summary>
    /// 战斗力显示
    /// </summary>
    public class Power : MonoBehaviour
    {
        public Transform upJiantou;
        public Image[] powerNumSmall;

        void Awake()
        {
            UiMgr.self.wingUpPanel.wingselect.SelectNone += HideTF;
            UiMgr.self.wingUpPanel.wingselect.SelectWing += ShowTF;

            // Fills the power digits once at start; ShowTF and HideTF redraw them.
            UiMgr.self.SetImageNumber(UiMgr.self.uselessData[Data.self.curPlayerI].FightingPower, powerNumSmall, UiMgr.NumSpriteEnum.Green, false, false);

            HideTF(null, EventArgs.Empty);
        }

        private void ShowTF(object sender, EventArgs e)
        {
            short LastWingIndex = Data.self.savePlayers[Data.self.curPlayerI].normalWingI;
            // Example: stageLevel 0 shows the arrow, and stageLevel 3 hides it.
            if (Data.self.saveNormalWings[LastWingIndex].stageLevel <= 0)
            {
                upJiantou.gameObject.SetActive(true);
            }
            else
            {
                upJiantou.gameObject.SetActive(false);
            }
            UiMgr.self.SetImageNumber(UiMgr.self.uselessData[Data.self.curPlayerI].FightingPower, powerNumSmall, UiMgr.NumSpriteEnum.Green, false, false);
        }

        private void HideTF(object sender, EventArgs e)
        {
            upJiantou.gameObject.SetActive(false);
            UiMgr.self.SetImageNumber(UiMgr.self.uselessData[Data.self.curPlayerI].FightingPower, powerNumSmall, UiMgr.NumSpriteEnum.Green, false, false);
        }
    }
}
