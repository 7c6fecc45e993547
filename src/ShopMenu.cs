using System;
using UnityEngine;

/// <summary>
/// The gem shop's menu on the main object. No purchase is made in this slice; a screen leaves here what is to run
/// after a gem purchase (the gacha menu loads itself again).
/// </summary>
public class ShopMenu : MonoBehaviour
{
    private Action onSuccessGemPurchase;

    public void SetOnSuccessGemPurchase(Action onSuccessGemPurchase)
    {
        this.onSuccessGemPurchase = onSuccessGemPurchase;
    }
}
