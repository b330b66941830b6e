/*
 * Runs a pooled enemy as a state machine over Born, Move, Attack, Skill and Dead, and mirrors the
 * state to the Animator's StateI. Each Update reads the animator to end the Born, Attack, Skill
 * and Dead phases, then checks cooldowns and where the player is, starting skills or attacks
 * chosen by weight. SetReceiveAttack applies damage and knockback. It also handles death: a dying
 * boss marks the game as won and kills the nearby normal enemies. Start sums the weights once, and
 * OnEnable reinitialises the enemy on later enables.
 */
using System;
using static Tool;
using UnityEngine;
using UnityEngine.UI;

public class RunEnemy : Enemy {
    [NonSerialized] public Rigidbody myRigidbody;

    private CapsuleCollider myCapsuleCollider;
    /// <summary>
    /// The collider centre is scaled by the x scale only, then added to the position each frame to
    /// get bodyCenterV3.
    /// </summary>
    private Vector3 capsuleColliderCenterV3;

    [Serializable]
    public class LevelClass {
        public int maxHp;
        public int coinNum;
    }

    /// <summary>
    /// Indexed by Data.self.curEnemyLevelI, which must be in range.
    /// </summary>
    public LevelClass[] levels;

    private int curHp;

    [NonSerialized] public StateType curStateType;

    /// <summary>
    /// Active while moving. It is turned off on death, and when a skill starts whose
    /// curIsControlMove is false.
    /// </summary>
    public GameObject moveParentObj;

    public GameObject triggerAttackObj;

    [Serializable]
    public class Attack {
        public AttackParent attackParent;

        public int weight;
    }

    public Attack[] attacks;
    private int curAttackI;
    private int totalAttackWeight;

    public float attackCheckDistance;

    public float attackCd;
    private float curAttackCdTime;

    [Serializable]
    public class Skill {
        public SkillParent skillParent;

        public int weight;
    }

    public Skill[] skills;
    private int curSkillI;
    private int totalSkillWeight;

    public float skillCd;
    private float curSkillCdTime;

    /// <summary>
    /// Each object is spawned from the pool at bodyCenterV3 on every hit, including the killing
    /// one.
    /// </summary>
    public GameObject[] hurtEffectObjs;
    public Transform hurtSkinEffectTF;
    /// <summary>
    /// Multiplies every incoming attack before it is shown and subtracted.
    /// </summary>
    public float hurtMultiple = 1;

    /// <summary>
    /// Cleared in OnDisable, so a reused enemy is only a boss if it is set again before enabling.
    /// </summary>
    [NonSerialized] public bool isBoss;
    public Transform bossSkinEffectTF;

    public bool isFlyEnemy;

    public enum IgnoreForceType {
        None,
        IgnoreV3,
        IgnoreY
    }

    /// <summary>
    /// IgnoreV3 drops the knockback and IgnoreY keeps only its horizontal part. The hurt type
    /// applies while hp stays above 0; the dead type applies on the killing hit.
    /// </summary>
    public IgnoreForceType hurtIgnoreForceType;
    public IgnoreForceType deadIgnoreForceType;

    public Effect deadEffect;

    private bool isWaitDead;

    /// <summary>
    /// Order matters, because the int value is written to the Animator's StateI.
    /// </summary>
    public enum StateType {
        Move,
        Dead,
        Attack,
        Hurt,
        Skill,
        Born
    }

    /// <summary>
    /// OnEnable runs before Start on the first enable. This flag makes that first SetInit come from
    /// Start, after the weights and collider centre are set, and later ones from OnEnable.
    /// </summary>
    private bool isStarted;

    private void Awake() {
        myTF = transform;
        myRigidbody = GetComponent<Rigidbody>();
        myAnimator = GetComponentInChildren<Animator>();
        myCapsuleCollider = GetComponent<CapsuleCollider>();
        // Moving, skill and attack objects start hidden; SetState turns them on as needed.
        moveParentObj.SetActive(false);
        for (var i = 0; i < skills.Length; i++) {
            skills[i].skillParent.gameObject.SetActive(false);
        }

        for (var i = 0; i < attacks.Length; i++) {
            attacks[i].attackParent.gameObject.SetActive(false);
        }
    }

    private void OnEnable() {
        if (isStarted) {
            SetInit();
        }
    }

    private void OnDisable() {
        isBoss = false;
    }

    private void Start() {
        // Weights are summed only here, so changing the skills or attacks arrays at runtime leaves
        // the totals stale.
        capsuleColliderCenterV3 = myCapsuleCollider.center * myTF.localScale.x;
        for (var i = 0; i < skills.Length; i++) {
            totalSkillWeight += skills[i].weight;
        }

        for (var i = 0; i < attacks.Length; i++) {
            totalAttackWeight += attacks[i].weight;
        }

        isStarted = true;
        SetInit();
    }

    private void SetInit() {
        if (bossSkinEffectTF != null) {
            bossSkinEffectTF.gameObject.SetActive(isBoss);
        }

        if (isBoss) {
            SetState(StateType.Born);
        } else {
            SetState(StateType.Move);
        }

        isDead = false;
        curLevelI = Data.self.curEnemyLevelI;
        curHp = levels[curLevelI].maxHp;
        // Counts this enemy as active; SetReceiveAttack decrements it on death.
        Data.self.curAttackModeEnemyNum++;
        // A boss's first enable comes before this, so its bar is filled here, once its hp is set.
        if (isBoss) {
            SetUiBossHP();
        }
        if (isFlyEnemy) {
            // Flying enemies stay kinematic until killed, when SetReceiveAttack lets physics take
            // over.
            myRigidbody.isKinematic = true;
        } else {
            myRigidbody.velocity = Vector3.zero;
        }

        // The first skill cannot start until skillCd has passed since this init.
        curSkillCdTime = skillCd + TimeMgr.time;
        if (triggerAttackObj != null) {
            triggerAttackObj.SetActive(true);
        }
    }

    private void Update() {
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        SetCheckAnimState();
        SetShadow();
        SetCheckData();
    }

    private void SetCheckData() {
        if (curStateType != StateType.Dead) {
            // Skills are checked first. Once the state leaves Move, the attack check below is
            // skipped in the same frame.
            if (curStateType == StateType.Move && skills.Length > 0 && curSkillCdTime <= TimeMgr.time) {
                SetState(StateType.Skill);
            }

            if (curStateType == StateType.Move && attacks.Length > 0 && curAttackCdTime <= TimeMgr.time) {
                // Only attacks when a player collider is within attackCheckDistance and less than
                // 90 degrees from the facing direction.
                var playerLayerAllObjs = Physics.OverlapSphere(myTF.position, attackCheckDistance, Data.self.playerLayerMask);
                foreach (var item in playerLayerAllObjs) {
                    // Only players inside the forward half-space, under 90 degrees from facing,
                    // trigger an attack, and the first one found starts the only attack.
                    if (Vector3.Angle(item.transform.position - myTF.position, myTF.forward) < 90) {
                        SetState(StateType.Attack);
                        break;
                    }
                }
            }

            // Counts down the hit flash started by SetHurtSkinEffect and hides it after 0.15 s.
            if (curHurtSkinEffectTime > 0) {
                curHurtSkinEffectTime -= TimeMgr.deltaTime;
                if (curHurtSkinEffectTime <= 0) {
                    hurtSkinEffectTF.gameObject.SetActive(false);
                }
            }
        }
    }


    private void SetCheckAnimState() {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateType) {
            case StateType.Born:
                // Born plays on unscaled time. Once the Born clip has fully played, normal time
                // resumes and the enemy starts moving.
                if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Born")) {
                    myAnimator.updateMode = AnimatorUpdateMode.Normal;
                    SetState(StateType.Move);
                }

                break;
            case StateType.Skill:
                // Skill and attack objects deactivate themselves when done, and that is what ends
                // these states.
                if (!skills[curSkillI].skillParent.myObj.activeSelf) {
                    SetState(StateType.Move);
                }

                break;
            case StateType.Attack:
                if (!attacks[curAttackI].attackParent.myObj.activeSelf) {
                    SetState(StateType.Move);
                }

                break;
            case StateType.Dead:
                // isWaitDead makes this run once. Coins spawn, then the death effect plays, then
                // the object goes back to the pool, with a boss also calling the player's win.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead")) {
                    isWaitDead = false;
                    SetSpawnRandomCoin(levels[curLevelI].coinNum);
                    StartCoroutine(StartSpawnEffect(deadEffect, () => {
                        if (isBoss) {
                            Player.self.SetWinState();
                        }

                        Pool.SetRecycleOrDestroy(gameObject);
                    }));
                }

                break;
        }
    }

    private void SetState(StateType stateType) {
        switch (stateType) {
            case StateType.Born:
                myAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
                break;
            case StateType.Move:
                moveParentObj.SetActive(true);
                myAnimator.SetFloat("Forward", 1);
                break;
            case StateType.Attack:
                // The cooldown starts when the attack begins, not when it ends.
                curAttackCdTime = attackCd + TimeMgr.time;
                SetSelectAttack();
                myAnimator.SetInteger("AttackI", curAttackI);
                attacks[curAttackI].attackParent.gameObject.SetActive(true);
                break;
            case StateType.Skill:
                // The skill is picked first, so the move decision uses the skill about to play.
                SetSelectSkill();
                if (!skills[curSkillI].skillParent.curIsControlMove) {
                    moveParentObj.SetActive(false);
                }

                curSkillCdTime = skillCd + TimeMgr.time;
                myAnimator.SetInteger("SkillI", curSkillI);
                skills[curSkillI].skillParent.gameObject.SetActive(true);
                break;
            case StateType.Dead:
                moveParentObj.SetActive(false);
                isWaitDead = true;
                break;
        }

        // Every state change, including those without a case, updates StateI and curStateType.
        myAnimator.SetInteger("StateI", (int)stateType);
        curStateType = stateType;
    }

    private void SetSelectSkill() {
        // Weighted pick. With weights 3 and 1 the roll is 0 to 3: rolls 0 to 2 choose skill 0, and
        // a roll of 3 drops to 0 after subtracting 3, choosing skill 1. If all weights are 0,
        // nothing matches and the previous curSkillI stays.
        var randomWeight = UnityEngine.Random.Range(0, totalSkillWeight);
        for (var i = 0; i < skills.Length; i++) {
            if (skills[i].weight > randomWeight) {
                curSkillI = i;
                break;
            }

            randomWeight -= skills[i].weight;
        }
    }

    private void SetSelectAttack() {
        var randomWeight = UnityEngine.Random.Range(0, totalAttackWeight);
        for (var i = 0; i < attacks.Length; i++) {
            if (attacks[i].weight > randomWeight) {
                curAttackI = i;
                break;
            }

            randomWeight -= attacks[i].weight;
        }
    }

    /// <summary>
    /// Returns at once when dead, so later hits neither count combo nor move the body.
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit = false) {
        if (curStateType == StateType.Dead) {
            return;
        }

        Player.self.SetAddCombo();
        attack = (int)(attack * hurtMultiple);
        // Hits of 9999 or more show no damage number.
        if (attack < 9999) {
            if (isCrit) {
                Data.self.uiPool.SetSpawn(Data.self.uiCritHurtNumObj, bodyCenterV3).GetComponent<UINumber>().SetImaNum(attack);
            } else {
                Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3).GetComponent<UINumber>().SetImaNum(attack);
            }
        }

        // Hp can go below zero on an overkill hit.
        curHp -= attack;
        if (isBoss) {
            SetUiBossHP();
        }

        for (var i = 0; i < hurtEffectObjs.Length; i++) {
            Data.self.objectPool.SetSpawn(hurtEffectObjs[i], bodyCenterV3);
        }

        IgnoreForceType ignoreForceType;
        if (curHp > 0) {
            ignoreForceType = hurtIgnoreForceType;
            SetHurtSkinEffect();
        } else {
            ignoreForceType = deadIgnoreForceType;
            if (isFlyEnemy) {
                myRigidbody.isKinematic = false;
            }

            SetState(StateType.Dead);
            Data.self.curAttackModeEnemyNum--;
            if (isBoss) {
                UiMgr.self.gamePanel.SetShowKillBoss();
                Data.self.isGameWin = true;
                // Every collider tagged NormalEnemy within 50 units of the player gets
                // int.MaxValue damage with no force.
                var hits = Physics.OverlapSphere(Player.self.myTF.position, 50, Data.self.enemyLayerMask);
                for (int i = 0; i < hits.Length; i++) {
                    if (hits[i].CompareTag("NormalEnemy")) {
                        hits[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                    }
                }
            }

            if (triggerAttackObj != null) {
                triggerAttackObj.SetActive(false);
            }
        }

        // The force is applied after the state change, so a killing hit can still push the body.
        if (ignoreForceType != IgnoreForceType.IgnoreV3) {
            if (ignoreForceType == IgnoreForceType.IgnoreY) {
                force.y = 0;
            }

            myRigidbody.AddForce(force, ForceMode.Impulse);
        }
    }

    public void SetUiBossHP() {
        // Sends hp as a fraction of max for the boss bar, so 250 of 1000 shows 0.25.
        UiMgr.self.gamePanel.setShowBossHp((float) curHp / levels[curLevelI].maxHp);
    }

    private float curHurtSkinEffectTime;

    /// <summary>
    /// Only the first hit switches the flash object on; later hits just restart the 0.15 s timer.
    /// </summary>
    private void SetHurtSkinEffect() {
        if (curHurtSkinEffectTime <= 0) {
            hurtSkinEffectTF.gameObject.SetActive(true);
            curHurtSkinEffectTime = 0.15f;
        } else {
            curHurtSkinEffectTime = 0.15f;
        }
    }
}
