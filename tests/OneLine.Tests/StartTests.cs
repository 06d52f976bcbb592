/*
 * Checks that a start opens on Home with the saved sound setting and that text lookups follow the
 * language named in the environment.
 */
using System;
using Main.Game;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsOnHomeWithTheSavedSoundSetting()
        {
            TestGame.Start();
            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));
            Assert.Contains("SoundOn", EngineLoop.Show());

            // Saved before the restart so the new start reads sound off from the prefs file.
            ApplicationPersistanceInfo.Instance.SoundEnable = false;
            ApplicationPersistanceInfo.Instance.Save();
            TestGame.Restart();

            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));
            var screen = EngineLoop.Show();
            Assert.Contains("SoundOff", screen);
            Assert.DoesNotContain("SoundOn", screen);
        }

        [Fact]
        public void TextDataAnswersFromTheSystemLanguagesList()
        {
            try
            {
                // The language is set before Start or Restart so that the new start reads it.
                Environment.SetEnvironmentVariable("ONELINE_LANGUAGE", "Japanese");
                TestGame.Start();
                Assert.Equal("閉じる", TextData.Text(206));
                Environment.SetEnvironmentVariable("ONELINE_LANGUAGE", "French");
                TestGame.Restart();
                Assert.Equal("Close", TextData.Text(206));
                // The format fills the level name into the unlock header.
                Assert.Equal("LEVEL 2 is unlocked!", TextData.FormatByKey(TextData.clear_dialog_header_level_unlock, "LEVEL 2"));
            }
            finally
            {
                // Cleared in finally so a failing assertion does not leave the language set for
                // other tests.
                Environment.SetEnvironmentVariable("ONELINE_LANGUAGE", null);
            }
        }
    }
}
