using System.Collections;
using UnityEngine;

/// <summary>
/// "Upgrade success" popup; it hides itself after showTime seconds of unscaled time.
/// </summary>
public class UpSuccessPanel : MonoBehaviour
{
    public float showTime;

    public void showUp(bool b)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(StartHide());
    }

    IEnumerator StartHide()
    {
        float hideTime = TimeMgr.unscaledTime + showTime;
        while (TimeMgr.unscaledTime < hideTime)
            yield return null;
        gameObject.SetActive(false);
    }
}
