using UnityEngine;

/// <summary>
/// Weapon hanging points on a hero model; UiMgr.CloneWeapon hangs one weapon copy on each.
/// </summary>
public class FindPos : MonoBehaviour
{
    public Transform[] WeaponPos;
}
