/*
 * Fills a dialog for a locked level with the level name, a tinted purchase button, and the given
 * item's localized name, description and price. The user can then buy the item or close the
 * dialog. The price is the one IAPManager copied in at store initialization.
 */
using System;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ロック中のレベルの解放アイテムを案内するダイアログ
/// </summary>
public class LockedDialogController : MonoBehaviour
{
    [SerializeField]
    private Text levelNameText;

    [SerializeField]
    private Text productNameText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private LockedDialogPurchaseButton purchaseButton;

    private IAPItemMaster.ItemElement item;

    /// <summary>
    /// iOSビルドのレベル2（レビューで解放できる）かどうか。このAndroidビルドでは常にfalse
    /// </summary>
    public bool IsIOSLevel2 { get; private set; }

    public event Action OnReviewButtonClickEvent;

    public void Show(int worldNumber, int areaNumber, IAPItemMaster.ItemElement itemElement)
    {
        item = itemElement;
        levelNameText.text = StageHelper.LevelName(worldNumber, areaNumber);
        productNameText.text = item.LocalProductName;
        descriptionText.text = item.LocalDescription;
        priceText.text = item.LocalPrice;
        purchaseButton.ApplyLevelColor(SceneData.ColorData.GetAreaColor(worldNumber, areaNumber));
    }

    public void OnPurchaseClick()
    {
        // Show must have set the item first. The dialog closes at once, and the purchase result
        // arrives later through IAPManager's callback.
        IAPManager.Instance.Purchase(item.IdUnityIAP);
        Destroy(gameObject);
    }

    public void OnCloseClick()
    {
        Destroy(gameObject);
    }
}
