/*
 * Base for damage objects: it maps the side that fired the object to the single layer index it may
 * hit. Player and Pet shots aim at the enemy layer, and Enemy shots aim at the player layer.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    #region Variable
    protected Transform thisTF;
    public SelfType selfType; 
    protected int attackTargetLayer;
    #endregion

    #region Custom
    protected void SetCheckTargetLayerMask()
    {
        if (selfType == SelfType.Player|| selfType == SelfType.Pet)
            attackTargetLayer = Data.self.enemyLayer;
        else if (selfType == SelfType.Enemy)
            attackTargetLayer = Data.self.playerLayer;
    }
    #endregion

    #region Class
    public enum SelfType
    {
        Player,
        Enemy,
        Pet
    }
    #endregion
}
