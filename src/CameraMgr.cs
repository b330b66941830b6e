/*
 * Singleton camera rig that eases toward a follow target plus an offset (attachV3) in every
 * LateUpdate. SetAttachV3 and SetAttachX either replace the offset at once or start a timed blend
 * that LateUpdate advances before following. While the target is the player, the rig's height is
 * held unless set limits or player states allow vertical following. It also moves to a look
 * position instantly or by tween, toggles the skill camera and shakes its parent transform. Awake
 * sets self, so other scripts should use it only after this runs.
 */
using DG.Tweening;
using UnityEngine;

public class CameraMgr : MonoBehaviour
{
    public static CameraMgr self;

    private const float shakingTime = 0.05f;

    private Transform myTF;

    public Transform cameraParentTF;
    public Transform mainCameraTF;
    public Transform skillCameraTF;

    public Vector3 attachV3;

    public float maxFollowLimitY;
    private Vector3 followV3;

    public float cameraMove;
    private Vector3 moveV3;


    public Transform followTargetTF;

    private Tween changeTargetTween;

    private Vector3 fromAttachV3;
    private Vector3 toAttachV3;
    private float changeAttachV3Duration;
    private float curChangeAttachV3Duration;


    private bool isShaking;

    private void Awake()
    {
        self = this;
        myTF = transform;
    }

    private void LateUpdate()
    {
        if (followTargetTF == null)
            return;

        // A 0.5 s blend is halfway after 0.25 s of deltaTime. On the last frame the ratio can pass
        // 1, which Vector3.Lerp clamps. A zero duration skips this block.
        if (curChangeAttachV3Duration < changeAttachV3Duration)
        {
            curChangeAttachV3Duration += TimeMgr.deltaTime;
            attachV3 = Vector3.Lerp(fromAttachV3, toAttachV3, curChangeAttachV3Duration / changeAttachV3Duration);
        }

        followV3 = followTargetTF.position + attachV3;

        if (Player.self != null && followTargetTF == Player.self.myTF)
        {
            // Height is held unless the target rises more than maxFollowLimitY above the rig or is
            // at or below it. Example: limit 2 and rig y 5, so target y 6 is held at 5, but y 8 is
            // followed.
            if (followV3.y - myTF.position.y > maxFollowLimitY || followV3.y - myTF.position.y <= 0 || Player.self.curIsDisControl || Player.self.curIsCollideGround)
            {

            }
            else
            {
                followV3.y = myTF.position.y;
            }

            // The factor is the share of the gap closed this frame: 5 × 0.02 s closes 10 percent.
            myTF.position = Vector3.Lerp(myTF.position, followV3, cameraMove * TimeMgr.deltaTime);
        }
        else
        {
            myTF.position = Vector3.Lerp(myTF.position, followV3, cameraMove * TimeMgr.deltaTime);
        }
    }

    public void SetFollowTarget(Transform targetTF)
    {
        followTargetTF = targetTF;
    }

    public void SetLookPosition(Vector3 position, float duration = 0, bool isIgnoreTimescale = false)
    {
        if(duration <= 0)
        {
            myTF.position = position + attachV3;
        }
        else
        {
            myTF.DOMove(position + attachV3, duration).SetEase(Ease.Linear).SetUpdate(isIgnoreTimescale);
        }
    }

    public void SetAttachV3(Vector3 attachV3, float duration = 0)
    {
        if (duration <= 0)
        {
            this.attachV3 = attachV3;
        }
        else
        {
            fromAttachV3 = this.attachV3;
            toAttachV3 = attachV3;
        }

        // Resetting progress makes LateUpdate start the blend from the beginning.
        changeAttachV3Duration = duration;
        curChangeAttachV3Duration = 0;
    }

    public void SetAttachX(float attachX, float duration = 0)
    {
        if (duration <= 0)
        {
            attachV3.x = attachX;
        }
        else
        {
            fromAttachV3 = attachV3;
            toAttachV3 = attachV3;
            toAttachV3.x = attachX;
        }

        changeAttachV3Duration = duration;
        curChangeAttachV3Duration = 0;
    }

    public void SetShowSkillCamera(bool isShow)
    {
        skillCameraTF.gameObject.SetActive(isShow);
    }

    public void SetShake()
    {
        if (isShaking)
            return;
        isShaking = true;

        // isShaking blocks overlapping shakes so the offsets can't pile up. The second tween drops
        // 0.15 back from wherever the first one ended.
        cameraParentTF.DOLocalMoveY(cameraParentTF.localPosition.y + 0.15f, shakingTime).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
        {
            cameraParentTF.DOLocalMoveY(cameraParentTF.localPosition.y - 0.15f, shakingTime).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
            {
                isShaking = false;
            });
        });
    }
}
