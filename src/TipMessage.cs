using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Question dialog. The scene wires its buttons to OnSure, OnDiamond and OnCancel; each hides the
/// dialog and then runs the action stored by the last show call. The back key cancels.
/// </summary>
public class TipMessage : MonoBehaviour
{
    public Text msgText;
    public Transform diamondBtnTF;
    public Text diamondCostText;

    Action actionSure, actionDiamond, actionCancel;

    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(OnCancel);
    }

    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }

    public void showTips(string msg, Action onSure, Action onCancel = null)
    {
        SetShow(msg, onSure, null, onCancel);
    }

    /// <summary>
    /// A shortage with two ways out: sure runs onGoBoss, the diamond button pays diamondCost through
    /// onPayDiamond.
    /// </summary>
    public void showDiamondBuy(bool b, int diamondCost, string msg, Action onGoBoss, Action onPayDiamond, Action onCancel)
    {
        diamondCostText.text = diamondCost.ToString();
        SetShow(msg, onGoBoss, onPayDiamond, onCancel);
    }

    void SetShow(string msg, Action sure, Action diamond, Action cancel)
    {
        gameObject.SetActive(true);
        msgText.text = msg;
        diamondBtnTF.gameObject.SetActive(diamond != null);
        actionSure = sure;
        actionDiamond = diamond;
        actionCancel = cancel;
    }

    public void OnSure()
    {
        SetClose(actionSure);
    }

    public void OnDiamond()
    {
        SetClose(actionDiamond);
    }

    public void OnCancel()
    {
        SetClose(actionCancel);
    }

    void SetClose(Action action)
    {
        gameObject.SetActive(false);
        if (action != null)
            action();
    }
}
