/*
 * Drives the game through its start, a played campaign match and direct UserManager calls, then
 * checks the results screen, the level-up popup and what a fresh start reads back from the saved
 * profile. Each test restarts the engine with StartGame on a data folder unique to the instance,
 * so a second StartGame sees only what the first run wrote. Dispose resets the engine and deletes
 * that folder. One<T> finds a component and asserts it is the only one. Screen text is checked as
 * "path: value" lines from Program.Show, and presses go through Program.Execute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BallGame.Engine.Database;
using Engine.Game.Soccer.Engine.Database;
using GameCenter.Client.Commands;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J51-J54: after the match: rewards, XP and the level-up popup, campaign progress.
    public class ResultsTests : IDisposable
    {
        /// <summary>
        /// Scene path of the instantiated level-up popup; tests append child names to it both to
        /// read Show lines and to press its buttons.
        /// </summary>
        const string Popup = "UI Root/Camera/LevelUp(Clone)";
        /// <summary>
        /// A fresh folder name for each test instance keeps saved profiles from carrying over
        /// between tests.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // A start of the program, as `dotnet run --project host` does it, on this test's data folder.
        void StartGame()
        {
            // Reset runs first so the state of any earlier start is cleared before the data path
            // changes and scenes are registered again.
            EngineLoop.Reset();
            Debug.Quiet = true;
            // Set before the first scene loads, so the profile is read from and saved to this
            // test's folder.
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            // Two seconds of engine time let the first scene bring up the managers and the profile
            // before the test looks at them.
            EngineLoop.Run(2f);
        }

        static T One<T>() where T : UnityEngine.Object
        {
            // Assert.Single fails unless exactly one object of T exists, so each lookup also
            // checks that the manager was not duplicated.
            return Assert.Single(UnityEngine.Object.FindObjectsOfType<T>());
        }

        static GetUserResponse User
        {
            // Read anew on each use, so after a restart it shows the profile that was just loaded.
            get { return One<Database>().User; }
        }

        static void Press(string path)
        {
            Program.Execute("press " + path, Console.Out);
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
        public void ACampaignMatchEndsOnTheResultsScreenThenGoesBackToTheMenus()
        {
            StartGame();
            // Fixed seed, set after the start, so the AI-played match gives the same result each
            // run.
            UnityEngine.Random.seed = 2;
            var db = One<Database>();
            // 500 XP reaches the first level's end (the menu shows XP 0/500), which is why the
            // popup later reads Level: 2.
            One<UserManager>().UpdateXp(500);
            EngineLoop.Run(1f);
            // As the campaign screen selects a level; the match is played with no one at the controls.
            db.SetUpNextGame(db.AmateurLevels[0], 120);
            Program.Execute("load Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            // The tutorial's last note closed and a thumb resting on the stick: no special-move tray (slow motion).
            Program.Execute("press UI Root/LastNote/OKButton", TextWriter.Null);
            Program.Execute("stick 0 0 141.5", TextWriter.Null);

            // Nobody controls player one, so its goal list must be empty; the expected result text
            // depends on player two: conceded 1 expects Defeated, conceded 0 expects Draw.
            var result = UnityEngine.Object.FindObjectOfType<BallGame.Engine.Game.Match>().MatchResult;
            int conceded = result.PlayerTwoStats.Goals.Count;
            Assert.Empty(result.PlayerOneStats.Goals);
            string screen = Program.Show();
            Assert.Contains("UI Root/MatchResults/GameResult: " + (conceded > 0 ? "Defeated" : "Draw"), screen);
            Assert.Contains("UI Root/MatchResults/ResultsSection/ObjectiveA: Win the match", screen);
            Assert.Contains("UI Root/MatchResults/ResultsSection/ObjectiveB: Score 3 goals", screen);
            // Not won, three goals not scored; a clean sheet kept only when none was let in.
            var objectives = db.AmateurLevels[0].Objectives;
            var rewards = One<RewardsManager>();
            Assert.DoesNotContain(objectives[0].ObjectiveId, rewards.SubsCompleted);
            Assert.DoesNotContain(objectives[1].ObjectiveId, rewards.SubsCompleted);
            // The third objective counts as completed exactly when conceded is 0.
            Assert.Equal(conceded == 0, rewards.SubsCompleted.Contains(objectives[2].ObjectiveId));
            Assert.Contains("UI Root/MatchResults/XPReward: " + rewards.Totals.Xp, screen);
            Assert.Contains(Popup + "/Level: 2", screen);

            // Totals are kept before the presses so they can be compared with the profile after
            // the restart.
            var totals = rewards.Totals;
            Press(Popup + "/NextButton");
            // Choosing SkillB is what the Attack value of 2 checked after the restart rests on.
            Press(Popup + "/SkillB");
            Press("UI Root/MatchResults/ContinueButton");
            Assert.Equal(Program.FirstScene, Application.loadedLevelName);
            StartGame();
            Assert.Equal(2, User.Level);
            Assert.Equal(2f, User.UserStatsProto.Attack);
            Assert.Equal(500u + (uint)totals.Xp, User.Xp);
            // Worked sum: 1000 starting coins, plus the match's coins, plus the +500 coin reward
            // of reaching level 2.
            Assert.Equal(1000u + (uint)totals.Coins + 500u, User.Tokens);
            // The match was not won, so no play is counted; compare
            // WinningALevelCountsThePlayAndUnlocksTheNext, where LevelCompleted gives 1.
            Assert.Equal(0, User.Campaigns[db.AmateurLevels[0].Id].PlayCount);
        }

        [Fact]
        public void LevelUpWaitsForASkillThenPaysItsRewards()
        {
            StartGame();
            // 600 XP passes the 500 needed for level 2; no skill is chosen before the restart.
            One<UserManager>().UpdateXp(600);
            EngineLoop.Run(1f);
            Assert.Contains(Popup + "/Level: 2", Program.Show());

            // Not chosen yet: the next start opens the popup again from the saved flag.
            StartGame();
            Assert.Equal(2, User.Level);
            string screen = Program.Show();
            Assert.Contains(Popup + "/Level: 2", screen);
            Assert.Contains(Popup + "/CoinReward: +500", screen);
            Assert.Contains(Popup + "/RewardA: [icon_coins_2x]", screen);
            Assert.Contains(Popup + "/RewardB: [icon_speed]", screen);
            Press(Popup + "/NextButton");
            Assert.Contains(Popup + "/SkillOptionA: Movement", Program.Show());
            // SkillA is the Movement option shown just above; choosing it removes the popup.
            Press(Popup + "/SkillA");
            Assert.True(GameObject.Find(Popup) == null);

            StartGame();
            Assert.True(GameObject.Find(Popup) == null);
            Assert.False(User.UserFlags[UserFlag.PendingLevelUp]);
            Assert.Equal(2f, User.UserStatsProto.Movement);
            // 1000 starting coins plus the +500 level-2 coin reward.
            Assert.Equal(1500u, User.Tokens);
            // Both reward items of the level appear in the inventory with a count of one.
            Assert.Equal(1, User.InventoryItems["227e212b-4d32-4d7e-9612-bbb4d623a04e"]);
            Assert.Equal(1, User.InventoryItems["11fa266c-cc78-4bb2-b376-04802d2a885c"]);
            Assert.Contains("HUD/Level: Level 2", Program.Show());
        }

        [Fact]
        public void LevelStopsAtTheEndOfTheXpCurve()
        {
            StartGame();
            var user = One<UserManager>();
            // 20000 XP is more than the curve holds: the level stops at 10 and XPTop stays at
            // 14000.
            user.UpdateXp(20000);
            EngineLoop.Run(1f);
            Assert.Equal(10, user.Level);
            Assert.Equal(10, User.Level);
            Assert.Equal(14000, user.XPTop);
            Assert.Contains(Popup + "/CoinReward: +2500", Program.Show());

            // The menu still shows what comes next.
            StartGame();
            Assert.Contains("main_menu/RewardA: +2500 coins", Program.Show());
        }

        [Fact]
        public void WinningALevelCountsThePlayAndUnlocksTheNext()
        {
            StartGame();
            var db = One<Database>();
            db.SetUpNextGame(db.AmateurLevels[0], 120);
            string met = db.AmateurLevels[0].Objectives[1].ObjectiveId;
            // One sub-objective is passed as met; the restart below checks it was stored with the
            // play.
            One<UserManager>().LevelCompleted(new List<string> { met });

            StartGame();
            db = One<Database>();
            CampaignProto first = User.Campaigns[db.AmateurLevels[0].Id];
            Assert.Equal(1, first.PlayCount);
            Assert.Equal(new List<string> { met }, first.SubObjectives);
            Assert.True(User.Campaigns.ContainsKey(db.AmateurLevels[1].Id));
            // Only the first amateur level is done, so the league is not flagged complete.
            Assert.False(User.UserFlags.ContainsKey(UserFlag.AmateurComplete));
        }

        [Fact]
        public void LastLevelOfALeagueCompletesItAndOpensTheNext()
        {
            StartGame();
            var db = One<Database>();
            // The Pro league's levels come with the campaign data of another branch; until then the
            // league is given one level here, a copy of a campaign with an id of its own.
            var pro = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Data/Campaigns/Amateur1"));
            pro.GetComponent<Campaign>().RegenerateIds();
            // Added before the loop, so completing the last amateur level has a Pro level to open.
            db.ProLevelPrefabs.Add(pro);

            foreach (Campaign level in db.AmateurLevels)
            {
                db.SetUpNextGame(level, 120);
                // An empty list means no sub-objectives met, yet each call still counts one play
                // for the level set up just before.
                One<UserManager>().LevelCompleted(new List<string>());
            }
            Campaign last = db.AmateurLevels[db.AmateurLevels.Count - 1];

            Assert.True(User.UserFlags[UserFlag.AmateurComplete]);
            // Finishing the league adds the next league's first level to the profile's campaigns.
            Assert.True(User.Campaigns.ContainsKey(db.ProLevels[0].Id));
            Assert.Equal(1, User.Campaigns[last.Id].PlayCount);
        }
    }
}
