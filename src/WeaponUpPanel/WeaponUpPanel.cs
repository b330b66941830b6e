using UnityEngine;

namespace WeaponUpPanel
{
    /// <summary>
    /// Weapon screen of the current hero: its weapons, tier progress, stats and power.
    /// </summary>
    public class WeaponUpPanel : MonoBehaviour
    {
        void OnEnable()
        {
            UiMgr.self.UiPos.Add(LogUiPos.WeaponUp);
            UiMgr.self.PanelAction.Add(() => close());
        }

        void OnDisable()
        {
            UiMgr.self.isFromStrong = false;
            if (UiMgr.self.UiPos.Count >= 1)
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            if (UiMgr.self.PanelAction.Count >= 1)
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }

        /// <summary>
        /// Opens the panel the normal way, not from the 'get stronger' flow.
        /// </summary>
        public void showWeaponPanelNormal()
        {
            UiMgr.self.isFromStrong = false;
            gameObject.SetActive(true);
        }

        public void close()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
        }
    }
}
