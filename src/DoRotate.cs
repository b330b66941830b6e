using UnityEngine;
using DG.Tweening;

/// <summary>
/// Turns this object by rotateV3 degrees over duration each time the component is enabled.
/// </summary>
public class DoRotate : MonoBehaviour
{
    public Vector3 rotateV3;
    public float duration = 1;

    void OnEnable()
    {
        transform.DORotate(transform.eulerAngles + rotateV3, duration);
    }
}
