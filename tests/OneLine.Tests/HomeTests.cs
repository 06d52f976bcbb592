using System.Linq;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace OneLine.Tests
{
    public class HomeTests
    {
        static string SavedSettings => PlayerPrefs.GetString("ApplicationPersistanceInfo.Singleton");

        static bool BadgeOn(string button) => EngineLoop.Show().Contains("[tap " + button + "]" + System.Environment.NewLine + "      badge");

        [Fact]
        public void TheSoundButtonSavesTheSettingAndSetsTheVolume()
        {
            TestGame.Start();
            EngineLoop.Tap("OnSoundButtonClick");
            Assert.Contains("\"soundEnable\":false", SavedSettings);
            Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), source => Assert.Equal(0f, source.volume));

            EngineLoop.Tap("OnSoundButtonClick");
            Assert.Contains("\"soundEnable\":true", SavedSettings);
            Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), source => Assert.Equal(1f, source.volume));
        }

        [Fact]
        public void TheFeedbackButtonSavesTheSettingAndSilencesTheHaptics()
        {
            TestGame.Start();
            EngineLoop.Tap("OnFeedBackClick");
            Assert.Contains("\"feedbackEnable\":false", SavedSettings);
            Assert.Contains("FeedbackOff", EngineLoop.Show());
            Assert.Equal("", LocalServer.Output(() => HapticFeedback.Generate(Haptic.FeedBackType.ImpactLight)));

            EngineLoop.Tap("OnFeedBackClick");
            Assert.Contains("[Haptic] ImpactLight", LocalServer.Output(() => HapticFeedback.Generate(Haptic.FeedBackType.ImpactLight)));
        }

        [Fact]
        public void ShareSharesTheGamesText()
        {
            TestGame.Start();
            Assert.Contains("[SocialConnector] Share " + TextData.Text(1), LocalServer.Output(() => EngineLoop.Tap("OnShareButtonClick")));
        }

        [Fact]
        public void RankingAndAchievementsSignInAndShowThroughTheHelper()
        {
            TestGame.Start();
            var ranking = LocalServer.Output(() => EngineLoop.Tap("OnRankingButtonClick"));
            Assert.Contains("[Social] local user signed in", ranking);
            Assert.Contains("[Social] ShowLeaderboardUI", ranking);
            Assert.Contains("[Social] ShowAchievementsUI", LocalServer.Output(() => EngineLoop.Tap("OnAchivementButtonClick")));

            bool? scored = null, progressed = null;
            var helper = GameServiceHelper.Create();
            var reports = LocalServer.Output(() =>
            {
                helper.SubmitLeaderBoard(1, 12, ok => scored = ok);
                helper.SubmitStageClearAchievement(0, 2, 3, 8, ok => progressed = ok);
            });
            Assert.Contains("ReportScore leaderboard_luminous 12", reports);
            Assert.Contains("ReportProgress achievement_world1_level3 3", reports);
            Assert.Contains("ReportProgress achievement_all_stages 8", reports);
            Assert.True(scored);
            Assert.True(progressed);
        }

        [Fact]
        public void ANewVersionGivesFiveHintsAndTheThanksDialogOnce()
        {
            TestGame.Start();
            Assert.Equal(new[] { OneLine.Version.BundleVersion }, ApplicationPersistanceInfo.Instance.UpdateInfoHistory);
            Assert.DoesNotContain("InfoDialog", EngineLoop.Show());
            var hints = ItemPersistanceInfo.Instance.HintItemCount;

            ApplicationPersistanceInfo.Instance.UpdateInfoHistory[0] = "1.7.0";
            ApplicationPersistanceInfo.Instance.Save();
            TestGame.Restart();
            Assert.Equal(hints + 5, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.Contains(TextData.Text(704), EngineLoop.Show());

            TestGame.Restart();
            Assert.Equal(hints + 5, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.DoesNotContain("InfoDialog", EngineLoop.Show());
        }

        [Fact]
        public void RecommendListsTheServedAppsButThisGameAndACellOpensItsStore()
        {
            using var server = new LocalServer();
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
            Assert.Contains("titleText: \"Other game\"", screen);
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
            TestGame.Restart();
            EngineLoop.Wait(1);
            Assert.True(BadgeOn("RecommendAppsButton"));
            var hints = ItemPersistanceInfo.Instance.HintItemCount;

            EngineLoop.Tap("RecommendAppsButton");
            Assert.Equal(hints + 1, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Recommend));
            EngineLoop.Tap("OnCloseButtnClick");
            Assert.Contains(TextData.Text(706), EngineLoop.Show());
            Assert.False(BadgeOn("RecommendAppsButton"));

            server.Date = server.Date.AddHours(23);
            TestGame.Restart();
            EngineLoop.Wait(1);
            Assert.False(BadgeOn("RecommendAppsButton"));
            EngineLoop.Tap("RecommendAppsButton");
            Assert.Equal(hints + 1, ItemPersistanceInfo.Instance.HintItemCount);

            server.Date = server.Date.AddHours(25);
            TestGame.Restart();
            EngineLoop.Wait(1);
            Assert.True(BadgeOn("RecommendAppsButton"));
        }

        [Fact]
        public void TheShopBadgeShows36HoursAfterItsTapWhichGivesAHint()
        {
            using var server = new LocalServer();
            TestGame.Start();
            server.Use();
            TestGame.Restart();
            EngineLoop.Wait(4);
            Assert.True(BadgeOn("OnShopButtonClick"));
            var hints = ItemPersistanceInfo.Instance.HintItemCount;

            EngineLoop.Tap("OnShopButtonClick");
            Assert.Equal(hints + 1, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Shop));
            EngineLoop.Tap("OnCloseClick");
            Assert.Contains(TextData.Text(706), EngineLoop.Show());
            EngineLoop.Tap("OnShopButtonClick");
            Assert.Equal(hints + 1, ItemPersistanceInfo.Instance.HintItemCount);

            server.Date = server.Date.AddHours(35);
            TestGame.Restart();
            EngineLoop.Wait(4);
            Assert.False(BadgeOn("OnShopButtonClick"));
            server.Date = server.Date.AddHours(2);
            TestGame.Restart();
            EngineLoop.Wait(4);
            Assert.True(BadgeOn("OnShopButtonClick"));
        }
    }
}
