using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves this object by moveV3 (local space) over duration each time the component is enabled.
/// </summary>
public class DoMove : MonoBehaviour
{
    public Vector3 moveV3;
    public float duration = 1;

    void OnEnable()
    {
        transform.DOLocalMove(transform.localPosition + moveV3, duration);
    }
}
