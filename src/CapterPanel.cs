/*
 * Registers the chapter screen with UiMgr while it is enabled: it pushes a position marker and a
 * back action onto UiMgr's UiPos and PanelAction lists, and it pops both when disabled. Back plays
 * the back sound, hides this panel and shows the role screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chapter screen. Back returns to the role screen.
/// </summary>
public class CapterPanel : MonoBehaviour
{
    [NonSerialized] public int selectLevel;
    public Button LavaBagBtn;
    public Capter capter;

    void OnEnable()
    {
        UiMgr.self.UiPos.Add(LogUiPos.SelectCapter);
        UiMgr.self.PanelAction.Add(() => Back());
    }

    void OnDisable()
    {
        // Only the last entry of each list is removed, so panels have to close in the reverse
        // order they opened; the count checks keep an empty list from throwing.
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
    }
}
