/*
 * Redraws the fighting-power digits on every AvatarShow event from midPetCtl, reading the current
 * player's FightingPower from UiMgr and rendering it into the powerNumSmall images as green sprite
 * digits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetPanel {
	public class FightingPower : MonoBehaviour {

		public Image[] powerNumSmall;

		// Use this for initialization
		void Awake () {

			UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += new System.EventHandler (ShowPower);

		}

		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		//这个更新的是战斗力 

		void ShowPower (object sender, System.EventArgs e) {

			int powerI = UiMgr.self.uselessData [Data.self.curPlayerI].FightingPower;



			UiMgr.self.SetImageNumber (powerI , powerNumSmall, UiMgr.NumSpriteEnum.Green, false, false);
		}
	}

}
