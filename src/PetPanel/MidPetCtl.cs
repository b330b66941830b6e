/*
 * Runs the pet carousel: one avatar and name image is visible at a time, and the parent container
 * slides with a DOTween move to an x offset of showMove times the selected index. Every selection
 * goes through showAvatar, which plays the pet's voice clip and raises AvatarShow; Level,
 * SkillAndProperty and SummonOrUpgrade read tempSelectNum in their handlers to refresh. OnEnable
 * resets the selection to the saved pet index, or 0 when that index is negative.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

namespace PetPanel
{
    public class MidPetCtl : MonoBehaviour
    {
        public RectTransform petFather;
        public Transform[] petAvatar;
        public Image[] petName;
        public float showMove;
        public float moveTm;
        public event EventHandler AvatarShow;
        int curPlayerI;
        public int tempSelectNum;
        int petLevel;
        /// <summary>
        /// Stays false until Start runs. The first OnEnable comes before Start, so it only picks
        /// the index and Start draws it; later re-enables redraw at once.
        /// </summary>
        bool IsDoEnable;
        void Awake()
        {
            IsDoEnable = false;
        }

        void Start()
        {
            showAvatar(tempSelectNum);
            IsDoEnable = true;
        }

        void OnEnable()
        {
            tempSelectNum = Data.self.savePetI >= 0 ? Data.self.savePetI : 0;
            if (IsDoEnable)
                showAvatar(tempSelectNum);
        }

        void Update()
        {
        }

        public void selectRight()
        {
            petAvatar[tempSelectNum].gameObject.SetActive(false);
            petName[tempSelectNum].gameObject.SetActive(false);

            tempSelectNum++;
            if (tempSelectNum > petAvatar.Length - 1)
            {
                tempSelectNum = 0;
                // Wrapping from the last pet to the first snaps the container one step off the
                // left before the tween to 0. With showMove 100 it jumps to -100, then slides to
                // 0.
                petFather.localPosition = new Vector3(-showMove, 0, 0);
            }

            showAvatar(tempSelectNum);
        }

        public void selectLeft()
        {
            petAvatar[tempSelectNum].gameObject.SetActive(false);
            petName[tempSelectNum].gameObject.SetActive(false);

            tempSelectNum--;
            if (tempSelectNum < 0)
            {
                tempSelectNum = petAvatar.Length - 1;
                // Wrapping left snaps one step past the last slot before tweening back. With 3
                // avatars and showMove 100, it jumps to 300, then slides to 200.
                petFather.localPosition = new Vector3(showMove * petAvatar.Length, 0, 0);
            }

            showAvatar(tempSelectNum);
        }

        /// <summary>
        /// petName and UiMgr.self.petAudioClip are indexed like petAvatar, so each needs at least
        /// as many entries.
        /// </summary>
        public void showAvatar(int num)
        {
            curPlayerI = Data.self.curPlayerI;
            tempSelectNum = num;

            hidePetAvatar();

            petAvatar[tempSelectNum].gameObject.SetActive(true);
            petName[tempSelectNum].gameObject.SetActive(true);

            petFather.DOLocalMoveX(showMove * tempSelectNum, moveTm);

            if (AvatarShow != null)
                AvatarShow(null, EventArgs.Empty);

            Data.self.SetPlaySpeakAC(UiMgr.self.petAudioClip[num]);
        }

        void hidePetAvatar()
        {
            for (int i = 0; i < petAvatar.Length; i++)
            {
                petAvatar[i].gameObject.SetActive(false);
                petName[i].gameObject.SetActive(false);
            }
        }
    }
}
