using UnityEngine;
using static Tool;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One-time tutorial trigger. Tutorials are ordered by index, and any index at or below the saved
/// one is skipped.
/// </summary>
public class GameTeach : MonoBehaviour {
    
    public int gameTeachI;
    
    public bool isStartGameTeach;
    
    public float WaitTime;

    private void OnTriggerEnter(Collider other) {
        
        if (Data.self.saveGameTeachI >= gameTeachI) {
            return;
        }
        if (other.gameObject.layer == Data.self.playerLayer) {
            if (WaitTime > 0) {
                Tool.SetCoroutine(Data.self, () => {
                    SetTeach();
                }, WaitTime);
            } else {
                SetTeach();
            }
            // The trigger is destroyed on the player's first contact, once it has not yet been
            // seen; anything else passes through it.
            Destroy(gameObject);
        }
    }

    void SetTeach() {
        if (isStartGameTeach) {
            UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Game);
        } else {
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Game);
        }
        // Progress is saved only when the tutorial actually starts, after any delay.
        Data.self.saveGameTeachI = gameTeachI;

    }
}
