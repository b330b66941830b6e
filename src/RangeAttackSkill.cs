/*
 * Deals area damage around the parent Biont every attackCd. Awake finds the parent and picks the
 * enemy or player layer mask by side, and OnEnable recalculates attack. Update then damages every
 * collider inside attackRadius with zero force, playing the hit sound and a camera shake for each
 * one.
 */
using UnityEngine;

public class RangeAttackSkill : MonoBehaviour
{
    #region Variable
    public SelfType selfType;
    Biont parentBiont;
    LayerMask attackTargetLayerMask;

    public AudioClip hitAC;
    public int attackBase;
    public int attackAddWithLevel;
    int attack;
    public float attackRadius;
    public float attackCd;
    float curAttackCdTime;
    public float weaponAttackMultiple = 1f;//武器攻击力倍数.
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        parentBiont = GetComponentInParent<Biont>();
        if (selfType == SelfType.Player)
            attackTargetLayerMask = Data.self.enemyLayerMask;
        else if (selfType == SelfType.Enemy)
            attackTargetLayerMask = Data.self.playerLayerMask;
    }

    void OnEnable()
    {
        // Example: attackBase 20, weapon 30 times 1 and attackAddWithLevel 3 at level 4 give 20 +
        // 30 + 12 = 62. The player level is indexed by Player.self.id.
        if (selfType == SelfType.Player)
            attack = attackBase + (int)(Player.self.curWeaponAttack* weaponAttackMultiple) + attackAddWithLevel * Data.self.savePlayers[Player.self.id].level;
        else if (selfType == SelfType.Enemy)
            attack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;
    }

    void Update()
    {
        // curAttackCdTime starts at 0, so the first Update after creation already strikes.
        if (curAttackCdTime <= TimeMgr.time)
        {
            curAttackCdTime = attackCd + TimeMgr.time;
            // A LayerMask bitmask is used here rather than a layer index. Each returned collider
            // is handled separately, so a Biont with several colliders on the mask is hit once per
            // collider.
            Collider[] othersCL = Physics.OverlapSphere(parentBiont.myTF.position, attackRadius, attackTargetLayerMask);
            foreach (Collider otherCL in othersCL)
            {
                otherCL.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), Vector3.zero);
                if (hitAC != null) Data.self.SetPlayEffectAC(hitAC);
                // Sound and shake play once per target, so nothing happens when the sphere is
                // empty.
                CameraMgr.self.SetShake();
            }
        }
    }

    #endregion

    #region Class
    public enum SelfType
    {
        Player,
        Enemy
    }
    #endregion
}
