/*
 * Lights segments of a weapon upgrade bar from the current player's weapon level, with five levels
 * per cycle. Update polls that level and redraws when it changes, OnEnable redraws without
 * animation, and OnDisable darkens every segment. ShowScale is off for the first redraw after
 * enabling, so only later level changes pulse the newest lit segment.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace WeaponUpPanel
{

    public class Progress : MonoBehaviour
    {

        public Transform[] weaponUpProgress;
        /// <summary>
        /// Index 0 is the dark sprite and index 1 is the lit one.
        /// </summary>
        public Sprite[] lightProgress;
        int temLevel;
        int selectWeaponLevel;
        bool ShowScale;
        void Update()
        {
            if (temLevel != Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel)
            {
                setUpProgressLight();
            }

        }

        void OnEnable()
        {
            ShowScale = false;
            setUpProgressLight();
        }

        void OnDisable()
        {
            setUpProgressBlack();
        }

        void setUpProgressBlack()
        {

            for (int i = 0; i < weaponUpProgress.Length; i++)
            {
                weaponUpProgress[i].GetComponent<Image>().sprite = lightProgress[0];
            }
        }

        void setUpProgressLight()
        {


            temLevel = Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel;

            // Each cycle starts with no segments lit: level 1 gives 0 (all dark), level 3 gives 2
            // (two lit), and level 6 wraps back to 0.
            selectWeaponLevel = (temLevel - 1) % 5;

            if (selectWeaponLevel == 0)
            {
                setUpProgressBlack();
            }
            else
            {
                for (int i = 0; i < weaponUpProgress.Length; i++)
                {


                    if (i < selectWeaponLevel)
                    {
                        weaponUpProgress[i].GetComponent<Image>().sprite = lightProgress[1];
                    }
                    else
                    {
                        // A hero with a lower level may have taken over, so the rest goes dark.
                        weaponUpProgress[i].GetComponent<Image>().sprite = lightProgress[0];
                    }

                }


                if (ShowScale)

                    weaponUpProgress[selectWeaponLevel - 1].DOScale(Vector3.one * 1.6f, 0.2f).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
            }

            // ShowScale turns on only after the first redraw, so the level already held when the
            // panel opens is shown without a pulse.
            if (!ShowScale)
            {
                ShowScale = true;
            }
        }
    }
}
