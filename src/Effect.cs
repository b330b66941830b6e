using UnityEngine;

/// <summary>
/// Death effect of an enemy: the pooled effect object and sound, and how long it plays before the
/// enemy is removed.
/// </summary>
[System.Serializable]
public class Effect
{
    public GameObject effectObj;
    public AudioClip AC;
    public float waitTime;
}
