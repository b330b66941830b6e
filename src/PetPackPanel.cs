/*
 * Sells a pet pack that unlocks every locked pet. While the panel is open, play is paused through
 * TimeScaleTool, and a UiPos entry and a close delegate sit at the end of UiMgr's lists; OnDisable
 * removes both and unpauses. Sure logs the click, noting when the panel came from the win screen,
 * then buys PetBagId. The payment callback unlocks pets, saves, shows five pet rewards and
 * refreshes the pet panel.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI;

public class PetPackPanel : MonoBehaviour {
    [SerializeField]
    int PetBagId;
    public Text petPackRMBText;
    void OnEnable() {
        TimeScaleTool.SetPause(true);
        UiMgr.self.UiPos.Add(LogUiPos.PetPack);

        UiMgr.self.PanelAction.Add(delegate () {
            close();
        });
    }
    void OnDisable() {
        TimeScaleTool.SetPause(false);
        // Cleared on every close so that a later opening from elsewhere is not logged as coming
        // from the win screen.
        UiMgr.self.isFromWinPanel = false;

        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);

        if (UiMgr.self.PanelAction.Count >= 1) {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    void Start() {
        // Channels other than the two listed keep the scene's text.
        switch (Data.self.channelType) {

            case ChannelType.XiaoMi: {
                    petPackRMBText.text = "购买“宠物礼包”仅需14元，即可获得";
                }
                break;
            case ChannelType.UUC: {
                    petPackRMBText.text = "购买“宠物礼包”仅需20元，即可获得";
                }
                break;

        }
    }
    public void ShowPetBag() {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 购买礼包
    /// </summary>
    public void Sure() {
        PageLog pageLog = new PageLog();
        pageLog.type = (int)PageLogType.Click;
        pageLog.OriPage = "宠物礼包";
        pageLog.GoalPage = "立即购买";
        if (UiMgr.self.isFromWinPanel) {
            pageLog.remark = "胜利界面";
        }
        Logment.self.setPageGoto(pageLog);

        BuyPetBag();
    }

    public void BuyPetBag() {
        Payment.self.SetBuy(PetBagId, delegate () { buyAllPetBack();
            ChargeLog chargeLog = new ChargeLog(PetBagId);
            Logment.self.setCharge(chargeLog);
        });
    }
    void buyAllPetBack() {
        // Each pet at level 0 or below gains one level, so 0 becomes 1; pets already at 1 or more
        // are left as they are.
        for (int i = 0; i < Data.self.savePetLevels.Length; i++) {
            if (Data.self.savePetLevels[i] <= 0) {
                Data.self.savePetLevels[i]++;
            }
        }
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        gameObject.SetActive(false);
        // Rewards are shown for pets 0 to 4 whether or not each one was already owned.
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 1);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 2);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 3);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 4);
        UiMgr.self.achievePanel.SetHideAchieve();
        Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
        UiMgr.self.PetPanelTF.midPetCtl.showAvatar(4);
        UiMgr.self.PetPanelTF.ShowPetBagBtn();
		UiMgr.self.PetPanelTF.fight.GotoFight();
    }
    public void close() {
        gameObject.SetActive(false);
    }
}
