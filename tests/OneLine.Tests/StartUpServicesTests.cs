/*
 * Checks the analytics, ad and attribution calls by capturing the console log lines they write and
 * filtering them by tag. Resume mimics the app going to the background and back, and NextDay moves
 * the first-boot day one day further back, so the day-based reports can be reached without
 * waiting. Each test starts a fresh game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public class StartUpServicesTests
    {
        static string Capture(Action action)
        {
            // Console.Out is restored in finally, so output goes back to the old writer even if
            // the action throws.
            var previous = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(previous); }
            return writer.ToString();
        }

        static string[] Lines(string log, string part)
            => log.Split('\n').Select(line => line.TrimEnd()).Where(line => line.Contains(part)).ToArray();

        static void Resume()
        {
            // A pause followed by an unpause is what the game handles as returning to the
            // foreground.
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
        }

        /// <summary>The game's own editor hook (compiled out of calls in a build): the first boot one day further back.</summary>
        static void NextDay()
            => typeof(MetricsPersistanceInfo).GetMethod("AddBootDayCount").Invoke(MetricsPersistanceInfo.Instance, null);

        [Fact]
        public void GAWrapperSendsTheEventsWithTheirNamesAndValues()
        {
            var log = Capture(() =>
            {
                TestGame.Start();
                // The start tap logs the LevelSelect state after Home.
                EngineLoop.Tap("OnStartClick");
                GAWrapper.LogStageStart(11, 3);
                GAWrapper.LogStageClear(11, 3, 2);
                GAWrapper.LogUseHint(11, 3);
                GAWrapper.LogStageClearEvent(GAWrapper.StageClearEventAction.unlock_next_level, 11);
                GAWrapper.LogException("lost", false);
                GAWrapper.LogException("broken");
            });
            // Levels are written plainly and stages with two digits, so stage 3 becomes stage03;
            // LogException reports Error when passed false and Critical by default.
            Assert.Equal(new[]
            {
                "[Log] [GameAnalytics] design state:Home",
                "[Log] [GameAnalytics] design state:LevelSelect",
                "[Log] [GameAnalytics] progression Start level11 stage03",
                "[Log] [GameAnalytics] progression Complete level11 stage03 score 2",
                "[Log] [GameAnalytics] resource Sink hint 1 level11 stage03",
                "[Log] [GameAnalytics] design stage_clear:unlock_next_level:level11",
                "[Log] [GameAnalytics] error Error lost",
                "[Log] [GameAnalytics] error Critical broken",
            }, Lines(log, "[GameAnalytics]"));
        }

        [Fact]
        public void AdsStartWithTheBannerUnlessRemovedAndTheResumeInterstitialWaitsForTheStart()
        {
            // Set false first so a value left by an earlier test does not decide the result.
            AdSwitcher.EnableResumeInterstitial = false;
            Assert.Contains("[Log] [AdSwitcher] Show banner", Lines(Capture(() => TestGame.Start()), "[AdSwitcher]"));
            Assert.False(AdSwitcher.HasRemoveAdsItem);
            // A resume before the start tap shows no ad at all.
            Assert.Empty(Lines(Capture(Resume), "[AdSwitcher]"));
            EngineLoop.Tap("OnStartClick");
            // After the start tap, a resume shows the top interstitial.
            Assert.Equal(new[] { "[Log] [AdSwitcher] Show interstitial_top" }, Lines(Capture(Resume), "[AdSwitcher]"));

            ItemPersistanceInfo.Instance.HasRemoveAdsItem = true;
            ItemPersistanceInfo.Instance.Save();
            // With remove-ads saved, the restart shows no banner, and AdSwitcher takes its flag
            // from the saved item.
            Assert.Empty(Lines(Capture(() => TestGame.Restart()), "banner"));
            Assert.True(AdSwitcher.HasRemoveAdsItem);
            Assert.Empty(Lines(Capture(() => { EngineLoop.Tap("OnStartClick"); Resume(); }), "[AdSwitcher]"));
        }

        [Fact]
        public void EachDayEventIsSentOnceOverTheDaysSinceTheFirstBoot()
        {
            var log = Capture(() =>
            {
                TestGame.Start();
                // The first-boot day moves back 29 days, then 1, then 30, so the resumes run at
                // days 29, 30 and 60; day 29 sends nothing, and the two resumes at each of days 30
                // and 60 yield one event each.
                foreach (var days in new[] { 29, 1, 30 })
                {
                    for (var day = 0; day < days; day++) NextDay();
                    Resume();
                    Resume();
                }
                TestGame.Restart();
                // day 90 reached by cold starts alone, with no resume between them
                for (var day = 0; day < 30; day++) NextDay();
                MetricsPersistanceInfo.Instance.Save();
                TestGame.Restart();
                // The second restart at day 90 sends nothing new, so the event is sent once even
                // across cold starts.
                TestGame.Restart();
            });
            Assert.Equal(new[]
            {
                "[Log] [AppsFlyer] trackRichEvent day_30",
                "[Log] [AppsFlyer] trackRichEvent day_60",
                "[Log] [AppsFlyer] trackRichEvent day_90",
            }, Lines(log, "trackRichEvent"));
            // Dropping the cached instances makes the check read the sent-day record back from the
            // prefs file.
            TestGame.DropInstances();
            Assert.True(MetricsPersistanceInfo.Instance.ExistRecord(AppsFlyerEvent.CreateDay(90)));
        }

        [Fact]
        public void EveryResumeReportsYesterdaysClearCount()
        {
            TestGame.Start();
            var metrics = MetricsPersistanceInfo.Instance;
            NextDay();
            // Both clears fall on the day after first boot; after the next NextDay that day is
            // yesterday, so it reports 2.
            metrics.AddStageClearRecord(DateTime.UtcNow, 0, 0, 0);
            metrics.AddStageClearRecord(DateTime.UtcNow, 0, 0, 1);
            NextDay();
            var expected = "[Log] [GameAnalytics] design play_count:yesterday 2";
            // Both resumes report the same count, so the report goes out on every resume, not once
            // a day.
            Assert.Equal(new[] { expected, expected }, Lines(Capture(() => { Resume(); Resume(); }), "play_count"));

            NextDay();
            // One day later yesterday had no clears, so it reports 0.
            Assert.Equal(new[] { "[Log] [GameAnalytics] design play_count:yesterday 0" }, Lines(Capture(Resume), "play_count"));
            Assert.Equal(0, metrics.StageClearCountOfDay(1));
        }

        [Fact]
        public void TheConversionCallbackSavesStatusAndMediaSource()
        {
            TestGame.Start();
            // The callback arrives as a message to the AppsFlyerTrackerCallbacks object, with the
            // conversion data as JSON.
            EngineLoop.SendMessage("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "{\"af_status\":\"Non-organic\",\"media_source\":\"x\"}");
            TestGame.Restart();
            var metrics = MetricsPersistanceInfo.Instance;
            Assert.Equal("Non-organic", metrics.AppsFlyerStatus);
            // For a non-organic install the conversion value is the media source.
            Assert.Equal("x", metrics.ConversionValue());

            EngineLoop.SendMessage("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "{\"af_status\":\"Organic\",\"is_first_launch\":true}");
            // An organic callback without a media source clears the saved source, and the
            // conversion value falls back to the status.
            Assert.Equal("", metrics.AppsFlyerMediaSource);
            Assert.Equal("Organic", metrics.ConversionValue());
        }
    }
}
