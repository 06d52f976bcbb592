/*
 * Holds the purchasable products as an asset that can be enumerated and indexed in list order.
 * Each element carries store IDs per platform, plus a Japanese and an English price, name and
 * description; the device's system language picks between them. SelectLevelUnlockItemId maps a
 * world number and a level index to the unlock product of that world's category.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 課金商品を解説するScriptableObjectクラス
/// </summary>
public class IAPItemMaster: ScriptableObject, IEnumerable<IAPItemMaster.ItemElement> {

    public List<ItemElement> ItemElementList;

    /// <summary>
    ///  ワールド番号とステージエクストラから指定ステージの開放アイテムを探して返します
    /// </summary>
    /// <returns>ステージ非該当の場合、NULLを返します</returns>
    /// <param name="world">ワールド番号</param>
    /// <param name="levelExtra">ステージエクストラ</param>
    public ItemElement SelectLevelUnlockItemId(int world, int levelExtra) {
        // World 0 searches UnLockLevel items and world 1 searches UnLockLuminous items, matching
        // Extra against levelExtra. The first match wins, and any other world returns null. For
        // example, world 1 with levelExtra 2 returns the first UnLockLuminous item whose Extra is
        // 2.
        if(world == 0) {
            return ItemElementList
                .Where(item => item.Category == ItemElement.ItemCategory.UnLockLevel)
                .FirstOrDefault(item => item.Extra == levelExtra);
        }
        if (world == 1) {
            return ItemElementList
                .Where(item => item.Category == ItemElement.ItemCategory.UnLockLuminous)
                .FirstOrDefault(item => item.Extra == levelExtra);
        }
        return null;
    }

    public ItemElement this[int i] { get { return ItemElementList[i]; } }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    public IEnumerator<ItemElement> GetEnumerator() {
        return ItemElementList.GetEnumerator();
    }

    [System.Serializable]
    public class ItemElement
    {
        public static readonly int NullCode = -1;

        public ProductType ProductType;

        public ItemCategory Category;

        /// <summary>
        /// Starts at NullCode, -1, until a code is set.
        /// </summary>
        public int Code = NullCode;

        public string IdUnityIAP;

        public string IdAndroid;

        public string IdIOS;

        /// <summary>
        /// Its meaning depends on Category. For unlock items it is the level index that
        /// SelectLevelUnlockItemId matches, and the shop orders Hint items by it.
        /// </summary>
        public int Extra;

        private string localPrice;

        public string JpPrice;

        public string JpProductName;

        public string EnPrice;

        public string EnProductName;

        public string JpDescription;

        public string EnDescription;

        public bool HasRestoreReciept;

        /// <summary>
        /// A price assigned through the setter wins when it is non-empty. Otherwise the getter
        /// falls back to the Japanese or English price from the asset.
        /// </summary>
        public string LocalPrice {
            get {
                if (!string.IsNullOrEmpty (localPrice)) {
                    return localPrice;
                } else {
                    return  IsJp ()? JpPrice : EnPrice;
                }
            }
            set {
                localPrice = value;
            }
        }

        public string LocalProductName {
            get {
                return IsJp() ? JpProductName : EnProductName;
            }
        }

        public string LocalDescription {
            get {
                return IsJp() ? JpDescription : EnDescription;
            }
        }

        private static bool IsJp()
        {
            // Every language other than Japanese gets the English texts.
            return Application.systemLanguage == SystemLanguage.Japanese;
        }

        public override string ToString ()
        {
            return string.Format ("ProductType: {0}, Category: {1}, JpPrice: {2}, JpProductName: {3}", ProductType, Category, JpPrice, JpProductName);
        }

        public enum ItemCategory
        {
            None = 0,
            Hint = 1,
            UnLockLevel = 2,
            RemoveADs = 3,
            ItemPack = 4,
            UnLockLuminous = 5,
        }
    }

}
