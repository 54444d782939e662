/*
 * Plays whole matches through the host's engine loop and checks what the match produces: phases,
 * score, goal minutes, side swaps, restarts, stats files and sounds. Each test calls StartMatch,
 * which resets the loop, fixes the random seed and the data folder, loads the first scene and runs
 * it for two seconds. It then sends the load command and runs three more seconds, so the first
 * kick-off is over before the test looks at anything. RunUntil moves the loop forward in ticks of
 * 1/30 second, and the other rule test classes use it too. Dispose resets the loop and deletes the
 * test's data folder.
 */
using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J23-J29, J36-J39, J50: a match in a stadium, from kick-off to full time, both sides on their AI.
    public class MatchTests : IDisposable
    {
        /// <summary>
        /// The folder name takes a new Guid for each instance, and xUnit makes a new instance for
        /// each test, so a stats file written by one test never shows up in another test's folder.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start, then "load [ai] Stadium Jungle" as a command file would; the first kick-off is played.
        Match StartMatch(int seed, bool fullAI = true)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            // The seed decides how the match plays out, and the time limits and outcomes these
            // tests expect depend on that seed.
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            Program.Execute(fullAI ? "load ai Stadium Jungle" : "load Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        // Plays on until the condition holds (at most the seconds given).
        internal static void RunUntil(Func<bool> condition, float seconds)
        {
            // The condition is checked before each tick, and a condition that already holds stops
            // the loop before any tick. A limit of 1f allows about 30 ticks.
            for (float t = 0f; t < seconds && !condition(); t += 1f / 30f)
            {
                EngineLoop.Tick(1f / 30f);
            }
            // The condition is checked once more after the loop, so a condition still false when
            // time runs out fails the test.
            Assert.True(condition());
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
        public void AMatchBetweenTwoAITeamsReachesFullTimeAndWritesItsStats()
        {
            Match match = StartMatch(1);
            Assert.Equal(MatchPhase.FirstHalf, match.MatchPhase);
            Assert.Equal(MatchStatus.Running, match.MatchStatus);
            Assert.Equal(4, match.TeamOne.Units.Count);
            Assert.NotNull(match.TeamTwo.GoalKeeper);

            // This waits up to 200 seconds of match time for regular time to end. The Run(3f)
            // after it gives the match three more seconds to show its results and write the stats.
            RunUntil(() => match.MatchPhase == MatchPhase.TimeUpRegularTime, 200f);
            EngineLoop.Run(3f);
            Assert.True(match.Score[0] + match.Score[1] > 0);
            // Each goal on the scoreboard must have exactly one goal minute recorded, counted over
            // both players' stats.
            Assert.Equal(match.Score[0] + match.Score[1], match.MatchResult.PlayerOneStats.Goals.Count + match.MatchResult.PlayerTwoStats.Goals.Count);
            // The folder belongs to this test alone, so a single file means exactly one stats
            // record was written.
            Assert.Single(Directory.GetFiles(Path.Combine(_dataPath, "stats")));
            Assert.True(GameObject.Find("UI Root/MatchResults").activeSelf);
            // The match is heard: kicks, the referee's whistles and the crowd.
            Assert.Contains("ball-kick", AudioSource.played);
            Assert.Contains("whistle-long", AudioSource.played);
            Assert.Contains(AudioSource.played, clip => clip.StartsWith("crowd-"));
        }
    
        [Fact]
        public void AGoalShowsTheBannerCountsTheMinuteAndPlayRestarts()
        {
            Match match = StartMatch(1);
            RunUntil(() => match.Score[0] + match.Score[1] > 0, 130f);
            var banner = UnityEngine.Object.FindObjectOfType<Banner>();
            Assert.True(banner.Content.activeSelf);
            short minute = match.MatchResult.PlayerTwoStats.Goals.Single();
            // The upper bound is the elapsed time cut to a whole number, plus one. For example, a
            // total of 100 and a countdown of 63.4 leave 36.6 elapsed, so the minute may be 1 to
            // 37.
            Assert.InRange(minute, 1, (int)(match.Database.TotalGameTime - match.GameTimeCountDown) + 1);

            RunUntil(() => match.MatchStatus == MatchStatus.KickOffGoal, 1f);
            RunUntil(() => match.MatchStatus == MatchStatus.Running, 15f);
            Assert.False(banner.Content.activeSelf);
            RunUntil(() => match.FirstPassCompleted, 3f);
        }

        [Fact]
        public void HalfTimeSwapsSidesAndTheSecondHalfKicksOff()
        {
            Match match = StartMatch(2);
            Transform ownGoal = match.TeamOne.TargetGoalTransform;
            RunUntil(() => match.MatchPhase == MatchPhase.HalfTime, 80f);
            // After the sides swap, TeamOne is on side -1 and TeamTwo on side 1, and TeamOne's
            // target goal changes.
            Assert.Equal(-1, match.TeamOne.CurrentSide);
            Assert.Equal(1, match.TeamTwo.CurrentSide);
            Assert.NotSame(ownGoal, match.TeamOne.TargetGoalTransform);

            RunUntil(() => match.MatchPhase == MatchPhase.SecondHalf && match.MatchStatus == MatchStatus.Running, 15f);
            // In the second half the countdown is at most half of the total game time.
            Assert.InRange(match.GameTimeCountDown, 0f, match.Database.TotalGameTime / 2f);
        }

        [Fact]
        public void RestartPlaysAFreshMatchAndQuitGoesBackToTheMenus()
        {
            Match match = StartMatch(3);
            RunUntil(() => match.MatchPhase == MatchPhase.SecondHalf, 80f);
            match.RestartMatch();
            RunUntil(() => match.MatchPhase == MatchPhase.FirstHalf && match.MatchStatus == MatchStatus.Running, 10f);
            Assert.Equal(new[] { 0, 0 }, match.Score);
            Assert.Empty(match.MatchResult.PlayerTwoStats.Goals);
            // A restart puts TeamOne back on side 1, its side for the first half.
            Assert.Equal(1, match.TeamOne.CurrentSide);
            // The fresh match began less than ten seconds ago, so the countdown is still within
            // ten of the full time.
            Assert.True(match.GameTimeCountDown > match.Database.TotalGameTime - 10f);

            match.ForceEndMatch();
            EngineLoop.Run(1f);
            Assert.Equal(Program.FirstScene, Application.loadedLevelName);
            Assert.Null(UnityEngine.Object.FindObjectOfType<Match>());
        }

        [Fact]
        public void ThePlayersTeamsPossessionTimesAndPlayTimeAreKept()
        {
            // With fullAI false, the load command leaves TeamOne to the user, which is why it is
            // the controlled team.
            Match match = StartMatch(4, false);
            Assert.Same(match.TeamOne, match.ControlledTeam);
            // The tutorial's last note closed and a thumb resting on the stick: the special-move tray
            // (and its slow motion) stays away.
            Program.Execute("press UI Root/LastNote/OKButton", TextWriter.Null);
            Program.Execute("stick 0 0 75", TextWriter.Null);
            var one = match.MatchResult.PlayerOneStats;
            var two = match.MatchResult.PlayerTwoStats;
            Assert.True(one.BallOwnedTime + two.BallOwnedTime > 55f);
            Assert.True(one.AttackTime + one.DefenceTime > 0f && two.AttackTime + two.DefenceTime > 0f);
            Assert.Equal(1u, match.Database.User.TotalPlayTime);
        }
    }
}
