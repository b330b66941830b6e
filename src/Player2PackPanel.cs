/*
 * Sells a pack that unlocks player 2, wing 3 and pet 3, shown with a cloned model of role 2.
 * Buttons are wired in Start. Opening pauses play and pushes UiPos and PanelAction entries, which
 * closing removes. SetBuy charges product 35 only while at least one of the three items is
 * missing. Its callback raises each missing item to level 1, saves, shows rewards and, in
 * attack-endless mode, swaps the live player for player 2.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI;

public class Player2PackPanel : MonoBehaviour {
    public Button buyBtn;
    public Button closeBtn;
    public Transform playerModelPointTF;
    public Text rmbText;
    void OnEnable() {
        TimeScaleTool.SetPause(true);
        UiMgr.self.UiPos.Add(LogUiPos.Player2Pack);

        UiMgr.self.PanelAction.Add(delegate () {
            SetClose();
        });
    }
    void OnDisable() {
        TimeScaleTool.SetPause(false);
        UiMgr.self.isFromWinPanel = false;

        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        if (UiMgr.self.PanelAction.Count >= 1) {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    void Start() {
        switch (Data.self.channelType) {

            case ChannelType.XiaoMi: {
                    rmbText.text = "购买“雅塔莱斯礼包”仅需14元，即可获得";
                }
                break;
            case ChannelType.UUC: {
                    rmbText.text = "购买“雅塔莱斯礼包”仅需20元，即可获得";
                }
                break;

        }
        buyBtn.onClick.AddListener(SetBuy);
        closeBtn.onClick.AddListener(SetClose);
        Transform playerTF = UiMgr.self.CloneRole(2, playerModelPointTF, transform);
        UiMgr.self.CloneWeapon(2, 4, playerTF, transform);
        UiMgr.self.CloneWing(2, 3, playerTF, transform);
    }
    void SetBuy() {
        // If all three are already owned, the click does nothing and no payment starts.
        if (Data.self.savePlayers[2].level < 1 || Data.self.saveNormalWings[3].stageLevel < 1 || Data.self.savePetLevels[3] < 1) {
            const int id = 35;
            Payment.self.SetBuy(id, delegate () {
                // Each item is raised to 1 only if it is below 1, so anything bought earlier keeps
                // its higher level.
                if (Data.self.savePlayers[2].level < 1) {
                    Data.self.savePlayers[2].level = 1;
                }
                if (Data.self.saveNormalWings[3].stageLevel < 1) {
                    Data.self.saveNormalWings[3].stageLevel = 1;
                }
                if (Data.self.savePetLevels[3] < 1) {
                    Data.self.savePetLevels[3] = 1;
                }
                UiMgr.self.setFightingPower();
                if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
                    UiMgr.self.selectRolePanel.roles.ShowRole(2);
                }
                Data.self.SetSaveData();
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 3);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, 3);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, 2);
                UiMgr.self.achievePanel.SetHideAchieve();
                ChargeLog chargeLog = new ChargeLog(id);
                Logment.self.setCharge(chargeLog);
                // The game panel's buy button is hidden after every completed purchase.
                UiMgr.self.gamePanel.buyPlayer2Btn.gameObject.SetActive(false);
                // The swap keeps the old player's position, then updates the current player index,
                // head icon, camera target, move speed and skill cooldowns.
                if (Player.self != null && Data.self.curChapterMode == ChapterMode.AttackEndless) {

                    Vector3 pos = Player.self.transform.position;
                    Destroy(Player.self.gameObject);
                    Instantiate(Data.self.players[2], pos, Quaternion.identity);
                    Data.self.curPlayerI = 2;
                    UiMgr.self.gamePanel.SetHead(2);
                    CameraMgr.self.SetFollowTarget(Player.self.transform);
                    // Speed is the base plus the per-level bonus times the current enemy level;
                    // for example, base 5, bonus 0.5 and level 4 give 7.
                    Player.self.curMoveSpeed = Data.self.curAttackEndless.playerMoveSpeedBase + Data.self.curAttackEndless.addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
                    UiMgr.self.gamePanel.SetSkillCD();
                }

                // The panel closes itself here only inside the callback; closing without buying
                // goes through SetClose.
                gameObject.SetActive(false);
            });
        }
    }
    void SetClose() {
        gameObject.SetActive(false);
    }
}
