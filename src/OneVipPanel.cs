/*
 * Offers a single-purchase VIP with a cloned role model and an optional continue-playing button.
 * showOneVip opens the panel and may set the goPlay callback. buyOneVip passes OneVipId to
 * Payment.SetBuy, whose callback grants the rewards, saves and closes the panel. OnEnable pushes a
 * close delegate onto UiMgr.PanelAction, and OnDisable pops the last entry.
 */
using UnityEngine;using System; using UnityEngine.UI;
public class OneVipPanel : MonoBehaviour {

    [NonSerialized]
    public Action goPlay;
    public Transform[] BuyGetImg;
    public Button goOnPlayBtn;
    public Transform RolePos;

    Transform RoleTF;

    [SerializeField]
    int OneVipId;

    /// <summary>
    /// The role model is cloned once, in Awake: role 0 with wing 0.
    /// </summary>
    void Awake() {
        RoleTF = UiMgr.self.CloneRole(0, RolePos, transform);
        UiMgr.self.CloneWing(0, 0, RoleTF, transform);
    }
    void OnEnable() {
        showBtnImg();
        UiMgr.self.PanelAction.Add(delegate() {
            closeOneVipPanel();
        });
      
    }
    void OnDisable() {
        if (UiMgr.self.PanelAction.Count >= 1) {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    /// <summary>
    /// A null act keeps the previously stored goPlay, so goToPlay may run a callback from an
    /// earlier showing.
    /// </summary>
    public void showOneVip(bool isShowGoOnPlay = false, Action act = null) {
        gameObject.SetActive(true);
        goOnPlayBtn.gameObject.SetActive(isShowGoOnPlay);
        if (act != null) {
            goPlay = act;
        }
    }
    /// <summary>
    /// 购买VIP
    /// </summary>
    public void buyOneVip() {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(OneVipId, delegate () { oneVipCallBack(); 
            ChargeLog chargeLog = new ChargeLog(OneVipId);
            Logment.self.setCharge(chargeLog);
        });
    }
    /// <summary>
    /// 一次性VIP成功回调函数
    /// </summary>
    void oneVipCallBack() {
        // achiveVip1 runs before setFightingPower and SetSaveData so the new state is counted and
        // saved. The reward amounts below are fixed in code.
        UiMgr.self.achiveVip1();
        if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        UiMgr.self.selectRolePanel.showOneVipBtn();
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 20);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 2000);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Shield, 3);

        UiMgr.self.achievePanel.SetHideAchieve();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示按钮
    /// </summary>
    void showBtnImg() {
        // BuyGetImg needs two entries: index 0 shows when not on mobile, index 1 on mobile.
        BuyGetImg[0].gameObject.SetActive(!UiMgr.self.isMobile);
        BuyGetImg[1].gameObject.SetActive(UiMgr.self.isMobile);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void closeOneVipPanel() {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 继续游戏 
    /// </summary>
    public void goToPlay() {
        if (goPlay != null) {
            goPlay();
        }
        gameObject.SetActive(false);
    }
}
