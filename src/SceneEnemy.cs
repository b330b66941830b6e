/*
 * Runs an enemy with two states, Idle and Dead. It damages the player on trigger contact and takes
 * hits with knockback. On death it spawns coins and a death effect, then destroys itself. Level
 * stats come from levels at Data.self.curEnemyLevelI and are read once in Start.
 */
using System;
using UnityEngine;

public class SceneEnemy : Enemy {
    private int curHp;
    private int curAttack;

    [Serializable]
    public class LevelClass {
        public int maxHp;
        public int attack;
        public int coinNum;
    }

    public LevelClass[] levels;
    private Rigidbody myRigidbody;
    private CapsuleCollider myCC;

    public enum StateType : int {
        Idle,
        Dead
    }

    private StateType curStateType;

    public Effect deadEffect;
    private bool isWaitDead;

    public GameObject[] hurtEffectObjs;

    private Vector3 capsuleColliderCenterV3;

    private void Awake() {
        myTF = transform;
        myAnimator = GetComponentInChildren<Animator>();
        myRigidbody = GetComponent<Rigidbody>();
        myCC = GetComponent<CapsuleCollider>();
    }

    private void Start() {
        curLevelI = Data.self.curEnemyLevelI;
        curHp = levels[curLevelI].maxHp;
        curAttack = levels[curLevelI].attack;
        isWaitDead = false;
        capsuleColliderCenterV3 = myCC.center * myTF.localScale.x;
    }


    private void Update() {
        // Skips everything until Data.self exists.
        if (Data.self == null) {
            return;
        }

        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        SetCheckState();
        SetShadow();
    }

    private void OnTriggerEnter(Collider other) {
        if (curStateType == StateType.Dead) {
            return;
        }

        if (other.gameObject.layer == Data.self.playerLayer) {
            // The player's collider must carry a Player component; damage is applied with no
            // force.
            other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
        }
    }

    private void SetCheckState() {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateType) {
            case StateType.Idle:
                break;
            case StateType.Dead:
                // isWaitDead lets this run only once, after the Dead clip has fully played.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead")) {
                    isWaitDead = false;
                    SetSpawnRandomCoin(levels[curLevelI].coinNum);
                    StartCoroutine(StartSpawnEffect(deadEffect, () => { Destroy(gameObject); }));
                }

                break;
        }
    }

    private void SetState(StateType stateType) {
        myAnimator.SetInteger("StateI", (int)stateType);
        curStateType = stateType;
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit = false) {
        if (curStateType == StateType.Dead) {
            return;
        }

        curHp -= attack;
        // Knockback is applied even on the killing hit.
        myRigidbody.AddForce(force, ForceMode.Impulse);
        Player.self.SetAddCombo();
        for (var i = 0; i < hurtEffectObjs.Length; i++) {
            Data.self.objectPool.SetSpawn(hurtEffectObjs[i], bodyCenterV3);
        }

        // Both flags are set together, so the next Update can pick up the finished Dead clip.
        if (curHp <= 0) {
            isWaitDead = true;
            SetState(StateType.Dead);
        }
    }
}
