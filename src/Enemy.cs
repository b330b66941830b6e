using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the enemies: their level index, the coins they drop and their death effect.
/// </summary>
public class Enemy : Biont
{
    [NonSerialized] public int curLevelI;
    public GameObject coinObj;
    // Coins land within this distance of the body centre on x and z.
    public float coinRange = 1;

    /// <summary>
    /// The dropped coins go to the player's coins at once; the coin objects only show the drop.
    /// </summary>
    public void SetSpawnRandomCoin(int coinNum)
    {
        Data.self.saveCoin += coinNum;
        for (int i = 0; i < coinNum; i++)
        {
            Vector3 offset = new Vector3(UnityEngine.Random.Range(-coinRange, coinRange), 0, UnityEngine.Random.Range(-coinRange, coinRange));
            Data.self.objectPool.SetSpawn(coinObj, bodyCenterV3 + offset);
        }
    }

    /// <summary>
    /// Spawns the effect and plays its sound at the body centre, waits its waitTime, then calls onFinish.
    /// </summary>
    public IEnumerator StartSpawnEffect(Effect effect, Action onFinish)
    {
        if (effect.effectObj != null)
            Data.self.objectPool.SetSpawn(effect.effectObj, bodyCenterV3);
        if (effect.AC != null)
            Data.self.SetPlayEffectAC(effect.AC);
        if (effect.waitTime > 0)
            yield return new WaitForSeconds(effect.waitTime);
        onFinish();
    }
}
