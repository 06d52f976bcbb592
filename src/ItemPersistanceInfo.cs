/*
 * Holds the player's items in one lazily loaded object kept in encrypted storage: the hint count,
 * the remove-ads and complete-pack flags, and per-level unlocks. Instance loads it through
 * PlayerPrefsSerializer.GetEncryptData and falls back to a new object on failure or null. The Add
 * and Consume methods change state and raise the matching change events, but nothing persists
 * until Save is called. The Migrate methods carry values from older fields into the current ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

public class ItemPersistanceInfo
{
	/// <summary>
	/// Serializable world/level pair. One entry in levelUnlockItemInfoList marks that level as
	/// unlocked by an item.
	/// </summary>
	[Serializable]
	public class LevelUnlockItemInfo
	{
		[UnityEngine.SerializeField]
		private int w;
		[UnityEngine.SerializeField]
		private int l;

		public int World
		{
			get{ return w; }
			set{ w = value; }
		}

		public int Level
		{
			get{ return l; }
			set{ l = value; }
		}
	}

	// レベル解放アイテムのワールド番号
	public static class LevelUnlockItemIndex
	{
		public const int Level1 = 0;
		public const int Level2 = 1;
	}

	//singleton
	private static ItemPersistanceInfo instance;
	/// <summary>
	/// Load exceptions are swallowed and a null result is replaced by a new object, so callers
	/// always get an instance. Unlike ApplicationPersistanceInfo, no new-user flag is set here.
	/// </summary>
	public static ItemPersistanceInfo Instance
	{
		get
		{
			if ( ItemPersistanceInfo.instance != null )
			{
				return ItemPersistanceInfo.instance;
			}
			try
			{
				ItemPersistanceInfo.instance = PlayerPrefsSerializer.GetEncryptData<ItemPersistanceInfo>(ItemPersistanceInfo.SaveKey);
			}
			catch (Exception )
			{
			}
			finally
			{
				if ( ItemPersistanceInfo.instance == null )
				{
					ItemPersistanceInfo.instance = new ItemPersistanceInfo();
				}
			}
			return ItemPersistanceInfo.instance;
		}
	}

	//saveKeys
	private static readonly string SaveKey = "ItemPersistanceInfo.Singleton";

	/// <summary>
	/// Starting hint count for a new object, used by the hintItemCount initializer.
	/// </summary>
	public static readonly int DefaultHintCount = 10;

	public static readonly int HintCountOfCompletePack = 50;
	private static readonly int HintCountOfPenaly = 15;
	private static readonly int HintCountOfUpdate = 5;

	[UnityEngine.SerializeField]
	private bool[]        levelUnlockItem = new bool[10];			// もう使わない
	[UnityEngine.SerializeField]
	private int           hintItemCount = DefaultHintCount;
	[UnityEngine.SerializeField]
	private bool          hasRemoveAdsItem;
	[UnityEngine.SerializeField]
	private bool          hasCompletePackItem;
	[UnityEngine.SerializeField]
	private bool          isRestored = false;

	[UnityEngine.SerializeField]
	private List<ItemPersistanceInfo.LevelUnlockItemInfo> levelUnlockItemInfoList = new List<ItemPersistanceInfo.LevelUnlockItemInfo>();

	public event Action<bool> OnHintItemCountChange;
	public event Action OnRemoveAdsItemChange;
	public event Action OnCompletePackItemChange;
	public event Action OnLevelUnlockItemChange;

	/// <summary>
	/// Writes the static instance in encrypted form. Flushing happens only when withApply is true.
	/// </summary>
	public void Save( bool withApply = false )
	{
		PlayerPrefsSerializer.SetEncryptData( ItemPersistanceInfo.SaveKey , ItemPersistanceInfo.instance );
		if ( withApply )
		{
			PlayerPrefsSerializer.Save();
		}
	}

	/// <summary>
	/// Assigning through this setter raises no OnHintItemCountChange event, unlike AddHintItem and
	/// ConsumeHintItem.
	/// </summary>
	public int HintItemCount
	{
		get { return hintItemCount; }
		set { hintItemCount = value; }
	}

	public bool HasHintItem
	{
		get { return HintItemCount > 0; }
	}

	/// <summary>
	/// A zero count returns without an event. Otherwise the count is added, and the event gets true
	/// for a gain and false for a loss. Example: 10 hints plus 5 gives 15 and signals true, then
	/// adding -3 gives 12 and signals false. No lower bound is applied here.
	/// </summary>
	public void AddHintItem( int count )
	{
		if ( count == 0 )
		{
			return;
		}
		hintItemCount += count;
		if ( OnHintItemCountChange != null )
		{
			OnHintItemCountChange( count > 0 );
		}
	}

	/// <summary>
	/// Stops at zero: with no hints nothing changes and no event fires.
	/// </summary>
	public void ConsumeHintItem(  )
	{
		if ( hintItemCount <= 0 )
		{
			return;
		}
		hintItemCount--;
		if ( OnHintItemCountChange != null )
		{
			OnHintItemCountChange( false );
		}
	}


	public bool HasCompletePackItem
	{
		get{ return hasCompletePackItem; }
		set{ hasCompletePackItem = value; }
	}

	/// <summary>
	/// The event fires only on the first call. Later calls return early because the flag is already
	/// set.
	/// </summary>
	public void AddCompletePackItem()
	{
		if ( HasCompletePackItem )
		{
			return;
		}
		HasCompletePackItem = true;
		if ( OnCompletePackItemChange != null )
		{
			OnCompletePackItemChange();
		}
	}

	public bool HasRemoveAdsItem
	{
		get{ return hasRemoveAdsItem; }
		set{ hasRemoveAdsItem = value; }
	}

	/// <summary>
	/// Like AddCompletePackItem, this only raises its event when the flag goes from false to true.
	/// </summary>
	public void AddRemoveAdsItem()
	{
		if ( hasRemoveAdsItem )
		{
			return;
		}
		hasRemoveAdsItem = true;
		if ( OnRemoveAdsItemChange != null )
		{
			OnRemoveAdsItemChange();
		}
	}


	/// <summary>
	/// Skips a world/level pair that already exists, so the list holds no duplicates and the event
	/// fires only for new entries.
	/// </summary>
	public void AddLevelUnlockItem( int world , int level )
	{
		if ( HasLevelUnLockItem ( world,level ) )
		{
			return;
		}
		// インスタンスの作成
		levelUnlockItemInfoList.Add( new LevelUnlockItemInfo(){ World = world, Level = level } );
		if ( OnLevelUnlockItemChange != null )
		{
			OnLevelUnlockItemChange();
		}
	}

	public bool HasLevelUnLockItem(int world , int level)
	{
		return levelUnlockItemInfoList.Count( info => info.World == world && info.Level == level ) > 0;
	}

	public bool IsRestored
	{
		get{ return isRestored; }
		set{ isRestored = value; }
	}

	public void AddUpdateBonus()
	{
		AddHintItem( ItemPersistanceInfo.HintCountOfUpdate );
	}

	/// <summary>
	/// Either purchase counts as ads removed.
	/// </summary>
	public bool IsAdsRemoved
	{
		get {
			return HasCompletePackItem || HasRemoveAdsItem;
		}
	}

	/// <summary>
	/// Kept in builds where either UNITY_EDITOR or DEVELOPMENT_BUILD is defined, and removed from
	/// all other builds.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	[Conditional("DEVELOPMENT_BUILD")]
	public void DeleteSaveData()
	{
		Belravio.CryptPlayerPrefs.DeleteKey( ItemPersistanceInfo.SaveKey );
	}

	[Conditional("UNITY_EDITOR")]
	[Conditional("DEVELOPMENT_BUILD")]
	public void ClearInstance()
	{
		ItemPersistanceInfo.instance = null;
	}

	/// <summary>
	/// Overwrites the count directly and raises no event.
	/// </summary>
	public void MigrateHintItem(int saveDataHintItemCount)
	{
		hintItemCount = saveDataHintItemCount;
	}
	/// <summary>
	/// Turns each true index i of the older levelUnlockItem array into an unlock for world 0, level
	/// i. Pairs already present are skipped, and each new pair raises OnLevelUnlockItemChange.
	/// </summary>
	public void MigareUnlockItem()
	{
		for (int i = 0; i < levelUnlockItem.Length; i++)
		{
			if ( levelUnlockItem[i] )
			{
				AddLevelUnlockItem( 0 , i );
			}
		}
	}

}
