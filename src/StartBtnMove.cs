/*
 * Slides the object to local x 0 over one second when it is enabled. It then lights the lightTrans
 * images one per interval, keeping only the current one active, and afterwards does the same with
 * lightMask. LightImage pulses its color endlessly in a yoyo loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartBtnMove : MonoBehaviour
{
    public Image[] lightTrans;
    public Image[] lightMask;
    public Image LightImage;
    private float intervalCreatTime;
    public float intervalTime = 0.1f;
    public float ColorTime;
    private bool isTrans = false;
    private bool isShow = false;

    int i = 0;
    int j = 0;

    // Use this for initialization
    void Start()
    {
        LightImage.DOColor(new Color(255, 255, 255, 1), ColorTime).SetEase(Ease.InQuart).SetLoops(-1, LoopType.Yoyo);

    }

    private void OnEnable()
    {
        intervalCreatTime = Time.time;

        transform.DOLocalMoveX(0, 1, false).OnComplete(() =>
        {
            isTrans = true;
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (isTrans)
        {
            if (i < lightTrans.Length)
            {
                // A step fires only once more than intervalTime has passed since the previous
                // step. The first step is timed from OnEnable.
                if (Time.time > intervalCreatTime + intervalTime)
                {
                    lightTrans[i].gameObject.SetActive(true);
                    if (i > 0)
                    {
                        lightTrans[i - 1].gameObject.SetActive(false);
                    }
                    i++;
                    intervalCreatTime = Time.time;
                }
            }
            else
            {
                // Resetting i lets the same counter walk lightMask. The timer is not reset, so the
                // first mask image appears one interval after the last trans image.
                isShow = true;
                isTrans = false;
                i = 0;
            }
        }
        if (isShow)
        {
            if (i < lightMask.Length)
            {
                if (Time.time > intervalCreatTime + intervalTime)
                {
                    lightMask[i].gameObject.SetActive(true);
                    if (i > 0)
                    {
                        lightMask[i - 1].gameObject.SetActive(false);
                    }
                    i++;
                    intervalCreatTime = Time.time;
                }
            }
        }

    }
}
