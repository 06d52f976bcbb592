/*
 * Shared game values: the starting hint count, copied from ItemPersistanceInfo, and every fifth
 * stage index from 4 through 49 for hint rewards.
 */
namespace Main.Data
{
    public static class Constants
    {
        /// <summary>
        /// ヒントアイテムの初期所持数
        /// </summary>
        public static readonly int DefaultHintItemCount = ItemPersistanceInfo.DefaultHintCount;

        /// <summary>
        /// 初回クリアでヒントが1個もらえるステージ（0始まりのステージ番号）
        /// </summary>
        public static readonly int[] HintStage = { 4, 9, 14, 19, 24, 29, 34, 39, 44, 49 };
    }
}
