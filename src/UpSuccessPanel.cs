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
        this.SetCoroutine(() => gameObject.SetActive(false), showTime, true);
    }
}
