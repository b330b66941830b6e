/*
 * Shows how many feathers the player holds, read from the first entry of saveOrderWingDebs. It
 * refreshes on enable and after each successful upgrade.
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
	/// 羽毛数量显示
	/// </summary>
    public class Feather : MonoBehaviour
    {
        public Text FeatherHad;
        private int FeatherHadNum;

        void Awake()
        {
            
            UiMgr.self.wingUpgrade.upgradeNeed.SuccessAction += showFeatherHad;
        }

        void OnEnable()
        {
            showFeatherHad(null, EventArgs.Empty);
        }

        void showFeatherHad(object sender, EventArgs e)
        {
            // The text is rewritten only when the count differs from the cached value, so a count
            // of 0 on first enable leaves the text as authored.
            if (FeatherHadNum != Data.self.saveOrderWingDebs[0])
            {
                FeatherHadNum = Data.self.saveOrderWingDebs[0];
                FeatherHad.text = "当前拥有：" + FeatherHadNum.ToString();
            }
        }
    }
}
