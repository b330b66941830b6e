using UnityEngine;

namespace WinPanel
{
    /// <summary>
    /// Win screen; its Box rolls and grants the chapter's rewards. Winning a main chapter passes it,
    /// which unlocks the next one.
    /// </summary>
    public class WinPanel : MonoBehaviour
    {
        // The pack offered after the reward box has opened.
        public GameObject packPanel;
        // The reward box hides itself when the panel closes, so each win shows it again.
        public Box box;

        void OnEnable()
        {
            UiMgr.self.UiPos.Add(LogUiPos.Win);
            box.gameObject.SetActive(true);
            if (Data.self.curChapterMode == ChapterMode.Main && Data.self.curChapterI > Data.self.savePassChapterI)
            {
                Data.self.savePassChapterI = Data.self.curChapterI;
                Data.self.SetSaveData();
            }
        }

        void OnDisable()
        {
            if (UiMgr.self.UiPos.Count >= 1)
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        }

        public void SetShowPackPenel()
        {
            UiMgr.self.isFromWinPanel = true;
            packPanel.SetActive(true);
        }

        /// <summary>
        /// Closes the win screen and the game HUD before the jump to the boss chapter.
        /// </summary>
        public void GoBossCapter()
        {
            gameObject.SetActive(false);
            UiMgr.self.gamePanel.gameObject.SetActive(false);
        }
    }
}
