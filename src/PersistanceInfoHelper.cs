/// <summary>
/// Decides whether a level may be played. Level 0 is always playable, world 0 is playable with the
/// complete pack, and item-unlocked pairs are playable. Otherwise it asks StageClearPersistanceInfo
/// and returns false when that fails.
/// </summary>
public static class PersistanceInfoHelper
{
	public static bool CanPlayLevel( int world, int level )
	{
		if ( level == 0 )
		{
			return true;
		}
		ItemPersistanceInfo itemInfo = ItemPersistanceInfo.Instance;
		// 全解放済み
		if( world == 0 && itemInfo.HasCompletePackItem )
		{
			return true;
		}

		// アイテムによる解放がされているものはTrue
		if( itemInfo.HasLevelUnLockItem( world , level ) )
		{
			return true;
		}
		// スクリプトによる解放がされているものはTrue
		if ( StageClearPersistanceInfo.Instance.IsUnlockLevel( world , level ) )
		{
			return true;
		}
		//それ以外はFalse
		return false;
	}
}
