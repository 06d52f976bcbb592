/*
 * Records the app's bundle version in persistent history and, only when a version not seen before
 * follows an earlier one, grants the update bonus items and shows a thanks dialog.
 */
using Main.Game;
using OneLine;

public static class UpdateInfoManager
{
    /// <summary>
    /// バージョン確認して、アップデート商品取得ダイアログを表示する
    /// </summary>
    public static void Execute()
    {
        var applicationPersistance = ApplicationPersistanceInfo.Instance;
        if (applicationPersistance.UpdateInfoHistory.Count == 0)
        {
            // 初回のみ登録する、ダイアログなどは表示しない
            applicationPersistance.AddUpdateHitory(Version.BundleVersion);
            applicationPersistance.Save(false);
            return;
        }

        if (applicationPersistance.HasUpdateHistory(Version.BundleVersion))
        {
            // 既に登録済みのバージョンの場合は、保存せずリターン
            return;
        }

        // パーシステントに情報保存し
        applicationPersistance.AddUpdateHitory(Version.BundleVersion);
        // History is saved before the bonus is granted, so a repeat call for this version returns
        // at the check above and grants nothing twice.
        applicationPersistance.Save(false);

        // ヒントドロップ付与
        var itemPersistance = ItemPersistanceInfo.Instance;
        itemPersistance.AddUpdateBonus();
        itemPersistance.Save(false);

        // ダイアログ表示
        SceneData.DialogManager.ShowUpdateThanksDialog();

    }

}
