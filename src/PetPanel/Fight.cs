/*
 * Drives the pet panel's go-to-fight button and its already-fighting icon. Awake subscribes to
 * midPetCtl's AvatarShow event, so UiMgr.self and its PetPanelTF must already exist by then; each
 * avatar show re-evaluates both controls for the selected pet. GotoFight stores the selected pet
 * as the carried one, saves, and then refreshes the displays that depend on it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetPanel {
	public class Fight : MonoBehaviour {

		//出战图标
		public Transform alreadFight;
		public Text playOrNot;

		//出战按钮
		public Button GoToFightBtn; 

		public static Fight self;


		void Awake() {

			self = this;

			UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += new System.EventHandler (reFreshGoToBtn);

		}

		void Start () {


		}

		void Update () {
		
		}
			
		public void GotoFight() {

			//存取当前ID
			Data.self.savePetI = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
			// The carried pet counts in the fighting power; re-showing the avatar redraws it.
			UiMgr.self.setFightingPower();
			Data.self.SetSaveData();
			UiMgr.self.PetPanelTF.midPetCtl.showAvatar(Data.self.savePetI);

			GoToFightBtn.gameObject.SetActive (false);
			alreadFight.gameObject.SetActive (true);

			// The wing-up panel's pet and wing views are refreshed only while that panel is open.
			if(UiMgr.self.wingUpPanel.gameObject.activeSelf) {
				UiMgr.self.wingUpPanel.pet.showPet();
				UiMgr.self.wingUpPanel.wingselect.ShowAll(Data.self.savePlayers[Data.self.curPlayerI].normalWingI, false);
			}

		}



		void reFreshGoToBtn(object sender, System.EventArgs e) {
			

			// A pet at level zero or below gets neither the button nor the icon.
			if(Data.self.savePetLevels[UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum] <= 0) {
				GoToFightBtn.gameObject.SetActive (false);
				alreadFight.gameObject.SetActive (false);
				return;
			} 


			if(Data.self.savePetI == UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum) {
				GoToFightBtn.gameObject.SetActive (false);
				alreadFight.gameObject.SetActive (true);
			} else {
				GoToFightBtn.gameObject.SetActive (true);
				alreadFight.gameObject.SetActive (false);
			}

		}
			
	}
}
