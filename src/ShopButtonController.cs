/*
 * Builds the shop's list of buttons and gives the shop button a timed free-hint badge. CreateList
 * creates the buttons in this order: complete pack, remove ads, free hint, then one button per
 * consumable hint product. Each button's click stream is collected as it is added, and
 * OnButtonClickAsObservable merges the collected list at the moment it is called. The shop button
 * grants a free hint only while its badge is visible, and the badge comes back 36 hours of server
 * time after the last claim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopScrollViewController : MonoBehaviour
{
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private GameObject shopCompletePackButtonPrefab;

    [SerializeField]
    private GameObject shopRemoveAdsButtonPrefab;

    [SerializeField]
    private GameObject shopFreeHintButtonPrefab;

    [SerializeField]
    private GameObject shopHintItemButtonPrefab;

    private ShopCompletePackButton shopCompletePackButton;

    private ShopRemoveAdsButton shopRemoveAdsButton;

    /// <summary>
    /// Filled only by AddButton, so it holds one stream for each button CreateList created.
    /// </summary>
    private readonly List<IObservable<IAPItemMaster.ItemElement>> shopButtonObservableList = new List<IObservable<IAPItemMaster.ItemElement>>();

    private GAWrapper.StageClearEventAction shopReferrer;

    /// <summary>
    /// bestCode picks which hint product shows the highlight badge; the two flags decide whether
    /// the pack and remove-ads buttons are created.
    /// </summary>
    public void CreateList(IAPItemMaster master, int bestCode, bool withCompletePack, bool withRemoveAdsButton)
    {
        var packItem = master.FirstOrDefault(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.ItemPack);
        if (withCompletePack)
        {
            shopCompletePackButton = AddButton<ShopCompletePackButton>(shopCompletePackButtonPrefab);
            shopCompletePackButton.Item = packItem;
            shopCompletePackButton.ProductText = packItem.LocalProductName;
            shopCompletePackButton.PriceText = packItem.LocalPrice;
            shopCompletePackButton.Description1Text = packItem.LocalDescription;
            shopCompletePackButton.Description2Text = string.Empty;
        }

        var removeAdsItem = master.FirstOrDefault(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.RemoveADs);
        if (withRemoveAdsButton)
        {
            shopRemoveAdsButton = AddButton<ShopRemoveAdsButton>(shopRemoveAdsButtonPrefab);
            shopRemoveAdsButton.ProductText = removeAdsItem.LocalProductName;
            shopRemoveAdsButton.PriceText = removeAdsItem.LocalPrice;
            shopRemoveAdsButton.Item = removeAdsItem;
        }

        var freeHintButton = AddButton<ShopFreeHintButton>(shopFreeHintButtonPrefab);
        freeHintButton.ProductText = string.Format(TextData.Text(502), 1);
        // The free-hint button gets an empty item element, since it does not stand for a store
        // product.
        freeHintButton.Item = new IAPItemMaster.ItemElement();

        // Only products that are both consumable and in the hint category become hint buttons;
        // Extra supplies the hint count.
        master.Where(item => item.ProductType == ProductType.Consumable)
              .Where(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.Hint)
              .ToList()
              .ForEach(item =>{
                   var button = AddButton<ShopHintItemButton>(shopHintItemButtonPrefab);
                   button.ProductText = item.LocalProductName;
                   button.PriceText = item.LocalPrice;
                   button.HintCount = item.Extra;
                   button.IsBatchVisible = item.Code == bestCode;
                   button.Item = item;                
              });
    }

    /// <summary>
    /// Call this after CreateList; buttons added later are not part of the merged stream.
    /// </summary>
    public IObservable<IAPItemMaster.ItemElement> OnButtonClickAsObservable()
    {
        return Observable.Merge(shopButtonObservableList);
    }

    /// <summary>
    /// Removing the complete pack also removes the remove-ads button.
    /// </summary>
    public void HideCompletePackButton()
    {
        UnityEngine.Object.Destroy(shopCompletePackButton.gameObject);
        HideRemoveAdsButton();
    }

    public void HideRemoveAdsButton()
    {
        if (shopRemoveAdsButton == null) return;
        UnityEngine.Object.Destroy(shopRemoveAdsButton.gameObject);
    }

    /// <summary>
    /// The prefab must carry a component of type T. Parenting with worldPositionStays false keeps
    /// the prefab's local layout under the content object.
    /// </summary>
    T AddButton<T>(GameObject prefab) where T: IShopButton
    {
        var instance = Instantiate(prefab);
        instance.transform.SetParent(content.transform, false);
        var button = instance.GetComponent<T>();
        shopButtonObservableList.Add(button.OnClickAsObservable());
        return button;
    }
}

public class ShopButtonController : MonoBehaviour
{
    [SerializeField]
    Button button;

    [SerializeField]
    Image badge;

    //応募した時間を保存する名前付きタイマーのキー
    static readonly string TimerFlagKeyShopButton = "TimerFlagKey.ShopButton";
    //バッジを表示するインターバル
    //主に無料ヒントの時間制限なし/板ありを使い分けるタイミング
    static readonly double IntervalTimeSec = TimeSpan.FromHours(36).TotalSeconds;

    private ServerTimeManager serverTimeManager;

    public event Action OnHintCountAdd;

    // Use this for initialization
    void Start()
    {
        serverTimeManager = ServerTimeManager.Instance;
        button.onClick.AddListener(() =>
        {
            // Clicks do nothing unless the badge is visible and server time is known, so each
            // badge grants at most one hint.
            if (!badge.gameObject.activeSelf || !serverTimeManager.ServerUnixTimeSec.HasValue) return;
            ItemPersistanceInfo.Instance.AddHintItem(1);
            ItemPersistanceInfo.Instance.Save();
            // Saving the claim time restarts the 36-hour wait that MinuteTimeUpdateLoop checks.
            PlayerPrefHelper.SetDouble(TimerFlagKeyShopButton, serverTimeManager.ServerUnixTimeSec.Value);
            badge.SetActive(false);
            if (OnHintCountAdd != null)
            {
                OnHintCountAdd();
            }
        });
        StartCoroutine(MinuteTimeUpdateLoop());
    }

    IEnumerator MinuteTimeUpdateLoop()
    {
        while (true)
        {
            var serverUnixTimeSec = serverTimeManager.ServerUnixTimeSec;

            // Waits 3 s while server time is missing or not synced, and rechecks the badge every
            // 60 s once synced.
            if (!serverUnixTimeSec.HasValue || serverTimeManager.CurrentState != ServerTimeManager.State.Sync)
            {
                yield return new WaitForSeconds(3);
                continue;
            }

            EnableButtonByProcessTime(serverUnixTimeSec.Value);

            yield return new WaitForSeconds(60);
        }
    }

    void EnableButtonByProcessTime(double serverUnixTimeSecValue)
    {
        // The badge shows when at least 129,600 s have passed since the last claim.
        badge.SetActive(serverUnixTimeSecValue - PlayerPrefHelper.GetDouble(TimerFlagKeyShopButton) >= IntervalTimeSec);
    }
}
