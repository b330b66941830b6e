/*
 * Base character component that caches its transform, animator and body centre and keeps a ground
 * shadow under it. The two-argument attack overload forwards with isCrit false to the
 * three-argument overload, which does nothing here.
 */
using UnityEngine;

public class Biont : MonoBehaviour
{
    [System.NonSerialized]
    public Transform myTF;
    [System.NonSerialized]
    public Animator myAnimator;
    [System.NonSerialized]
    public AnimatorStateInfo curAnimatorStateInfo;

    [System.NonSerialized]
    public Vector3 bodyCenterV3;

    public Transform shadowTF;

    [System.NonSerialized]
    public bool isDead;

    public virtual void SetReceiveAttack(int attack, Vector3 force)
    {
        SetReceiveAttack(attack, force, false);
    }

    public virtual void SetReceiveAttack(int attack, Vector3 force, bool isCrit)
    {

    }

    public void SetShadow()
    {
        if (shadowTF == null)
            return;

        RaycastHit hitInfo;
        // Casts 300 units straight down from one unit above the pivot, hitting only scene layers.
        if (Physics.Raycast(myTF.position + Vector3.up, -Vector3.up, out hitInfo, 300, Data.self.sceneLayerMask))
        {
            shadowTF.position = hitInfo.point + Vector3.up * 0.03f;
        }
        else
        {
            // With no ground below, the shadow is parked 300 units under the body centre.
            shadowTF.position = bodyCenterV3 - Vector3.up * 300;
        }
    }
}
