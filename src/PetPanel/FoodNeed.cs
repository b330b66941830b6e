/*
 * Shows the pet food the selected pet needs to reach its next level, recomputed on each AvatarShow
 * event. The whole object hides when the level is zero or below, or at or above that pet's
 * maxLevel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetPanel {
	public class FoodNeed : MonoBehaviour {

		//显示宠物升到下一级要多少个食物
		public Text petFoodNeed;

		private int tempSelectNum;
		private int petLevel;
		private int upCostPetFood;
		private upPetNeedCost cost;

		// Use this for initialization
		void Awake () {

			UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += new System.EventHandler (ShowFoodNeed);
		}

		void Start () {
		
		}

		void ShowFoodNeed (object sender, System.EventArgs e) {
			
			tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
			petLevel = Data.self.savePetLevels[tempSelectNum];

			cost = UiMgr.self.upPetCost [tempSelectNum];

			if(petLevel <= 0 || petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel ) {
				gameObject.SetActive(false);
				return;
			} else {
				gameObject.SetActive(true);
			}

			// The cost grows geometrically and is truncated: for example, a base of 10, a cliff of
			// 1.5 and level 3 give 22.5, shown as 22.
			upCostPetFood = (int)( cost.petFoodBase * Mathf.Pow (cost.costCliff, (petLevel - 1))) ;

			petFoodNeed.text = "升级所需:" + upCostPetFood.ToString();


				
		}
			
	}
}
