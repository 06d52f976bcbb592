/*
 * Checks the home screen's buttons and the badges and hint rewards tied to the server clock. Tap
 * captures console output around a tap, because the test game's platform services report by
 * printing lines such as "[Haptic] ImpactLight". Saved reads the application settings from
 * PlayerPrefs as JSON text. Badge tests move LocalServer's Date, restart through BootLater, and
 * read the active flag of the "badge" child under the button's controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace OneLine.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// The settings are stored under this key as JSON, so the tests search it for fields such
        /// as "soundEnable":false.
        /// </summary>
        static string Saved => PlayerPrefs.GetString("ApplicationPersistanceInfo.Singleton");

        static string Tap(string name) => LocalServer.Output(() => EngineLoop.Tap(name));

        /// <summary>
        /// Only direct children are searched, and Single throws unless exactly one is named
        /// "badge".
        /// </summary>
        static bool BadgeOn<T>() where T : Component => TestGame.Find<T>().transform.Cast<Transform>().Single(t => t.name == "badge").gameObject.activeSelf;

        static int Hints => ItemPersistanceInfo.Instance.HintItemCount;

        /// <summary>A boot with the server's clock moved on, and time for the badges' first check.</summary>
        static void BootLater(LocalServer server, int hours)
        {
            server.Date = server.Date.AddHours(hours);
            TestGame.Restart();
            EngineLoop.Wait(4);
        }

        /// <summary>
        /// Every AudioSource on the SoundManager must carry the expected volume.
        /// </summary>
        static void AssertVolume(float volume) => Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), source => Assert.Equal(volume, source.volume));

        [Fact]
        public void TheSoundButtonSavesTheSettingAndSetsTheVolume()
        {
            TestGame.Start();
            EngineLoop.Tap("OnSoundButtonClick");
            Assert.Contains("\"soundEnable\":false", Saved);
            AssertVolume(0);
            EngineLoop.Tap("OnSoundButtonClick");
            Assert.Contains("\"soundEnable\":true", Saved);
            AssertVolume(1);
        }

        [Fact]
        public void TheFeedbackButtonSavesTheSettingAndSilencesTheHaptics()
        {
            TestGame.Start();
            EngineLoop.Tap("OnFeedBackClick");
            Assert.Contains("\"feedbackEnable\":false", Saved);
            Assert.Contains("FeedbackOff", EngineLoop.Show());
            Action haptic = () => HapticFeedback.Generate(Haptic.FeedBackType.ImpactLight);
            // With feedback off, Generate prints nothing at all.
            Assert.Equal("", LocalServer.Output(haptic));
            EngineLoop.Tap("OnFeedBackClick");
            Assert.Contains("[Haptic] ImpactLight", LocalServer.Output(haptic));
        }

        [Fact]
        public void ShareSharesTheGamesText()
        {
            TestGame.Start();
            Assert.Contains("[SocialConnector] Share " + TextData.Text(1), Tap("OnShareButtonClick"));
        }

        [Fact]
        public void RankingAndAchievementsSignInAndShowThroughTheHelper()
        {
            TestGame.Start();
            // The pattern (.|\n)* lets the sign-in line and the show call appear on different
            // lines, in that order.
            Assert.Matches("signed in(.|\n)*ShowLeaderboardUI", Tap("OnRankingButtonClick"));
            Assert.Matches("signed in(.|\n)*ShowAchievementsUI", Tap("OnAchivementButtonClick"));

            var results = new List<bool>();
            var reports = LocalServer.Output(() =>
            {
                // Each call gets its own helper from Create, and both callbacks must report true.
                GameServiceHelper.Create().SubmitLeaderBoard(1, 12, results.Add);
                GameServiceHelper.Create().SubmitStageClearAchievement(0, 2, 3, 8, results.Add);
            });
            Assert.Contains("ReportScore leaderboard_luminous 12", reports);
            // The 0-based world 0 and level 2 are reported as world1_level3, and the total 8 goes
            // to the all-stages achievement.
            Assert.Contains("ReportProgress achievement_world1_level3 3", reports);
            Assert.Contains("ReportProgress achievement_all_stages 8", reports);
            Assert.Equal(new[] { true, true }, results);
        }

        [Fact]
        public void ANewVersionGivesFiveHintsAndTheThanksDialogOnce()
        {
            TestGame.Start();
            // A fresh install records the current bundle version and shows no info dialog.
            Assert.Equal(new[] { OneLine.Version.BundleVersion }, ApplicationPersistanceInfo.Instance.UpdateInfoHistory);
            Assert.DoesNotContain("InfoDialog", EngineLoop.Show());
            var hints = Hints;

            // Rewriting the history to an older version makes the next boot count as an update,
            // which gives five hints and shows text 704; a further restart gives neither.
            ApplicationPersistanceInfo.Instance.UpdateInfoHistory[0] = "1.7.0";
            ApplicationPersistanceInfo.Instance.Save();
            TestGame.Restart();
            Assert.Equal(hints + 5, Hints);
            Assert.Contains(TextData.Text(704), EngineLoop.Show());

            TestGame.Restart();
            Assert.Equal(hints + 5, Hints);
            Assert.DoesNotContain("InfoDialog", EngineLoop.Show());
        }

        [Fact]
        public void RecommendListsTheServedAppsButThisGameAndACellOpensItsStore()
        {
            using var server = new LocalServer();
            // The entry with id "1line" must be left out of the list. The other entry's icon URL
            // points back at this server, so its image is served from Files.
            server.Files["/recommend.json"] = "{\"app_info\":[" +
                "{\"id\":\"1line\",\"title\":\"This game\",\"store_url_text\":\"https://store.example/1line\"}," +
                "{\"id\":\"other\",\"title\":\"Other game\",\"icon_url_text\":\"" + server.Url + "icon.png\",\"store_url_text\":\"https://store.example/other\"}]}";
            server.Files["/icon.png"] = "png";
            TestGame.Start();
            server.Use();
            EngineLoop.Tap("RecommendAppsButton");
            EngineLoop.Frame();
            EngineLoop.Frame();

            var screen = EngineLoop.Show();
            Assert.Contains("Other game", screen);
            Assert.DoesNotContain("This game", screen);
            var cell = TestGame.Find<RecommendCellButton>();
            Assert.NotNull(cell.transform.Cast<Transform>().Select(t => t.GetComponent<RawImage>()).Single(i => i != null).texture);
            Assert.Contains("[Application] OpenURL https://store.example/other", LocalServer.Output(cell.OnClick));

            EngineLoop.Tap("OnCloseButtnClick");
            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));
        }

        [Fact]
        public void TheRecommendBadgeShowsADayAfterItsTapWhichGivesAHint()
        {
            using var server = new LocalServer();
            TestGame.Start();
            server.Use();
            // A restart with 0 hours moved makes the boot's badge check run with the server in
            // use.
            BootLater(server, 0);
            Assert.True(BadgeOn<RecommendAppsButtonController>());
            var hints = Hints;

            EngineLoop.Tap("RecommendAppsButton");
            // The first tap while the badge is on adds one hint and enters the Recommend state.
            Assert.Equal(hints + 1, Hints);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Recommend));
            EngineLoop.Tap("OnCloseButtnClick");
            Assert.Contains(TextData.Text(706), EngineLoop.Show());
            Assert.False(BadgeOn<RecommendAppsButtonController>());

            // After 23 hours the badge stays off, and a tap gives no hint; 25 more hours make 48
            // in total, and the badge is on again.
            BootLater(server, 23);
            Assert.False(BadgeOn<RecommendAppsButtonController>());
            EngineLoop.Tap("RecommendAppsButton");
            Assert.Equal(hints + 1, Hints);

            BootLater(server, 25);
            Assert.True(BadgeOn<RecommendAppsButtonController>());
        }

        [Fact]
        public void TheShopBadgeShows36HoursAfterItsTapWhichGivesAHint()
        {
            using var server = new LocalServer();
            TestGame.Start();
            server.Use();
            BootLater(server, 0);
            Assert.True(BadgeOn<ShopButtonController>());
            var hints = Hints;

            EngineLoop.Tap("OnShopButtonClick");
            Assert.Equal(hints + 1, Hints);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Shop));
            EngineLoop.Tap("OnCloseClick");
            Assert.Contains(TextData.Text(706), EngineLoop.Show());
            // A second tap in the same session adds no hint.
            EngineLoop.Tap("OnShopButtonClick");
            Assert.Equal(hints + 1, Hints);

            // After 35 hours the badge is still off; 2 more hours make 37, past 36, and it shows
            // again.
            BootLater(server, 35);
            Assert.False(BadgeOn<ShopButtonController>());
            BootLater(server, 2);
            Assert.True(BadgeOn<ShopButtonController>());
        }
    }
}
