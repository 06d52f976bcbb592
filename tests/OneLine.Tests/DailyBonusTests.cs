/*
 * Drives the daily bonus through the test game and a LocalServer whose Date acts as the server
 * clock. Each test starts the game and points it at the server with Use. It then either taps the
 * bonus button or saves a last-bonus time under LastBonusKey and restarts. The assertions read the
 * state from DailyBonusManager, the saved time through PlayerPrefHelper, the hint count from
 * ItemPersistanceInfo and the countdown text from EngineLoop.Show. Together they pin the rule that
 * the bonus returns a day after the saved server time, counted by ServerTimeManager from its last
 * sync.
 */
using System;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public class DailyBonusTests
    {
        /// <summary>
        /// The tests read and write this PlayerPrefs key directly, so it must match the key the
        /// bonus code uses, or a seeded value would never be read.
        /// </summary>
        const string LastBonusKey = "1line.dailybonus.lastDailyBonusTime";

        /// <summary>A boot after the last bonus was taken at that server time.</summary>
        static void BootAfterBonusAt(double lastBonus)
        {
            // The value is written before Restart so that the new boot loads it as saved state.
            PlayerPrefHelper.SetDouble(LastBonusKey, lastBonus);
            TestGame.Restart();
        }

        [Fact]
        public void TheFirstBootOffersTheBonusAndTakingItAddsAHintSavesTheServerTimeAndWaitsADay()
        {
            // The using declaration closes the listener when the test ends, which also stops its
            // serving thread.
            using var server = new LocalServer();
            TestGame.Start();
            // The bonus button is already offered on the first boot, before the game is pointed at
            // the server.
            Assert.Contains("[tap On]", EngineLoop.Show());
            // Use comes after Start, so only the requests made from here on reach this server.
            server.Use();
            var hints = ItemPersistanceInfo.Instance.HintItemCount;

            EngineLoop.Tap("On");
            EngineLoop.Frame();

            Assert.Equal(hints + 1, ItemPersistanceInfo.Instance.HintItemCount);
            // The saved time equals the server's Date exactly; Date does not move during the test,
            // so the local clock plays no part.
            Assert.Equal(server.UnixTime, PlayerPrefHelper.GetDouble(LastBonusKey));
            var screen = EngineLoop.Show();
            // Just after the bonus is taken a full day remains, and the countdown shows it as
            // 23:59:59.
            Assert.Contains("23:59:59", screen);
            Assert.Contains("DailyBonusDialog(Clone)", screen);
            // The dialog shows the new total; for example, 10 hints before the tap appear as
            // "<b>11 </b>".
            Assert.Contains("<b>" + (hints + 1) + " </b>", screen);
            EngineLoop.Tap("okButton");
            // The half-second wait lets the dialog close before the screen is checked.
            EngineLoop.Wait(0.5f);
            Assert.DoesNotContain("DailyBonusDialog", EngineLoop.Show());
        }

        [Fact]
        public void ABonusTakenOfflineIsSavedAtTheNextStartsSyncAndNotOfferedAgain()
        {
            using var server = new LocalServer();
            TestGame.Start();
            // The tap happens before Use, so no server time is in use yet; the Restart after Use
            // does the sync, and the saved time is then the server's.
            EngineLoop.Tap("On");
            server.Use();
            TestGame.Restart();
            Assert.Equal(DailyBonusManager.State.Wait, DailyBonusManager.Instance.CurrentState);
            Assert.Equal(server.UnixTime, PlayerPrefHelper.GetDouble(LastBonusKey));
        }

        [Fact]
        public void ASavedBonusTimeTurnsTheBonusOnADayLaterAndShowsTheTimeLeftBefore()
        {
            using var server = new LocalServer();
            TestGame.Start();
            server.Use();
            var lastBonus = server.UnixTime;
            // After 23 hours, 1 hour of the day remains, so the state stays Wait and the countdown
            // reads 01:00:00.
            server.Date = server.Date.AddHours(23);
            BootAfterBonusAt(lastBonus);
            Assert.Equal(DailyBonusManager.State.Wait, DailyBonusManager.Instance.CurrentState);
            Assert.Contains("01:00:00", EngineLoop.Show());

            // Two more hours make 25 hours since lastBonus, which is past the day, so the next
            // boot turns the bonus on.
            server.Date = server.Date.AddHours(2);
            BootAfterBonusAt(lastBonus);
            Assert.Equal(DailyBonusManager.State.EnableBonus, DailyBonusManager.Instance.CurrentState);

            // The server time runs on from the sync: a bonus taken 10 s later is saved 10 s later.
            EngineLoop.Wait(10);
            EngineLoop.Tap("On");
            Assert.InRange(PlayerPrefHelper.GetDouble(LastBonusKey), server.UnixTime + 9.9, server.UnixTime + 10.1);
        }

        [Fact]
        public void TheButtonHidesWhenTheServerCannotBeReachedOnALaterBoot()
        {
            TestGame.Start();
            // No LocalServer exists in this test, so the boot has no server time against which to
            // check the saved value.
            BootAfterBonusAt(1893456000);
            Assert.Equal(DailyBonusManager.State.None, DailyBonusManager.Instance.CurrentState);
            Assert.DoesNotContain("DailyBonusButton", EngineLoop.Show());
        }

        [Fact]
        public void TheServerTimeSyncsCountsForwardsAndSyncsAgainOnResume()
        {
            using var server = new LocalServer();
            TestGame.Start();
            server.Use();
            // A bonus saved one hour before the server time keeps the bonus waiting; this boot is
            // only there to trigger a sync.
            BootAfterBonusAt(server.UnixTime - 3600);
            var serverTime = ServerTimeManager.Instance;
            Assert.Equal(ServerTimeManager.State.Sync, serverTime.CurrentState);
            // Right after the sync, the reported time equals the server's Date.
            Assert.Equal(server.UnixTime, serverTime.ServerUnixTimeSec);
            EngineLoop.Wait(10);
            Assert.InRange(serverTime.ServerUnixTimeSec.Value, server.UnixTime + 9.9, server.UnixTime + 10.1);

            EngineLoop.Pause(true);
            // While paused the time reads as null, and the server clock is moved 23 hours during
            // that gap.
            Assert.Null(serverTime.ServerUnixTimeSec);
            server.Date = server.Date.AddHours(23);
            EngineLoop.Pause(false);
            // The frame after resume lets the new sync land. The time now matches the moved Date,
            // and 1 + 23 = 24 hours since the saved bonus, so the bonus turns on.
            EngineLoop.Frame();
            Assert.Equal(server.UnixTime, serverTime.ServerUnixTimeSec);
            Assert.Equal(DailyBonusManager.State.EnableBonus, DailyBonusManager.Instance.CurrentState);
        }
    }
}
