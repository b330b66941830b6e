using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scales this object to endScale over duration each time the component is enabled.
/// </summary>
public class DoScale : MonoBehaviour
{
    public Vector3 endScale = Vector3.one;
    public float duration = 1;

    void OnEnable()
    {
        transform.DOScale(endScale, duration);
    }
}
