/*
 * Boots the program to its first scene on a temporary data folder, then checks the managers, the
 * saved guest profile, the menu's top bar and the first tutorial part. Most checks start the game
 * a second time and read back what the first start saved. The assembly attribute turns off
 * parallel test runs, because the tests share the static EngineLoop, Program and Application
 * state.
 */
using System;
using System.IO;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // J01-J04, J64: the start boots to the main menu with the player's saved profile.
    public class StartTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // A start of the program, as `dotnet run --project host` does it, on this test's data folder.
        void StartGame()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
        }

        static T One<T>() where T : UnityEngine.Object
        {
            return Assert.Single(UnityEngine.Object.FindObjectsOfType<T>());
        }

        static void AssertOneOfEachManager()
        {
            // Each manager must exist exactly once. This also runs after a scene reload, to show
            // that the reload did not add a second set.
            One<Database>(); One<UserManager>(); One<ItemManager>(); One<IAPBase>(); One<DeviceSocialBase>();
            One<AdManager>(); One<AnalyticsManager>(); One<AudioManager>(); One<MusicController>();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        [Fact]
        public void SecondStartReadsWhatTheFirstSaved()
        {
            StartGame();
            AssertOneOfEachManager();
            // The first start itself writes the guest profile file into the data folder.
            Assert.True(File.Exists(Path.Combine(_dataPath, "user_Guest.bytes")));
            var user = One<UserManager>();
            Assert.True(user.IsReady && One<ItemManager>().IsReady);
            Assert.Equal("Guest", One<Database>().User.UserName);

            user.AddUserFlag(UserFlag.TutorialComplete, true, false);
            user.AddSkillPoint(UserManager.Skill.Passing, false);
            user.UpdateCoins(250);
            // Reloading the first scene within the same run; the managers must still be single
            // afterwards.
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(1f);
            AssertOneOfEachManager();

            StartGame();
            var saved = One<Database>().User;
            // 1000 starting coins plus the 250 added above.
            Assert.Equal(1250u, saved.Tokens);
            Assert.True(saved.UserFlags[UserFlag.TutorialComplete]);
            // After one skill point, Passing reads 2 after the restart.
            Assert.Equal(2f, saved.UserStatsProto.Passing);
            // The profile's first campaign must come back with a non-null SubObjectives list.
            Assert.NotNull(saved.Campaigns[First(saved)].SubObjectives);
        }

        static string First(GameCenter.Client.Commands.GetUserResponse user)
        {
            // Returns the first key enumerated, or null when the profile has no campaigns.
            foreach (string id in user.Campaigns.Keys) return id;
            return null;
        }

        [Fact]
        public void MenuShowsTopBarAndNextLevelRewards()
        {
            StartGame();
            string screen = Program.Show();
            Assert.Contains("HUD/Coins: 1000", screen);
            Assert.Contains("HUD/Level: Level 1", screen);
            // A new profile shows 0 XP out of the 500 needed for level 2.
            Assert.Contains("HUD/XP: 0/500", screen);
            Assert.Contains("HUD/TeamName: Guest United", screen);
            Assert.Contains("HUD/TeamIcon: [crest_00]", screen);
            Assert.Contains("main_menu/NextLevel: Level 2 unlocks", screen);
            Assert.Contains("main_menu/RewardA: +500 coins", screen);
            Assert.Contains("main_menu/RewardBDetail: 2x Coins", screen);
            Assert.Contains("main_menu/RewardCImg: [icon_speed]", screen);
        }

        [Fact]
        public void SkippingTutorialPartOneIsRemembered()
        {
            StartGame();
            Assert.True(GameObject.Find("UI Root/TutorialPartOne") != null);

            // Skipping sets TutorialP1Complete at once, which the next start reads to leave part
            // one out.
            Program.Execute("press UI Root/TutorialPartOne/SkipButton", Console.Out);
            Assert.True(GameObject.Find("UI Root/TutorialPartOne") == null);
            Assert.True(One<UserManager>().GetFlagValue(UserFlag.TutorialP1Complete));

            StartGame();
            Assert.True(GameObject.Find("UI Root/TutorialPartOne") == null);
            // With part one flagged as done, the next start shows part two in its place.
            Assert.True(GameObject.Find("UI Root/TutorialPartTwo") != null);
        }
    }
}
