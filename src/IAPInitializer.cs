/*
 * Sets up in-app purchasing when the scene starts and applies the effects of purchased products.
 * Start loads the item master from Resources and hands it to IAPManager together with three
 * callbacks: one for initialization, one that grants an item, and one that reports the purchase
 * result. Granting looks up the product by its store id and, by category, adds hints, level
 * unlocks or the complete pack to the persisted item info and saves it. The complete pack and ad
 * removal also hide the banner and switch off ads through AdSwitcher. Error dialogs appear only
 * while the static EnebleErrorDialog is true.
 */
using System.Linq;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;

public class IAPInitializer : MonoBehaviour
{
	public static IAPInitializer Instance { get; private set; }
	private IAPItemMaster itemMaster;
	private IAPManager manager;
	private bool withErrorDialog;
	public static bool EnebleErrorDialog = false;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		itemMaster = Resources.Load<IAPItemMaster>("IAPItemMaster");
		manager = IAPManager.Instance;
		Initialize();
	}

	/// <summary>
	/// Does nothing once the manager is initialized, so repeated calls, such as a retry with
	/// withErrorDialog true, cannot register the callbacks twice. The flag is kept for
	/// OnIapInitialized.
	/// </summary>
	public void Initialize(bool withErrorDialog = false)
	{
		if (manager.IsInitialized) return;
		this.withErrorDialog = withErrorDialog;
		manager.Initialize(itemMaster, OnIapInitialized, OnIapIncreaseItem, OnIAPPurchased);
	}

	private void OnIapInitialized(bool success)
	{
		if (!success && withErrorDialog && EnebleErrorDialog)
		{
			SceneData.DialogManager.ShowIAPErrorDialog();
		}
	}

	/// <summary>
	/// Every purchase result is logged as a shop event. The error dialog is shown only for
	/// failures, and only when EnebleErrorDialog is set.
	/// </summary>
	private static void OnIAPPurchased(string id, bool success)
	{
		GAWrapper.LogShopEvent(id, success ? GAWrapper.ShopLabel.success : GAWrapper.ShopLabel.failure);
		if (!success && EnebleErrorDialog)
		{
			SceneData.DialogManager.ShowIAPErrorDialog();
		}
	}

	private bool OnIapIncreaseItem(string id)
	{
		// First throws if no item in the master has this store id. The method returns true for
		// every category, including categories not handled here, which grant nothing.
		var element = itemMaster.First(item => item.IdUnityIAP == id);
		switch (element.Category)
		{
			case IAPItemMaster.ItemElement.ItemCategory.Hint:
				IncreaseHint(element);
				break;
			case IAPItemMaster.ItemElement.ItemCategory.UnLockLevel:
				IncreaseUnlock(element);
				break;
			case IAPItemMaster.ItemElement.ItemCategory.UnLockLuminous:
				IncreaseLuminousUnlock(element);
				break;
			case IAPItemMaster.ItemElement.ItemCategory.ItemPack:
				IncreaseCompletePack(element);
				break;
			case IAPItemMaster.ItemElement.ItemCategory.RemoveADs:
				IncreaseRemoveADs();
				break;
		}
		return true;
	}

	private static void IncreaseHint(IAPItemMaster.ItemElement itemelementToBuy)
	{
		ItemPersistanceInfo.Instance.AddHintItem(itemelementToBuy.Extra);
		ItemPersistanceInfo.Instance.Save(true);
	}

	private static void IncreaseUnlock(IAPItemMaster.ItemElement element)
	{
		ItemPersistanceInfo.Instance.AddLevelUnlockItem(ItemPersistanceInfo.LevelUnlockItemIndex.Level1, element.Extra);
		ItemPersistanceInfo.Instance.Save(true);
	}

	private static void IncreaseLuminousUnlock(IAPItemMaster.ItemElement element)
	{
		ItemPersistanceInfo.Instance.AddLevelUnlockItem(ItemPersistanceInfo.LevelUnlockItemIndex.Level2, element.Extra);
		ItemPersistanceInfo.Instance.Save(true);
	}

	private static void IncreaseCompletePack(IAPItemMaster.ItemElement element)
	{
		var itemPersistence = ItemPersistanceInfo.Instance;
		itemPersistence.AddCompletePackItem();
		// Hints are added only when the element has no restore receipt, so restoring the pack does
		// not grant the hints again. The pack itself is still recorded and ads are still removed.
		if (!element.HasRestoreReciept)
		{
			itemPersistence.AddHintItem(ItemPersistanceInfo.HintCountOfCompletePack);
		}
		itemPersistence.Save(true);
		AdSwitcher.HideBanner();
		AdSwitcher.HasRemoveAdsItem = true;
	}

	/// <summary>
	/// The banner is hidden before the flag is set, which works because HideBanner does not check
	/// HasRemoveAdsItem. Later ad calls then return early.
	/// </summary>
	private static void IncreaseRemoveADs()
	{
		ItemPersistanceInfo.Instance.AddRemoveAdsItem();
		ItemPersistanceInfo.Instance.Save(true);
		AdSwitcher.HideBanner();
		AdSwitcher.HasRemoveAdsItem = true;
	}
}
