using UnityEngine;

namespace WingUpPanel
{
    /// <summary>
    /// Wing screen: the wing selector, the hero and pet preview, and the chosen wing's level, power
    /// and stats. Back returns to the role screen; GoCapter goes on to the chapter screen.
    /// </summary>
    public class WingUpPanel : MonoBehaviour
    {
        public WingSelect wingselect;
        public PetShow pet;

        void OnEnable()
        {
            UiMgr.self.UiPos.Add(LogUiPos.WingUp);
            UiMgr.self.PanelAction.Add(() => Back());
        }

        void OnDisable()
        {
            if (UiMgr.self.UiPos.Count >= 1)
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            if (UiMgr.self.PanelAction.Count >= 1)
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }

        public void Back()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
            UiMgr.self.selectRolePanel.gameObject.SetActive(true);
            UiMgr.self.selectRolePanel.roles.ShowRole(Data.self.curPlayerI);
        }

        public void GoCapter()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            gameObject.SetActive(false);
            UiMgr.self.capterPanel.gameObject.SetActive(true);
        }
    }
}
