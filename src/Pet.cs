using UnityEngine;

/// <summary>
/// A pet prefab (Data.pets); its buffs are the stat bonuses it gives at its saved level.
/// </summary>
public class Pet : MonoBehaviour
{
    public Buff[] buffs;
}
