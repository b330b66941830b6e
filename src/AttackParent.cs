using UnityEngine;

/// <summary>
/// Root of one enemy attack. The enemy activates it to start the attack; the attack is over once
/// myObj (normally this object) deactivates itself.
/// </summary>
public class AttackParent : MonoBehaviour
{
    public GameObject myObj;
}
