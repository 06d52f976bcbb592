using System;
using UniRx;
using UnityEngine;

public class ShopButtonBase : MonoBehaviour, IShopButton
{
    public IAPItemMaster.ItemElement Item { get; set; }
    public string ProductText { get; set; }
    public string PriceText { get; set; }
    public string Description1Text { get; set; }
    public string Description2Text { get; set; }
    public int HintCount { get; set; }
    public bool IsBatchVisible { get; set; }

    public IObservable<IAPItemMaster.ItemElement> OnClickAsObservable()
    {
        return new Subject<IAPItemMaster.ItemElement>();
    }
}

public class ShopCompletePackButton : ShopButtonBase
{
}

public class ShopRemoveAdsButton : ShopButtonBase
{
}

public class ShopFreeHintButton : ShopButtonBase
{
}

public class ShopHintItemButton : ShopButtonBase
{
}
