/*
 * Runs a three-hero carousel on the select screen. Awake wires each child button, records the
 * starting anchor of each child and clones one hero prefab into each slot. Move rotates all three
 * with DOTween, puts the featured hero at anchor 2 with larger scale and its effect on, and writes
 * that hero's index to Data.self.curPlayerI. ShowRole uses fixed Move sequences that assume MidNum
 * is 2, and SetInitPos restores that before a repeat call. Click, arrow and drag input all end in
 * Move followed by SetRoleAnimAndAudio.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace SelectRolePanel
{
    public class Roles : MonoBehaviour
    {
        /// <summary>
        /// Index of the featured hero. Move keeps Data.self.curPlayerI equal to it.
        /// </summary>
        [NonSerialized]public int MidNum;
        //三个克隆对象
        [NonSerialized]public Transform[] RolesClones = new Transform[3];
        /// <summary>
        /// Filled in child order, so child i of this transform is hero i. Its child 0 holds the
        /// clone and child 1 the selection effect.
        /// </summary>
        Transform[] RolesBtn = new Transform[3];
        //三个锚点位置
        Vector3[] RoleAnchPos = new Vector3[3];
        //父物体的UIPlayer
        [NonSerialized]public RectTransform[] UIPlayer = new RectTransform[3];
        //特效
        Transform[] ParticalEffects = new Transform[3];
        //英雄动画
        Animator RoleAnimator;
        //选人角色音效
        public AudioClip[] roleACs;
        /// <summary>
        /// Lets the first ShowRole skip SetInitPos, because MidNum is still at its Awake value of
        /// 2.
        /// </summary>
        bool isFirst;

        void Awake()
        {
            isFirst = true;
            MidNum = 2;

            for (int i = 0; i < 3; i++)
            {
                // A per-iteration copy, so each listener captures its own index instead of the
                // final loop value.
                int num = i;
                RolesBtn[i] = this.transform.GetChild(i);
                RolesBtn[i].GetComponent<Button>().onClick.AddListener(() => ClickRole(num));
            }

            GetRolePos();
            CloneRoles();
        }

        void OnEnable()
        {
        }

        /// <summary>
        /// If a chapter has been passed, one channel shows the highest-index unlocked hero (no hero
        /// is shown if none is unlocked). Other channels draw 0..7: 0-1 give hero 0 (2/8), 2-4 give
        /// hero 1 (3/8), 5-7 give hero 2 (3/8). Before any pass, chapter -1 shows hero 1 and
        /// chapter 0 shows hero 0.
        /// </summary>
        public void SetRandomRole()
        {            
            if (Data.self.savePassChapterI > 0)
            {
                if (Data.self.channelType == ChannelType.XiaoMi)
                {
                    for (int r = Data.self.savePlayers.Length - 1; r >= 0; r--)
                    {
                        if (Data.self.savePlayers[r].level > 0)
                        {
                            ShowRole(r);
                            break;
                        }
                    }
                }
                else
                {
                    int randomSeed = UnityEngine.Random.Range(0, 8);
                    if (randomSeed < 2)
                        ShowRole(0);
                    else if (randomSeed < 5)
                        ShowRole(1);
                    else
                        ShowRole(2); 
                }


                AldeniaSDKMgr.self.showActivityPanel((int)ActivityUiPos.slectRole);
            }
            else
            {
                if (Data.self.savePassChapterI < 0)
                    ShowRole(1);
                else
                    ShowRole(0);
            }

        }

        //Card集合
        //1.克隆3个人物
        public void CloneRoles()
        {
            // Relies on GetRolePos having filled UIPlayer, which Awake ensures by calling it
            // first.
            for (int i = 0; i < UIPlayer.Length; i++)
            {
                if (RolesClones[i])
                {
                    // Existing clones are destroyed so repeated calls replace the heroes rather
                    // than stacking them.
                    Destroy(RolesClones[i].gameObject);
                }
                RolesClones[i] = Instantiate(UiMgr.self.RolesPre[i]);

                RolesClones[i].SetParent(UIPlayer[i], false);
                BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(this.gameObject, RolesClones[i].gameObject);
            }
        }

        //2.获取父物体的三个锚点
        void GetRolePos()
        {
            for (int i = 0; i < RolesBtn.Length; i++)
            {
                RoleAnchPos[i] = RolesBtn[i].GetComponent<RectTransform>().anchoredPosition3D;
                UIPlayer[i] = RolesBtn[i].GetChild(0).GetComponent<RectTransform>();
                ParticalEffects[i] = RolesBtn[i].GetChild(1).GetComponent<Transform>();
            }
        }

        //4.点击切换
        public void ClickRole(int i)
        {
            // The two heroes that are not featured, in rotation order. Example with MidNum 2: _1 =
            // 0 and _2 = 1. Clicking hero 0 calls Move(false), which makes 0 featured; clicking
            // hero 1 calls Move(true). Clicking the featured hero only replays its animation.
            int _1 = (MidNum + 1) % 3;
            int _2 = (_1 + 1) % 3;

            if (i == _1)
                Move(false, 0.2f);
            else if (i == _2)
                Move(true, 0.2f);

            SetRoleAnimAndAudio();

            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Start);
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
        }

        //5.三个人物变化位置
        public void Move(bool IsLeft, float intervalTime, bool IsCloneWeapon = false, bool IsCloneWing = false)
        {
            // Move(true) advances MidNum to (MidNum + 2) % 3 and Move(false) to (MidNum + 1) % 3.
            // Example with MidNum 2 and IsLeft: hero 2 goes to anchor 0, hero 0 to anchor 1, hero
            // 1 to anchor 2, and MidNum becomes 1.
            int _1 = (MidNum + 1) % 3;
            int _2 = (_1 + 1) % 3;

            int Left = 0;
            int Mid = 0;
            int Right = 0;
            if (IsLeft)
            {
                Left = MidNum;
                Mid = _1;
                Right = _2;
            }
            else
            {
                Left = _2;
                Mid = MidNum;
                Right = _1;
            }
            #region 按位置执行位移动画
            // SetUpdate(true) runs the tweens on unscaled time, so they still play while
            // Time.timeScale is 0. An intervalTime of 0 snaps the heroes into place.
            Sequence moveSeqLeft = DOTween.Sequence();
            moveSeqLeft.Append(RolesBtn[Left].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[0], intervalTime))
                    .Join(UIPlayer[Left].DOScale(Vector3.one * 0.9f, intervalTime))
                    .Join(UIPlayer[Left].DOAnchorPos3D(new Vector3(0, -20, -300), intervalTime)).SetEase(Ease.Linear).SetUpdate(true);
            ParticalEffects[Left].gameObject.SetActive(false);

            Sequence moveSeqMid = DOTween.Sequence();
            moveSeqMid.Append(RolesBtn[Mid].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[1], intervalTime))
                    .Join(UIPlayer[Mid].DOScale(Vector3.one * 0.9f, intervalTime))
                    .Join(UIPlayer[Mid].DOAnchorPos3D(new Vector3(0, -20, -300), intervalTime)).SetEase(Ease.Linear).SetUpdate(true);
            ParticalEffects[Mid].gameObject.SetActive(false);

            Sequence moveSeqRight = DOTween.Sequence();
            moveSeqRight.Append(RolesBtn[Right].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[2], intervalTime))
                    .Join(UIPlayer[Right].DOScale(Vector3.one * 1.3f, intervalTime))
                    .Join(UIPlayer[Right].DOAnchorPos3D(new Vector3(0, 40, -300), intervalTime)).SetEase(Ease.Linear).SetUpdate(true);
            // Only the hero moved to anchor 2 keeps its effect on; this is the hero that becomes
            // MidNum below.
            ParticalEffects[Right].gameObject.SetActive(true);
            #endregion

            if (IsLeft)
                MidNum = _2;
            else
                MidNum = _1;

            /**记录当前active的gameobject是谁*/
            Data.self.curPlayerI = MidNum;

            // The clone flags pass through to RoleWeaAndWing.ShowBlack.
            SetBlack(MidNum, IsCloneWeapon, IsCloneWing);
        }

        //设置初始展示动画
        public void ShowRole(int PlayerI)
        {
            if (!isFirst)
                SetInitPos();

            isFirst = false;

            // Traced from MidNum 2: case 0 gives (2+1)%3 = 0, case 1 gives (2+2)%3 = 1, and case 2
            // goes through 0 and then (0+2)%3 = 2.
            switch (PlayerI)
            {
                case 0:
                    Move(false, 0, true, true);
                    break;
                case 1:
                    Move(true, 0, true, true);
                    break;
                case 2:
                    Move(false, 0, true, true);
                    Move(true, 0, false, false);
                    break;
            }
            SetRoleAnimAndAudio();
        }

        //设置最左或者最右的对应位置
        void SetInitPos()
        {
            // Brings MidNum back to 2 from 0 (by Move(true)) or from 1 (by Move(false)); at 2
            // nothing is needed. This assumes curPlayerI still equals MidNum.
            switch (Data.self.curPlayerI)
            {
                case 0:
                    Move(true, 0, false, false);
                    break;
                case 1:
                    Move(false, 0);
                    break;
            }
        }

        /// <summary>
        /// 选中的角色正常显示，其余角色变黑
        /// </summary>
        void SetBlack(int Num, bool IsCloneWeapon, bool IsCloneWing)
        {            
            for (int i = 0; i < 3; i++)
            {
                // Expects child 1 of every clone holder to carry a RoleWeaAndWing. The featured
                // hero is drawn normally and the others are darkened.
                RoleWeaAndWing roleWeaAndWing = UIPlayer[i].GetChild(1).GetComponent<RoleWeaAndWing>();

                

                if (Num == i) roleWeaAndWing.ShowBlack(false, IsCloneWeapon, IsCloneWing);
                else roleWeaAndWing.ShowBlack(true, IsCloneWeapon, IsCloneWing);
            }
        }
        /// <summary>
        /// Horizontal position of the pointer when the drag began, or at the last switch, used by
        /// SetDrag.
        /// </summary>
        float LastMousePositionX = 0;
        //开始拖动
        public void SetBeginDrag(BaseEventData baseEventData)
        {
            // On Android only a single touch counts; other platforms read the mouse.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                LastMousePositionX = Input.mousePosition.x;
            }
        }

        //拖动
        public void SetDrag(BaseEventData baseEventData)
        {
            float Distance = 0;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    Distance = Input.GetTouch(0).position.x - LastMousePositionX;
                    print(Distance);
                    // A positive distance (dragging right) calls Move(false), and a negative one
                    // calls Move(true). Without a switch the hero's animation and voice don't replay.
                    if (Distance >= 100)
                        Move(false, 0.2f);
                    else if (Distance <= -100)
                        Move(true, 0.2f);
                    else
                        return;
                    // The reference is reset only on a switch, so the 100-pixel threshold applies
                    // to the whole swipe since it began or last switched.
                    LastMousePositionX = Input.GetTouch(0).position.x;
                }
                else
                    return;
            }
            else
            {
                // Same rule as the touch path. Example: begin at x = 300 and drag to 420, a
                // distance of 120, which calls Move(false) and moves the reference to 420.
                Distance = Input.mousePosition.x - LastMousePositionX;
                if (Distance >= 100)
                    Move(false, 0.2f);
                else if (Distance <= -100)
                    Move(true, 0.2f);
                else
                    return;
                LastMousePositionX = Input.mousePosition.x;
            }
            SetRoleAnimAndAudio();
        }
        //角色动画随机触发器，设置选人角色音效
        public void SetRoleAnimAndAudio()
        {
            RoleAnimator = UIPlayer[MidNum].GetChild(1).GetComponent<Animator>();
            // The integer Range excludes its upper bound, so the trigger name is one of "1" to
            // "4".
            RoleAnimator.SetTrigger(UnityEngine.Random.Range(1, 5).ToString());
            Data.self.SetPlaySpeakAC(roleACs[MidNum]);

            for (int i = 0; i < 3; i++)
            {
                // includeInactive is true so systems switched off earlier are found again. Only
                // the featured hero's particles are left active.
                ParticleSystem[] Particles = UIPlayer[i].GetChild(1).GetComponentsInChildren<ParticleSystem>(true);
                for (int j = 0; j < Particles.Length; j++)
                {
                    if (i == MidNum)
                    {
                        Particles[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        Particles[j].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
