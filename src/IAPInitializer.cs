using UnityEngine;
using UnityEngine.UI;

public class IAPInitializer : MonoBehaviour
{
	public static IAPInitializer Instance { get; private set; }
	private IAPItemMaster itemMaster;
	private IAPManager manager;
	public static bool EnebleErrorDialog = false;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
	}

	public void Initialize(bool withErrorDialog = false)
	{
	}

	private void OnIapInitialized(bool success)
	{
	}

	private static void OnIAPPurchased(string id, bool success)
	{
	}

	private bool OnIapIncreaseItem(string id)
	{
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
		if (!element.HasRestoreReciept)
		{
			itemPersistence.AddHintItem(ItemPersistanceInfo.HintCountOfCompletePack);
		}
		itemPersistence.Save(true);
		AdSwitcher.HideBanner();
		AdSwitcher.HasRemoveAdsItem = true;
	}

	private static void IncreaseRemoveADs()
	{
	}
}
