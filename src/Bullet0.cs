/*
 * A projectile or damage volume that works through a trigger BoxCollider. Awake caches the
 * transform and the target layer. Start, and every later OnEnable when the object comes back from
 * the pool, runs SetInit, which works out the attack value, schedules when the collider opens and
 * closes, and sets the auto-destroy deadline. Update moves the object forward, runs the Loop
 * damage window and checks the deadline. Both trigger callbacks hand off to SetTriggerOperate,
 * which either damages a target on the attack layer or reacts to scene geometry.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class Bullet0 : Bullet
{
    #region Variable
    BoxCollider myBoxCollider;
    public bool isAutoDestroy;
    [KV.EditorTool.VisibilityWithBool ("isAutoDestroy", true)]
    public float autoDestroyDelayTime;
    float curAutoDestroyDelayTime;
    [KV.EditorTool.VisibilityWithBool ("isAttackOneHp", false)]
    public float weaponAttackMultiple =1;//武器攻击力倍数.
    public bool isCameraShake;//是否产生震屏.
    public AudioClip bornAC;
    public AudioClip hitBiontAC;
    public GameObject hitBiontEffectObj;
    public bool isAttackOneHp;
    [KV.EditorTool.VisibilityWithBool ("isAttackOneHp", false)]
    public int attackBase;
    [KV.EditorTool.VisibilityWithBool ("isAttackOneHp", false)]
    public int attackAddWithLevel;
    int attack;
    public bool isPenetrateTarget;//是否穿透
    public SceneAffectMode sceneAffectMode;
    public AttackMode attackMode;
    [KV.EditorTool.VisibilityWithEnum ("attackMode", true, new int[] { (int)AttackMode.Loop })]
    public float attackCd;
    public float triggerDelayTime;
    [KV.EditorTool.VisibilityWithEnum ("attackMode", false, new int[] { (int)AttackMode.Once })]
    public bool isAutoStopTrigger;
    [KV.EditorTool.VisibilityWithBoolAndEnum ("isAutoStopTrigger", true, "attackMode", false, new int[] { (int)AttackMode.Once })]
    public float autoStopTriggerTime;
    float curAttackCdTime;
    bool curIsPauseAttack;
    float curAttackFixedTime;
    public float speed;
    float curSpeed;
    public ForceType forceType;
    public Vector3 forceV3;
    public GameObject destroyEffectObj;
    bool isStarted;
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// These are editor defaults. Unity only reports trigger contacts when one of the two colliders
    /// has a Rigidbody, and gravity is off so the object flies straight.
    /// </summary>
    void Reset()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        if (GetComponent<Rigidbody>() == null) gameObject.AddComponent<Rigidbody>();
        GetComponent<Rigidbody>().useGravity = false;
    }

    void Awake()
    {
        thisTF = transform;
        myBoxCollider = GetComponent<BoxCollider>();
        SetCheckTargetLayerMask();
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so isStarted skips it then and Start does
    /// the setup. Later re-enables reinitialise here.
    /// </summary>
    void OnEnable()
    {
        if (isStarted) SetInit();
    }

    void Start()
    {
        isStarted = true;
        SetInit();
    }

    void SetInit()
    {
        if (bornAC != null) Data.self.SetPlayEffectAC(bornAC);
        // isAttackOneHp fixes damage at 1 and ignores every level and weapon term.
        if (isAttackOneHp)
        {
            attack = 1;
        }
        else
        {
            if (selfType == SelfType.Player)
            {
                // Example: attackBase 10, attackAddWithLevel 2, level 5, curWeaponAttack 30 and
                // multiple 1.5 give 10 + 10 + (int)45 = 65. The cast truncates the weapon part.
                attack = attackBase + attackAddWithLevel * Data.self.savePlayers[Data.self.curPlayerI].level + (int)(Player.self.curWeaponAttack * weaponAttackMultiple);
            }
            else if (selfType == SelfType.Enemy)
            {
                attack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;
            }
            else if (selfType == SelfType.Pet)
            {
                attack = attackBase + attackAddWithLevel * Data.self.savePetLevels[Data.self.curPetI];
            }
           
        }
             
        // With a delay, the collider stays off until triggerDelayTime has passed. In Once mode the
        // collider is switched on and a further call without a delay argument schedules it off
        // again, so contact happens only in that short window.
        if (triggerDelayTime > 0)
        {
            myBoxCollider.enabled = false;
            Tool.SetCoroutine(this, () =>
            {
                myBoxCollider.enabled = true;
                if (attackMode == AttackMode.Once) Tool.SetCoroutine(this, () => myBoxCollider.enabled = false);
            }, triggerDelayTime);
        }
        else
        {
            myBoxCollider.enabled = true;
            if (attackMode == AttackMode.Once) Tool.SetCoroutine(this, () => myBoxCollider.enabled = false);
        }

        // This timer counts from init, independently of triggerDelayTime. If autoStopTriggerTime
        // is shorter than the delay, the delayed enable turns the collider back on afterwards.
        if (isAutoStopTrigger)
            Tool.SetCoroutine(this, () => myBoxCollider.enabled = false, autoStopTriggerTime);

        // The deadline is an absolute TimeMgr time. Update only checks it when isAutoDestroy is
        // set.
        curAutoDestroyDelayTime = autoDestroyDelayTime + TimeMgr.time;
        // Loop mode begins paused. Update opens the attack once per attackCd and closes it after the
        // next physics step, so only that step's OnTriggerStay deals damage.
        if (attackMode == AttackMode.Loop) curIsPauseAttack = true;
        else curIsPauseAttack = false;

        curSpeed = speed;
    }

    void Update()
    {
        // Translate uses local space by default, so the object travels along its own forward axis
        // at speed units per TimeMgr second.
        if (curSpeed != 0) thisTF.Translate(Vector3.forward * curSpeed * TimeMgr.deltaTime);
        if (attackMode == AttackMode.Loop)
        {
            // curAttackCdTime starts at 0 on a new instance, so the first Update opens a window at
            // once. Each opening pushes the next one attackCd later.
            if (curAttackCdTime <= TimeMgr.time)
            {
                curAttackCdTime = attackCd + TimeMgr.time;
                curIsPauseAttack = false;
                // Time.fixedTime only advances when a physics step runs. Once it is above the
                // stored value, a FixedUpdate, and with it OnTriggerStay, has happened since the
                // window opened.
                curAttackFixedTime = Time.fixedTime;
            }
            else if (Time.fixedTime > curAttackFixedTime)
            {
                curIsPauseAttack = true;
            }
        }
        // Expiry recycles through the pool, and the destroy effect is spawned first at the current
        // position.
        if (isAutoDestroy)
        {
            if (curAutoDestroyDelayTime <= TimeMgr.time)
            {
                if (destroyEffectObj != null)
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity, null, true);
                Pool.SetRecycleOrDestroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Only Loop mode deals damage on stay, and only while its window is open. This is how one hit
    /// per attackCd is enforced for every overlapping target.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (attackMode != AttackMode.Loop || curIsPauseAttack) return;
        SetTriggerOperate(other.gameObject);
    }

    /// <summary>
    /// Once and Collider modes hit on entry, so each object entering the collider is hit once per
    /// entry while the collider is enabled.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (attackMode == AttackMode.Loop) return;
        SetTriggerOperate(other.gameObject);
    }
#endregion

#region Custom
    /// <summary>
    /// The layer is compared by index, not by mask. The target must have a Biont component, and the
    /// damage goes through Tool.GetAddRandom with the force from GetForceV3.
    /// </summary>
    void SetTriggerOperate(GameObject other)
    {
        if (other.layer == attackTargetLayer)
        {
            other.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), GetForceV3());
            if (hitBiontAC != null)
                Data.self.SetPlayEffectAC(hitBiontAC);
            if (hitBiontEffectObj != null)
                Data.self.objectPool.SetSpawn(hitBiontEffectObj, other.transform.position, Quaternion.identity, null, true);
            // A non-penetrating object is removed on its first target hit. A penetrating one keeps
            // flying and can hit more targets.
            if (!isPenetrateTarget)
            {
                if (destroyEffectObj != null)
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity, null, true);
                Pool.SetRecycleOrDestroy(gameObject);
            }
        }
        else if (other.layer == Data.self.sceneLayer && sceneAffectMode != SceneAffectMode.Null)
        {
            // Scene hits matter only when sceneAffectMode is not Null. Destroy removes the object
            // and Stay only zeroes curSpeed, so the collider keeps working where the object
            // stopped.
            if (sceneAffectMode == SceneAffectMode.Destroy)
            {
                if (destroyEffectObj != null)
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity, null, true);
                Pool.SetRecycleOrDestroy(gameObject);
            }
            else if (sceneAffectMode == SceneAffectMode.Stay)
            {
                curSpeed = 0;
            }
            // The camera shakes only on scene contact, never on target hits, and it still runs
            // after the Destroy branch has queued the recycle.
            if (isCameraShake)
                CameraMgr.self.SetShake();
        }
    }

    /// <summary>
    /// RelativeWorld falls through to default and returns forceV3 unchanged. RelativeSelf rotates
    /// it into the object's facing.
    /// </summary>
    Vector3 GetForceV3()
    {
        switch (forceType)
        {
            case ForceType.RelativeSelf:
                return thisTF.TransformDirection(forceV3);
            case ForceType.RandomZ:
                // RandomZ keeps x and y and picks z in a symmetric band. For example, forceV3 (0,
                // 2, 5) gives z between -5 and 5.
                return new Vector3(forceV3.x, forceV3.y, Random.Range(-forceV3.z, forceV3.z));
            default:
                return forceV3;
        }
    }
    #endregion

    #region Class
    /// <summary>
    /// Once opens the collider briefly, Loop deals periodic damage through OnTriggerStay, and
    /// Collider hits on every entry for as long as the collider is on.
    /// </summary>
    public enum AttackMode
    {
        Once,
        Loop,
        Collider
    }
    public enum ForceType
    {
        RelativeWorld,
        RelativeSelf,
        RandomZ
    }
    public enum SceneAffectMode
    {
        Null,
        Destroy,
        Stay
    }
    #endregion
}
