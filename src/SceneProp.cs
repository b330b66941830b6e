/*
 * A scene hazard that damages the player on trigger contact with an attack chosen by the current
 * enemy level. It can die on contact, or once the player has passed it by autoDeadDistance along
 * z. SetDead spawns the effect, plays the sound and then either destroys or recycles the object in
 * dead.TF, or this object if none is set, depending on whether it came from the pool.
 */
using UnityEngine;

public class SceneProp : MonoBehaviour
{
    #region Variable
    int curAttack;
    public int[] attackWithLevels = new int[5];//随角色等级的攻击力
    public bool isTriggerDead;
    public bool isAutoDead;
    public float autoDeadDistance;
    public Dead dead;
    Transform myTF;
    bool isStarted;
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        
        myTF = transform;
    }

    void OnEnable()
    {
        // On first activation Start handles setup, and later re-enables, for example from the
        // pool, refresh the attack here.
        if (isStarted) SetInit();
    }

    void Start()
    {
        isStarted = true;
        SetInit();
    }

    void SetInit()
    {
        // curEnemyLevelI must be a valid index. With the default array of 5 that means 0 to 4.
        curAttack = attackWithLevels[Data.self.curEnemyLevelI];
    }

    void Update()
    {
        if (isAutoDead && Player.self != null)
        {
            // Example: autoDeadDistance 10, prop z 50 and player z 61 give a difference of 11,
            // which is more than 10, so the prop dies. The y check keeps a player more than 100
            // units above from counting.
            if (Player.self.myTF.position.z - myTF.position.z > autoDeadDistance && Player.self.myTF.position.y - myTF.position.y <= 100)
            {
                SetDead();
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            // Damage uses the fixed curAttack with no random add and zero force.
            other.transform.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
            if (isTriggerDead)
            {
                SetDead();
            }
        }
    }
    #endregion

    #region Custom
    public void SetDead()
    {
        if (dead.EffectObj != null)
        {
            Data.self.objectPool.SetSpawn(dead.EffectObj, myTF.position, Quaternion.identity, null, true);
        }
        if (dead.AC != null)
        {
            Data.self.SetPlayEffectAC(dead.AC);
        }
        // A PoolSpawnSign on this object or a parent marks a pooled spawn, which is recycled.
        // Anything else is destroyed outright.
        if (gameObject.GetComponentInParent<PoolSpawnSign>() == null)
        {
            Destroy(dead.TF == null ? gameObject : dead.TF.gameObject);
        }
        else
        {
            Pool.SetRecycleOrDestroy(dead.TF == null ? gameObject : dead.TF.gameObject);
        }
    }
    #endregion

    #region Class
    [System.Serializable]
    public class Dead
    {
        public GameObject EffectObj;
        public AudioClip AC;
        public Transform TF;
    }
    #endregion
}
