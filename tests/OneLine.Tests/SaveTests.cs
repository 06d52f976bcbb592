/*
 * Checks three things: that the persistance singletons keep their values across TestGame.Restart,
 * that CryptPlayerPrefs reads back each value type, and that an old SaveData is moved into the
 * newer infos only once. Each test changes data, calls Save on each info it touched, restarts and
 * reads the fresh Instance. The first test also reads the prefs file at TestGame.PrefsPath to
 * confirm that item and clear data do not appear there as plain text.
 */
using System;
using System.IO;
using Belravio;
using Main.Data;
using Main.Game;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public class SaveTests
    {
        [Fact]
        public void EachInfoSurvivesARestartAndTheItemAndClearDataAreStoredEncrypted()
        {
            TestGame.Start();
            var app = ApplicationPersistanceInfo.Instance;
            app.SoundEnable = false;
            app.AddTutorialHistory(TutorialType.OneWay);
            app.Save();
            var item = ItemPersistanceInfo.Instance;
            item.AddHintItem(7);
            item.AddLevelUnlockItem(1, 3);
            item.Save();
            StageClearPersistanceInfo.Instance.ClearStage(0, 2, 5);
            StageClearPersistanceInfo.Instance.Save();
            // The same date is used to record the clear and to look up its day, so both fall on
            // the same day count.
            var today = DateTime.UtcNow;
            MetricsPersistanceInfo.Instance.AddStageClearRecord(today, 0, 2, 5);
            MetricsPersistanceInfo.Instance.Save();

            TestGame.Restart();

            Assert.False(ApplicationPersistanceInfo.Instance.SoundEnable);
            Assert.True(ApplicationPersistanceInfo.Instance.HasTutorialHistory(TutorialType.OneWay));
            Assert.Equal(ItemPersistanceInfo.DefaultHintCount + 7, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.True(ItemPersistanceInfo.Instance.HasLevelUnLockItem(1, 3));
            Assert.True(StageClearPersistanceInfo.Instance.IsClearStage(0, 2, 5));
            var metrics = MetricsPersistanceInfo.Instance;
            Assert.Equal(1, metrics.StageClearCountOfDay(metrics.GetDayCountFromFirstBoot(today)));
            var file = File.ReadAllText(TestGame.PrefsPath);
            // Neither the info names nor their field names may appear in the file text.
            foreach (var plain in new[] { "ItemPersistanceInfo", "StageClearPersistanceInfo", "hintItemCount", "stageClearInfoList" })
            {
                Assert.DoesNotContain(plain, file);
            }
        }

        [Fact]
        public void CryptPlayerPrefsReadsBackEachTypeAndGivesTheDefaultForAMissingKey()
        {
            TestGame.Start();
            // The string includes non-ASCII characters and a space, so the round trip must keep
            // them exactly.
            CryptPlayerPrefs.SetString("s", "ワン ライン");
            CryptPlayerPrefs.SetInt("i", -42);
            CryptPlayerPrefs.SetFloat("f", 2.5f);
            CryptPlayerPrefs.SetBool("b", true);
            CryptPlayerPrefs.SetIntArray("ia", new[] { 3, 1, 4, 1, 5 });
            CryptPlayerPrefs.SetFloatArray("fa", new[] { 0.5f, -1f });

            Assert.Equal("ワン ライン", CryptPlayerPrefs.GetString("s"));
            Assert.Equal(-42, CryptPlayerPrefs.GetInt("i"));
            Assert.Equal(2.5f, CryptPlayerPrefs.GetFloat("f"));
            Assert.True(CryptPlayerPrefs.GetBool("b"));
            Assert.Equal(new[] { 3, 1, 4, 1, 5 }, CryptPlayerPrefs.GetIntArray("ia"));
            Assert.Equal(new[] { 0.5f, -1f }, CryptPlayerPrefs.GetFloatArray("fa"));
            // For a missing key, each getter returns the default it is given.
            Assert.Equal("none", CryptPlayerPrefs.GetString("missing", "none"));
            Assert.Equal(7, CryptPlayerPrefs.GetInt("missing", 7));
            // For a missing array key, the result is an array of length 2 filled with 9.
            Assert.Equal(new[] { 9, 9 }, CryptPlayerPrefs.GetIntArray("missing", 2, 9));
        }

        [Fact]
        public void AnOldSaveDataIsMigratedIntoTheInfosOnce()
        {
            TestGame.Start();
            var old = SaveData.Instance;
            // Adding the difference leaves exactly 23 whatever the start; for example, 10 plus 13.
            old.AddHintItem(23 - old.HintItemCount, false);
            old.AddRemoveAdsItem();
            old.UnlockArea(3);
            old.AddClearInfo(1, 4);
            old.soundOnFlag = false;
            old.IsTutorialNormalFinished = true;
            old.Save();

            TestGame.Restart();

            // The migration deletes the old key.
            Assert.False(PlayerPrefs.HasKey(SaveData.SaveKeySaveData));
            var item = ItemPersistanceInfo.Instance;
            Assert.Equal(23, item.HintItemCount);
            Assert.True(item.IsAdsRemoved);
            // UnlockArea(3) shows up as level 3 of world 0 being playable, and AddClearInfo(1, 4)
            // as stage (0, 1, 4) being cleared.
            Assert.True(PersistanceInfoHelper.CanPlayLevel(0, 3));
            Assert.True(StageClearPersistanceInfo.Instance.IsClearStage(0, 1, 4));
            Assert.False(ApplicationPersistanceInfo.Instance.SoundEnable);
            Assert.True(ApplicationPersistanceInfo.Instance.HasTutorialHistory(TutorialType.Normal));

            // One hint is used and the game restarts; 22 instead of 23 shows the migration did not
            // run again.
            item.ConsumeHintItem();
            item.Save();
            TestGame.Restart();
            Assert.Equal(22, ItemPersistanceInfo.Instance.HintItemCount);
        }
    }
}
