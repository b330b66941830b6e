using System;
using UnityEngine;

/// <summary>
/// Entry trigger of a combat zone in a main chapter. The zone the player enters becomes
/// Data.curAttackModeBegin, whose remaining waves the wave bar shows.
/// </summary>
public class AttackModeBegin : MonoBehaviour
{
    [Serializable]
    public class EnemyWaveData
    {
        // The run-progress bar ends at the first boss zone.
        public bool isBoss;
    }

    public EnemyWaveData enemyWaveData;
    [NonSerialized] public int curConvertRemainWaveNum;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
            Data.self.curAttackModeBegin = this;
    }
}
