using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short tip that hides itself after showTime seconds of unscaled time.
/// </summary>
public class TipPanel : MonoBehaviour
{
    public Text tipText;
    public float showTime;

    public void SetTip(string msg)
    {
        gameObject.SetActive(true);
        tipText.text = msg;
        StopAllCoroutines();
        this.SetCoroutine(() => gameObject.SetActive(false), showTime, true);
    }
}
