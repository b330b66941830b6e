/*
 * Shows a floating damage number that drifts sideways and up from where it was spawned, then hides
 * itself. Awake records the number's resting offset, and SetInit replays the tween on each start
 * or re-enable. Every frame, Update pins the widget to the spawn point's screen column at a fixed
 * height on the UI camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class UINumber : MonoBehaviour
{
    public Image[] NumImage;
    public UiMgr.NumSpriteEnum color;
    public Transform hurtNum;
    Vector3 inithurtNumLocalV3;
    public float showTime;
    public float deadTime;
    public float Xmove;
    public float Ymove;
    float distanceX;
    private Vector3 TFScreenPosition;
    private Vector3 TFWorldPosition;
    bool isStarted=false;
    private AnimatorStateInfo CurAnimatorStateInfo;

    void Awake()
    {

        inithurtNumLocalV3 = hurtNum.localPosition;
    }
    /// <summary>
    /// OnEnable also runs before Start on the first activation, so the isStarted check keeps
    /// SetInit from running twice for the first showing.
    /// </summary>
    void OnEnable()
    {
        if (isStarted)
        {
            SetInit();
        }

    }
    void Start()
    {
        isStarted = true;
        SetInit();
    }
    void SetInit()
    {
        TFWorldPosition = transform.position;
        Quaternion r=Player.self.transform.rotation;
        // Any non-zero y rotation on the player mirrors the drift, so the number moves by -Xmove
        // instead of Xmove.
        distanceX = r.y!=0 ? -Xmove : Xmove;
        // The number is reset to its Awake offset before tweening so a reused object does not
        // start from where the last tween left it.
        hurtNum.localPosition = inithurtNumLocalV3;
        hurtNum.DOLocalMove(new Vector3(hurtNum.localPosition.x + distanceX, hurtNum.localPosition.y + Ymove, hurtNum.localPosition.z), showTime).SetEase(Ease.OutCubic);

        // After showTime + deadTime the object deactivates, so the number holds still for deadTime
        // once the move ends.
        Tool.SetCoroutine(this, () =>
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }, showTime + deadTime);
    }

    void Update()
    {
        Vector3 Screenpos = Camera.main.WorldToScreenPoint(TFWorldPosition);
        // Only the screen x follows the spawn point; y is fixed at 30% of the screen height.
        Screenpos = new Vector3(Screenpos.x, Screen.height * 0.3f, Screenpos.z);
        Vector3 scPos = UiMgr.self.UICamera.ScreenToWorldPoint(Screenpos);
        scPos.z = 1;
        this.transform.position = scPos;
    }
    public void SetImaNum(int num)
    {
        UiMgr.self.SetImageNumber(num, NumImage, color, false, false);
    }
}
