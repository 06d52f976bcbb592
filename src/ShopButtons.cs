using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonBase : MonoBehaviour, IShopButton
{
    [SerializeField]
    private Button button;

    [SerializeField]
    private Text productText;

    [SerializeField]
    private Text priceText;

    private readonly Subject<IAPItemMaster.ItemElement> onClick = new Subject<IAPItemMaster.ItemElement>();

    public IAPItemMaster.ItemElement Item { get; set; }

    public string ProductText { set { productText.text = value; } }

    public string PriceText { set { priceText.text = value; } }

    void Awake()
    {
        button.onClick.AddListener(() => onClick.OnNext(Item));
    }

    public IObservable<IAPItemMaster.ItemElement> OnClickAsObservable()
    {
        return onClick;
    }
}

public class ShopCompletePackButton : ShopButtonBase
{
    [SerializeField]
    private Text description1Text;

    [SerializeField]
    private Text description2Text;

    public string Description1Text { set { description1Text.text = value; } }

    public string Description2Text { set { description2Text.text = value; } }
}

public class ShopRemoveAdsButton : ShopButtonBase
{
}

public class ShopFreeHintButton : ShopButtonBase
{
}

public class ShopHintItemButton : ShopButtonBase
{
    [SerializeField]
    private Text hintCount;

    [SerializeField]
    private Image batch;

    public int HintCount { set { hintCount.text = value.ToString(); } }

    public bool IsBatchVisible { set { batch.SetActive(value); } }
}
