/*
 * A confirmation dialog that shows one message with a confirm and a back action. setProperty fills
 * it for a currency or shield purchase and shows the matching icon, while
 * setDownloadByCarrierDataNetwork sets free text instead. Back triggers the optional actioNo, and
 * while the dialog is open, OnBack is also on UiMgr's back stack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecondSure : MonoBehaviour
{
    public Image Gold;
    public Image Diamond;
    public Text ConstText;
    public Text SureText;

    [NonSerialized]
    public System.Action actionSure;
    [NonSerialized]
    public System.Action actioNo;

    public static SecondSure self;


    void Awake()
    {
        // Callers use SecondSure.self, so the dialog object has to be awakened before the first
        // request.
        self = this;
    }

    void Update()
    {

    }

    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(() =>
        {
            OnBack();
        });
    }

    /// <summary>
    /// num[0] is the quantity and num[1] the price, as the messages show; no message is set for
    /// other types, so the earlier text would remain.
    /// </summary>
    public void setProperty(secondSureType sst,int[] num, System.Action act, System.Action actno = null)
    {
        switch (sst)
        {
            case secondSureType.Gold:
                Gold.gameObject.SetActive(true);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "金币不足，是否确认花费 " + num[1].ToString() + " 元购买 " + num[0].ToString();
                break;
            case secondSureType.Diamond:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(true);
                ConstText.text = "钻石不足，是否确认花费 " + num[1].ToString() + " 元购买 " + num[0].ToString();
                break;
            case secondSureType.Shield:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "是否花费 " + num[1].ToString() + " 元购买 " + num[0].ToString() + "个护盾？";
                break;
        }

        SureText.text = "购买";
        actionSure = act;
        actioNo = actno;
    }

    public void setDownloadByCarrierDataNetwork(string s,System.Action act, System.Action actno = null)
    {
        ConstText.text = s;
        SureText.text = "确定";
        actionSure = act;
        actioNo = actno;
    }

    public void OnSure()
    {
        // Hiding first makes OnDisable pop this dialog's back entry before the confirm action
        // runs.
        gameObject.SetActive(false);
        actionSure.Invoke();
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        if (actioNo != null)
            actioNo.Invoke();
    }

    void OnDisable()
    {
        // Removes the entry OnEnable added, on the assumption that it is still the last one.
        if (UiMgr.self.PanelAction.Count >= 1)
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }
}
