/*
 * Sells two one-time packs, held in vipItem[0] and vipItem[1], and shows two cloned role models
 * that play a random animation every few seconds and turn when dragged. Awake wires each button to
 * Payment.SetBuy, whose callback runs consumeCallBack to grant the pack, save and redraw the
 * buttons through showBtn. OnEnable pushes a UiPos entry and a close delegate onto UiMgr lists,
 * and OnDisable pops from the end, so panels must close in the reverse order they opened. Flags
 * set on purchase are read by close to refresh the role view or reset the running game.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI; using System; using UnityEngine.EventSystems; using DG.Tweening;
/// <summary>
/// 充值界面
/// </summary>
public class GiftPanel : MonoBehaviour {
    public Button superVIP; // 超级玩家
    public Button honourVIP; // 荣耀玩家
    /// <summary>
    /// Serializable so the inspector can fill vipItem. Index 0 is the super pack and index 1 the
    /// honour pack, as setSuper, setHonour and consumeCallBack read them.
    /// </summary>
    [Serializable]
    public class VipItemClass { // 充值包
        public int CoinNum; // 金币数量
        public int DiamondNum; // 钻石数量
        public int WingId; //翅膀ID
        public int CostCnt; //充值金钱
        public int SdkId; //SDK id
        public int ItemId; //物品Id
    }
    public VipItemClass[] vipItem;
    public Transform superAlreadTF;
    public Transform honourAlreadTF;
    public Transform superCostTF; //超级玩家价格tf
    public Transform superMoneyTF; //超级玩家价格tf
    public Transform honourCostTF; //荣耀玩家价格tf
    public Transform honourMoneyTF; //荣耀玩家价格tf
    public Transform[] RolePos;
    /// <summary>
    /// Holds the TimeMgr.unscaledTime of the last random animation, which Update compares against
    /// intervalTime seconds.
    /// </summary>
    private float intervalShowTime;
    public float intervalTime = 5;
    /// <summary>
    /// Filled once in Start with role 0 and role 1, which then stay as children of this panel
    /// across later openings.
    /// </summary>
    Transform[] RoleClones = new Transform[2];
    /// <summary>
    /// Set when a super or honour purchase completes. close reads them, and clears them only when
    /// the select-role panel or the game panel is active.
    /// </summary>
    bool RechargeV2, RechargeV3;
    public Text vip1RMBText, vip2RMBText;
    public GameObject vip1RMBSpecialObj, vip2RMBSpecialObj;
    Animator _animator0, _animator1;

    void Awake() {
        superVIP.onClick.AddListener(setSuper);
        honourVIP.onClick.AddListener(setHonour);
    }

    void OnEnable() {
        showBtn();
        // Reset on each opening so the first random animation plays intervalTime seconds after the
        // panel appears.
        intervalShowTime = TimeMgr.unscaledTime;


        UiMgr.self.UiPos.Add(LogUiPos.VipHonour);

        // Pushed last so that OnDisable's RemoveAt(Count - 1) removes this delegate; the UiPos
        // entry above pairs with it the same way.
        UiMgr.self.PanelAction.Add(delegate () {
            close();
        });

    }
    void Start() {
        // Only the two listed channel types get price text here; any other channel keeps the text
        // set in the scene.
        switch (Data.self.channelType) {
            case ChannelType.XiaoMi: {
                    vip1RMBText.text = "12元";
                    vip2RMBText.text = "14元";
                }
                break;
            case ChannelType.UUC: {
                    vip1RMBText.text = "18元";
                    vip2RMBText.text = "20元";
                }
                break;
        }
        // The special price objects are shown for those same two channels and hidden for all
        // others.
        if (Data.self.channelType == ChannelType.XiaoMi || Data.self.channelType == ChannelType.UUC) {
            vip1RMBSpecialObj.SetActive(true);
            vip2RMBSpecialObj.SetActive(true);
        }
        else {
            vip1RMBSpecialObj.SetActive(false);
            vip2RMBSpecialObj.SetActive(false);
        }
        // Role i gets weapon 4 and wing i + 1, so role 0 wears wing 1 and role 1 wears wing 2.
        // RolePos needs at least two entries.
        for (int i = 0; i < 2; i++) {
            RoleClones[i] = UiMgr.self.CloneRole(i, RolePos[i], transform);
            UiMgr.self.CloneWeapon(i, 4, RoleClones[i], transform);
            UiMgr.self.CloneWing(i, i + 1, RoleClones[i], transform);
        }
        // Animators are found in the clones' children and cached for showAction.
        _animator0 = RoleClones[0].GetComponentInChildren<Animator>();
        _animator1 = RoleClones[1].GetComponentInChildren<Animator>();
    }
    void OnDisable() {
        // The count checks keep an empty list from throwing when nothing was pushed.
        if (UiMgr.self.UiPos.Count >= 1) {
            UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        }
        if (UiMgr.self.PanelAction.Count >= 1) {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    void showBtn() {
        // An owned pack disables its button, shows the already-owned marker and hides both price
        // views. Otherwise exactly one price view shows: the money one on mobile and the cost one
        // elsewhere.
        if (Data.self.saveIsVip2) {
            superVIP.enabled = false;
            superAlreadTF.gameObject.SetActive(true);
            superCostTF.gameObject.SetActive(false);
            superMoneyTF.gameObject.SetActive(false);
        }
        else {
            superVIP.enabled = true;
            superAlreadTF.gameObject.SetActive(false);
            superMoneyTF.gameObject.SetActive(UiMgr.self.isMobile);
            superCostTF.gameObject.SetActive(!UiMgr.self.isMobile);
        }

        if (Data.self.saveIsVip3) {
            honourVIP.enabled = false;
            honourAlreadTF.gameObject.SetActive(true);
            honourCostTF.gameObject.SetActive(false);
            honourMoneyTF.gameObject.SetActive(false);
        }
        else {
            honourVIP.enabled = true;
            honourAlreadTF.gameObject.SetActive(false);
            honourMoneyTF.gameObject.SetActive(UiMgr.self.isMobile);
            honourCostTF.gameObject.SetActive(!UiMgr.self.isMobile);
        }

        UiMgr.self.hideGiftPanel();
    }
    /// <summary>
    /// 消费数据
    /// </summary>
    /// <param name="i"></param>
    void consumeCallBack(int i) {
        // 0 selects the super pack; any other value is treated as the honour pack.
        if (i == 0) {
            RechargeV2 = true;
            UiMgr.self.achiveVip2();
            reFreshWing(vipItem[0].WingId);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, vipItem[0].CoinNum);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, vipItem[0].DiamondNum);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, vipItem[0].WingId);
            UiMgr.self.achievePanel.SetHideAchieve();
        }
        else {
            RechargeV3 = true;
            UiMgr.self.achiveVip3();
            reFreshWing(vipItem[1].WingId);
            // The honour pack also unlocks every entry of saveIsSkills.
            for (int j = 0; j < Data.self.saveIsSkills.Length; j++) {
                Data.self.saveIsSkills[j] = true;
            }
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, vipItem[1].CoinNum);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, vipItem[1].DiamondNum);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, vipItem[1].WingId);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, 1);
            UiMgr.self.achievePanel.SetHideAchieve();
        }
        // Power is recalculated and the save written only after the grants above. showBtn then
        // switches the bought button to its owned state.
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        showBtn();
    }
    /// <summary>
    /// 超级玩家
    /// </summary>
    void setSuper() {
        int sdk = vipItem[0].SdkId;
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        // The product id is captured before the call, so the charge log in the callback records
        // the same id that was passed to SetBuy.
        Payment.self.SetBuy(sdk, delegate () {
            consumeCallBack(0);
            ChargeLog chargeLog = new ChargeLog(sdk);
            Logment.self.setCharge(chargeLog);
        });
    }
    /// <summary>
    /// 荣耀玩家 
    /// </summary>
    void setHonour() {
        int sdk = vipItem[1].SdkId;
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(sdk, delegate () {
            consumeCallBack(1);
            ChargeLog chargeLog = new ChargeLog(sdk);
            Logment.self.setCharge(chargeLog);
        });
    }
    void Update() {
        // Example: with intervalTime 5 and the last show at 10.0, the next animation fires on the
        // first frame after 15.0, and the timer restarts from that frame.
        if (TimeMgr.unscaledTime > intervalShowTime + intervalTime) {
            showAction();
            intervalShowTime = TimeMgr.unscaledTime;
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void close() {
        // Only close handles the purchase flags, not OnDisable, so hiding the panel another way
        // leaves them set.
        if (RechargeV2 || RechargeV3) {
            if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
                if (RechargeV2) {
                    UiMgr.self.selectRolePanel.roles.ShowRole(0);
                    RechargeV2 = false;
                }
                if (RechargeV3) {
                    UiMgr.self.selectRolePanel.roles.ShowRole(1);
                    RechargeV3 = false;
                }
            }
            // In a running game, a purchase hides the weapon-upgrade and death panels, restarts
            // the game background music and calls Player.SetInit.
            if (UiMgr.self.gamePanel.gameObject.activeSelf) {
                UiMgr.self.WeaponUpPanelTF.gameObject.SetActive(false);
                UiMgr.self.DeadPanelTF.gameObject.SetActive(false);

                Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
                Player.self.SetInit();
                RechargeV2 = false;
                RechargeV3 = false;
            }
        }
        Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);

        gameObject.SetActive(false);
    }
    void reFreshWing(int i) {
        // The wing list is redrawn only while the wing upgrade panel is open.
        if (UiMgr.self.wingUpPanel.gameObject.activeSelf) {
            UiMgr.self.wingUpPanel.wingselect.ShowAll(i);
            UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
        }
    }
    /// <summary>
    /// 动作生命
    /// </summary>
    void showAction() {
        // The int overload of Random.Range excludes its maximum, so each animator gets one of the
        // triggers "1" to "4", chosen independently.
        _animator0.SetTrigger(UnityEngine.Random.Range(1, 5).ToString());
        _animator1.SetTrigger(UnityEngine.Random.Range(1, 5).ToString());
    }

    float LastMousePositionX;
    /// <summary>
    /// Records the pointer's x so that SetDrag can turn the model by the horizontal movement since
    /// the previous event.
    /// </summary>
    public void SetBeginDrag(BaseEventData baseEventData) {
        LastMousePositionX = Input.mousePosition.x;
    }
    public void SetDrag(BaseEventData baseEventData) {
        float dis = Input.mousePosition.x - LastMousePositionX;
        // The model turned is the first child of the event's selected object, not taken from
        // RoleClones.
        Transform NowPlayerTF = baseEventData.selectedObject.transform.GetChild(0);
        // Killing the running tween first keeps rapid drag events from stacking rotations. A
        // 30-pixel move to the right turns the model -30 degrees about y over 0.1 s.
        NowPlayerTF.DOKill();
        NowPlayerTF.DORotate(NowPlayerTF.eulerAngles + new Vector3(0, -dis, 0), 0.1f);
        LastMousePositionX = Input.mousePosition.x;
    }
    Vector2 rotationVelocity;
}
