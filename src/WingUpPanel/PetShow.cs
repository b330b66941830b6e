using UnityEngine;

namespace WingUpPanel
{
    /// <summary>
    /// The carried pet shown beside the hero on the wing screen.
    /// </summary>
    public class PetShow : MonoBehaviour
    {
        public Transform petsParentTF;
        Transform petTF;

        void OnEnable()
        {
            showPet();
        }

        public void showPet()
        {
            if (petTF)
                Destroy(petTF.gameObject);
            // A negative savePetI means no pet is carried, so none is shown.
            if (Data.self.savePetI < 0)
                return;
            petTF = Instantiate(UiMgr.self.petPrefs[Data.self.savePetI]).transform;
            petTF.SetParent(petsParentTF, false);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(UiMgr.self.wingUpPanel.gameObject, petTF.gameObject);
        }
    }
}
