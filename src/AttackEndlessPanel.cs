/*
 * Shows the endless-attack start dialog with a preview of the current player's role, weapon and
 * wing, and starts that chapter. Each enable rebuilds the preview and pushes a close action onto
 * UiMgr.self.PanelAction. Each disable removes the last entry, so panels must close in the reverse
 * order of opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackEndlessPanel : MonoBehaviour
{
    public Button closeBtn, startGameBtn;
    Transform roleTF;
    public Transform rolePositionTF;

    private void OnEnable()
    {
        var playerI = Data.self.curPlayerI;
        var weaponI = Data.self.savePlayers[playerI].weaponI;
        var wingI = Data.self.savePlayers[playerI].normalWingI;
        if (roleTF != null)
        {
            Destroy(roleTF.gameObject);
        }
        roleTF = UiMgr.self.CloneRole(playerI, rolePositionTF, transform);
        UiMgr.self.CloneWeapon(playerI, weaponI, roleTF, transform);
        // A negative wing index means no wing is cloned.
        if (wingI >= 0)
        {
            UiMgr.self.CloneWing(playerI, wingI, roleTF, transform);
        }

        UiMgr.self.PanelAction.Add(() =>
        {
            SetClose();
        });
    }

    private void OnDisable()
    {
        UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }

    // Start is called before the first frame update
    void Start()
    {
        closeBtn.onClick.AddListener(SetClose);
        startGameBtn.onClick.AddListener(SetStartGame);
    }
    void SetClose()
    {
        gameObject.SetActive(false);
    }
    void SetStartGame()
    {
        // The routine is started on UiMgr because it deactivates this panel, and Unity stops the
        // coroutines of an inactive object.
        UiMgr.self.SetCoroutine(StartStartGame());
    }
    IEnumerator StartStartGame()
    {
        UiMgr.self.capterPanel.gameObject.SetActive(false);
        gameObject.SetActive(false);
        yield return ChapterMgr.self.SetLoadAttackEndlessChapter();
        UiMgr.self.gamePanel.gameObject.SetActive(true);
    }
}
