/*
 * Sells a pack featuring role 1, shown as a cloned model with weapon 4 and wing 2. Opening pauses
 * play and pushes a UiPos entry and a close delegate; closing undoes all three. Sure logs the
 * click and buys LavaBagId. The callback hides the chapter screen's pack button when that screen
 * was the page beneath, closes the panel and hands the grant to shopPanel.pack.PayBuyPack.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI;

public class Player1PackPanel : MonoBehaviour {
    public Transform RolePos;
    Transform RoleTF;

    public Button closeBtn;
    public int LavaBagId;
    public Text rmbText;
    void OnEnable() {
        TimeScaleTool.SetPause(true);
        UiMgr.self.UiPos.Add(LogUiPos.Player1Pack);

        UiMgr.self.PanelAction.Add(delegate () {
            SetClose();
        });
    }
    void OnDisable() {
        TimeScaleTool.SetPause(false);
        UiMgr.self.isFromWinPanel = false;

        // Removes from the end without a count check, so the entry pushed in OnEnable must still
        // be last.
        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);

        UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }
    void Start() {
        switch (Data.self.channelType) {


            case ChannelType.XiaoMi: {
                    rmbText.text = "购买“拿瓦礼包”仅需14元，即可获得";
                }
                break;
            case ChannelType.UUC: {
                    rmbText.text = "购买“拿瓦礼包”仅需20元，即可获得";
                }
                break;
            default: break;

        }
        // The listener and model are set up in Start, so they are added only once even if the
        // panel is reopened.
        closeBtn.onClick.AddListener(SetClose);
        RoleTF = UiMgr.self.CloneRole(1, RolePos, transform);
        UiMgr.self.CloneWeapon(1, 4, RoleTF, transform);
        UiMgr.self.CloneWing(1, 2, RoleTF, transform);
    }
    /// <summary>
    /// 购买礼包
    /// </summary>
    public void Sure() {
        PageLog pageLog = new PageLog();
        pageLog.type = (int)PageLogType.Click;
        pageLog.OriPage = "拿瓦礼包";
        pageLog.GoalPage = "立即购买";
        if (UiMgr.self.isFromWinPanel) {
            pageLog.remark = "胜利界面";
        }
        Logment.self.setPageGoto(pageLog);

        BuyLavaBag();
    }
    void BuyLavaBag() {
        // The page under this panel's own UiPos entry is read at click time, before the purchase,
        // and the callback compares that value.
        int wasLogPageID = (int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count - 2];
        Payment.self.SetBuy(LavaBagId, delegate () {
            if (wasLogPageID == (int)LogUiPos.SelectCapter) {
                UiMgr.self.capterPanel.LavaBagBtn.gameObject.SetActive(false);
            }
            // The panel closes before PayBuyPack runs, so OnDisable has already popped this
            // panel's entries when the pack is granted.
            gameObject.SetActive(false);
            UiMgr.self.shopPanel.pack.PayBuyPack();

            ChargeLog chargeLog = new ChargeLog(LavaBagId);
            Logment.self.setCharge(chargeLog);
        });
    }
    public void SetClose() {
        gameObject.SetActive(false);
    }
}
