using UnityEngine;

/// <summary>
/// Root of one enemy skill. The enemy activates it to start the skill; the skill is over once
/// myObj (normally this object) deactivates itself.
/// </summary>
public class SkillParent : MonoBehaviour
{
    public GameObject myObj;
    // False stops the enemy's move object while the skill runs.
    public bool curIsControlMove;
}
