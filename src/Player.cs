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

    [NonSerialized] public StateType curStateType;
    [NonSerialized] public bool curIsDisControl;
    [NonSerialized] public bool curIsCollideGround;
    [NonSerialized] public float curMoveSpeed;
    [NonSerialized] public float curWeaponAttack;
    [NonSerialized] public int curMaxHp, curHp, curComboNum;

    Rigidbody myRigidbody;

    void Awake()
    {
        // Set here, so a copy made by Instantiate is Player.self as soon as the call returns.
        self = this;
        myTF = transform;
        myAnimator = GetComponentInChildren<Animator>();
        myRigidbody = GetComponent<Rigidbody>();
    }

    void Start()
    {
        SetInit();
    }

    void Update()
    {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        // The combat-zone entry pose ends with its clip; the hero fights until the zone sets Run again.
        if (curStateType == StateType.AttackStart && curAnimatorStateInfo.IsName("AttackStart") && curAnimatorStateInfo.normalizedTime >= 1)
            SetState(StateType.Attack);
        else if (curStateType == StateType.Attack && Data.self.curGameMode == GameMode.Run)
            SetState(StateType.Run);
    }

    /// <summary>
    /// Starts or revives the hero: full hp for its level, the attack of its weapon's tier step,
    /// control back, and the state of the current game mode.
    /// </summary>
    public void SetInit()
    {
        var save = Data.self.savePlayers[id];
        curMaxHp = maxHpBase + maxHpAddWithLevel * save.level;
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
        myAnimator.SetInteger("StateI", (int)stateType);
        curStateType = stateType;
    }

    /// <summary>
    /// A hit at zero hp or below ends the run and opens the death panel, where the hero can be revived.
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit)
    {
        if (isDead || curStateType == StateType.Win)
            return;
        curHp -= attack;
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
