/*
 * Shows the selected pet's level as red sprite digits each time the pet carousel raises
 * AvatarShow. It hides itself when that pet's saved level is zero or below, the same test the
 * summon panel uses for an unowned pet.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetPanel
{
    public class Level : MonoBehaviour
    {
        public Image[] petLvl;
        int tempSelectNum;
        int petLevel;
        void Awake()
        {
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += ShowLevel;
        }

        void ShowLevel(object sender, System.EventArgs e)
        {
            tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];

            if (petLevel <= 0)
                this.gameObject.SetActive(false);
            else
            {
                this.gameObject.SetActive(true);
                UiMgr.self.SetImageNumber(petLevel, petLvl, UiMgr.NumSpriteEnum.Red, false, false);
            }
        }
    }

}
