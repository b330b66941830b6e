/*
 * Rolls the current chapter's victory rewards as soon as the panel is enabled, shows the amounts,
 * adds them to the saved totals and saves. It then plays the chest-opening sequence: the coroutine
 * waits one second, fires the chest animator and shows the award effect with its sound. After 2.5
 * more seconds it asks the win panel to move on. OnDisable hides the effect again, so the next
 * enable starts from a closed chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WeaponUpPanel;

namespace WinPanel {
    public class Box : MonoBehaviour {

        public Transform BoxTF;
        public Transform BoxAwardEffect;
        public Transform getCoinTF;
        public Transform getDiamondTF;
        public Transform getFeatherTF;
        public Transform getPetFoodTF;
        public AudioClip boxAwardAudioClip;

        public Text getCoinText;
        public Text getDiamondText;
        public Text getFeatherText;
        public Text getPetFoodText;

        private int winGetCoin;
        private int winGetDiamond;
        private int winGetPetFood;
        private int winGetFeather;

        private Animator boxAni;

        void Awake() {
            boxAni = BoxTF.GetComponent<Animator>();
        }

        void OnEnable() {
            showVectoryAward();
        }

        //显示胜利奖励
        void showVectoryAward() {
            StartCoroutine(showLastAward());
        }

        /// <summary>
        /// Rewards are credited and saved before the first wait, so they are kept even if the
        /// object is deactivated mid-sequence. Deactivation stops the coroutine before
        /// SetShowPackPenel runs.
        /// </summary>
        IEnumerator showLastAward() {
            showGetAward();
            yield return new WaitForSeconds(1);
            boxAni.SetTrigger("1");
            BoxAwardEffect.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(boxAwardAudioClip);
            yield return new WaitForSeconds(2.5f);
            UiMgr.self.winPanel.SetShowPackPenel();
        }

        void showGetAward() {
            // These are reset on each run because every enable rolls afresh. A type with no entry
            // in winGains stays 0 and its row is hidden.
            winGetCoin = 0;
            winGetDiamond = 0;
            winGetFeather = 0;
            winGetPetFood = 0;
            int curChapterNum = Data.self.curChapterI;
            int length = ChapterMgr.self.mainChapters[curChapterNum].winGains.Length;
            for (int i = 0; i < length; i++) {
                // Unity's integer Random.Range excludes the maximum: minNum 10 and maxNum 20 yield
                // 10 to 19, and equal bounds yield that bound.
                int gainNum = Random.Range(ChapterMgr.self.mainChapters[curChapterNum].winGains[i].minNum,
                    ChapterMgr.self.mainChapters[curChapterNum].winGains[i].maxNum);
                switch (ChapterMgr.self.mainChapters[curChapterNum].winGains[i].thingType) {
                    case ChapterMgr.Chapter.ThingType.Coin:
                        // This is an assignment, not an addition, so if winGains lists a type
                        // twice, the later roll replaces the earlier one.
                        winGetCoin = gainNum;
                        getCoinText.text = winGetCoin.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.Diamond:
                        winGetDiamond = gainNum;
                        getDiamondText.text = winGetDiamond.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.Feather:
                        winGetFeather = gainNum;
                        getFeatherText.text = winGetFeather.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.PetFood:
                        winGetPetFood = gainNum;
                        getPetFoodText.text = winGetPetFood.ToString();
                        break;
                }
            }
            // A roll of 0 hides its row even though the entry exists, and its text keeps whatever
            // it last showed.
            getCoinTF.gameObject.SetActive(winGetCoin > 0);
            getDiamondTF.gameObject.SetActive(winGetDiamond > 0);
            getFeatherTF.gameObject.SetActive(winGetFeather > 0);
            getPetFoodTF.gameObject.SetActive(winGetPetFood > 0);
            Data.self.saveCoin += winGetCoin;
            Data.self.saveDiamond += winGetDiamond;
            // Feathers are credited to the first slot of saveOrderWingDebs.
            Data.self.saveOrderWingDebs[0] += winGetFeather;
            Data.self.savePetFood += winGetPetFood;
            Data.self.SetSaveData();
        }

        void OnDisable() {
            gameObject.SetActive(false);
            // Clearing the effect here means it is off when the panel is next enabled, until the
            // coroutine turns it on again.
            BoxAwardEffect.gameObject.SetActive(false);
        }
    }
}
