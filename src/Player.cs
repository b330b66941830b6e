using System;
using UnityEngine;

/// <summary>
/// The hero the player runs with. The prefab (an entry of Data.players) holds the hero's base hp
/// and weapon table; the live copy is Player.self. The animator's StateI follows StateType's
/// numeric order, as the enemies' does.
/// </summary>
public class Player : Biont
{
    public static Player self;

    public enum StateType
    {
        Run,
        AttackStart,
        Attack,
        Skill,
        Dead,
        Win
    }

    [Serializable]
    public class Weapon
    {
        public int attackBase;
        public int attackAddWithLevel;
        public float critRateBase;
        public float critRateAddWithLevel;
    }

    // Hero index into Data.savePlayers.
    public int id;
    public int maxHpBase;
    public int maxHpAddWithLevel;
    public Weapon[] weapons;
    public float winPanelDelay = 2;
    // Run speed (a hero that Player2PackPanel brings into the endless chapter gets that chapter's rule).
    public float moveSpeed;
    // The hero's attack (a RangeAttackSkill), active while it fights.
    public GameObject attackObj;

    [NonSerialized] public StateType curStateType;
    [NonSerialized] public bool curIsDisControl;
    [NonSerialized] public bool curIsCollideGround;
    [NonSerialized] public float curMoveSpeed;
    [NonSerialized] public float curWeaponAttack;
    [NonSerialized] public int curMaxHp, curHp, curComboNum, curDefense;

    Rigidbody myRigidbody;

    void Awake()
    {
        // Set here, so a copy made by Instantiate is Player.self as soon as the call returns.
        self = this;
        myTF = transform;
        myAnimator = GetComponentInChildren<Animator>();
        myRigidbody = GetComponent<Rigidbody>();
        curMoveSpeed = moveSpeed;
    }

    void Start()
    {
        SetInit();
    }

    void Update()
    {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        RaycastHit hit;
        // The pivot is at the feet: ground within a tenth of a unit below them counts.
        curIsCollideGround = Physics.Raycast(myTF.position + Vector3.up, Vector3.down, out hit, 1.1f, Data.self.sceneLayerMask);
        if (curStateType == StateType.Run && !curIsDisControl && Data.self.curGameMode == GameMode.Run)
            myTF.Translate(Vector3.forward * curMoveSpeed * TimeMgr.deltaTime);
        // The combat-zone entry pose ends with its clip; the hero fights until the zone sets Run again.
        if (curStateType == StateType.AttackStart && curAnimatorStateInfo.IsName("AttackStart") && curAnimatorStateInfo.normalizedTime >= 1)
            SetState(StateType.Attack);
        else if (curStateType == StateType.Attack && Data.self.curGameMode == GameMode.Run)
            SetState(StateType.Run);
    }

    /// <summary>
    /// Starts or revives the hero: full hp and defence as the stat panels sum them (level, equipped
    /// wing, carried pet), the attack of its weapon's tier step, control back, and the state of the
    /// current game mode.
    /// </summary>
    public void SetInit()
    {
        var save = Data.self.savePlayers[id];
        float[] property = UiMgr.self.GetPlayerProperty(id);
        curMaxHp = (int)property[0];
        curDefense = (int)property[3];
        curHp = curMaxHp;
        curWeaponAttack = UiMgr.self.getWeaponProperty(id, save.weaponI, save.weaponsLevel, true)[0];
        curComboNum = 0;
        isDead = false;
        Data.self.isGameOver = false;
        curIsDisControl = false;
        SetState(Data.self.curGameMode == GameMode.RunAttack ? StateType.Attack : StateType.Run);
    }

    void SetState(StateType stateType)
    {
        if (attackObj != null)
            attackObj.SetActive(stateType == StateType.Attack);
        myAnimator.SetInteger("StateI", (int)stateType);
        curStateType = stateType;
    }

    /// <summary>
    /// Defence takes its value off each hit, which still costs at least 1 hp (every hit is at least 1,
    /// as Tool.GetAddRandom makes it; a hit below the defence must not heal). A hit at zero hp or
    /// below ends the run and opens the death panel, where the hero can be revived.
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit)
    {
        if (isDead || curStateType == StateType.Win)
            return;
        curHp -= Math.Max(1, attack - curDefense);
        myRigidbody.AddForce(force, ForceMode.Impulse);
        if (curHp <= 0)
        {
            isDead = true;
            Data.self.isGameOver = true;
            SetState(StateType.Dead);
            UiMgr.self.DeadPanelTF.gameObject.SetActive(true);
        }
    }

    public void SetRecoverHp(float hp)
    {
        if (isDead)
            return;
        curHp = Math.Min(curMaxHp, curHp + (int)hp);
    }

    public void SetAddCombo()
    {
        curComboNum++;
    }

    public void SetAttackStartState()
    {
        SetState(StateType.AttackStart);
    }

    /// <summary>
    /// The level is won: control stops and the win panel opens after winPanelDelay seconds.
    /// </summary>
    public void SetWinState()
    {
        if (curStateType == StateType.Win)
            return;
        curIsDisControl = true;
        SetState(StateType.Win);
        Tool.SetCoroutine(this, () => UiMgr.self.winPanel.gameObject.SetActive(true), winPanelDelay);
    }
}
