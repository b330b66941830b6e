using System;
using UnityEngine;

/// <summary>
/// Real-money purchases. onSuccess runs only when billing answers paid.
/// </summary>
public class Payment : MonoBehaviour
{
    public static Payment self;

    void Awake()
    {
        self = this;
    }

    public void SetBuy(int sdkId, Action onSuccess)
    {
        Billing.BillingSdk.Pay(sdkId, paid =>
        {
            if (paid)
                onSuccess();
        });
    }
}
