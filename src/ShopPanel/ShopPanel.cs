/*
 * Shop screen that holds the coin and diamond packs and the hero pack. While enabled it pushes its
 * marker and its close action onto UiMgr's lists, and it pops them when disabled. SetShowShop
 * opens it, and close plays the back sound and hides it.
 */
using UnityEngine;

namespace ShopPanel
{
    /// <summary>
    /// Shop: the coin and gem packs and the hero pack.
    /// </summary>
    public class ShopPanel : MonoBehaviour
    {
        public CoinDiamond coinDiamond;
        public Pack pack;

        void OnEnable()
        {
            UiMgr.self.UiPos.Add(LogUiPos.Shop);
            UiMgr.self.PanelAction.Add(() => close());
        }

        void OnDisable()
        {
            // Pops the last entry of each list, which matches this panel only if it was the most
            // recently opened.
            if (UiMgr.self.UiPos.Count >= 1)
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            if (UiMgr.self.PanelAction.Count >= 1)
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }

        public void SetShowShop()
        {
            gameObject.SetActive(true);
        }

        public void close()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
        }
    }
}
