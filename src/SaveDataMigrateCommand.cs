/*
 * Copies everything held by the legacy SaveData into the newer item, stage-clear and application
 * persistence objects, then saves each one and flushes PlayerPrefs. Reading SaveData.Instance
 * loads the old save, or defaults if loading fails.
 */
using Main.Data;
using UnityEngine;

public static class SaveDataMigrateCommand {
    public static void Execute() {
        var saveData = SaveData.Instance;
        var itemPersistanceInfo = ItemPersistanceInfo.Instance;
        var stageClearPersistanceInfo = StageClearPersistanceInfo.Instance;
        var appPersistanceInfo = ApplicationPersistanceInfo.Instance;

        itemPersistanceInfo.MigrateHintItem(saveData.HintItemCount);

        if (saveData.HasRemoveAdsItem) {
            itemPersistanceInfo.AddRemoveAdsItem();
        }

        for (var i = 0; i < saveData.areaUnlockInfo.Length; i++) {
            if (saveData.areaUnlockInfo[i]) {
                // Each unlocked area index is used as the level index, always passed with 0 as the
                // first argument.
                stageClearPersistanceInfo.UnlockLevel(0, i);
            }
        }

        var updateInfoHistory = saveData.UpdatInfoHistory;
        if (saveData.UpdatInfoHistory.Count > 0) {
            for (var i = 0; i < updateInfoHistory.Count; i++) {
                var version = updateInfoHistory[i];
                // Copies viewed versions in their stored order.
                appPersistanceInfo.AddUpdateHitory(version);
            }
        }

        appPersistanceInfo.SoundEnable = saveData.soundOnFlag;

        appPersistanceInfo.StoreReviewDone = saveData.reviewFlag;

        if (saveData.IsTutorialNormalFinished) {
            appPersistanceInfo.AddTutorialHistory(TutorialType.Normal);
        }

        if (saveData.IsTutorialOneWayFinished) {
            appPersistanceInfo.AddTutorialHistory(TutorialType.OneWay);
        }

        if (saveData.IsTutorialMultiLineFinished) {
            appPersistanceInfo.AddTutorialHistory(TutorialType.MultiLine);
        }

        // Only stage numbers 0 to 49 in areas 0 to 9 are checked, so stored clears outside that
        // range are not copied.
        for (var level = 0; level < 10; level++) {
            for (var stage = 0; stage < 50; stage++) {
                if (!saveData.IsStageClear(level, stage)) continue;

                stageClearPersistanceInfo.ClearStage(0, level, stage);
            }
        }

        // Each store is saved before PlayerPrefs.Save writes pending preferences to disk.
        itemPersistanceInfo.Save();
        stageClearPersistanceInfo.Save();
        appPersistanceInfo.Save();
        PlayerPrefs.Save();
    }
}
