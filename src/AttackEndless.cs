using System;
using UnityEngine;

/// <summary>
/// Controller of the endless chapter: the waves cleared in this run and the hero's speed rule
/// (base plus a step per enemy level).
/// </summary>
public class AttackEndless : MonoBehaviour
{
    public float playerMoveSpeedBase;
    public float addPlayerMoveSpeedWithLevel;
    [NonSerialized] public int curConvertWaveNum;

    void Awake()
    {
        Data.self.curAttackEndless = this;
    }
}
