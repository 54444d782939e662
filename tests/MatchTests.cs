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
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start, then "load ai Stadium Jungle" as a command file would; the first kick-off is played.
        Match StartMatch(int seed)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            Program.Execute("load ai Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            return UnityEngine.Object.FindObjectOfType<Match>();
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

            EngineLoop.Run(135f);
            Assert.Equal(MatchPhase.TimeUpRegularTime, match.MatchPhase);
            Assert.True(match.Score[0] + match.Score[1] > 0);
            Assert.Equal(match.Score[0] + match.Score[1], match.MatchResult.PlayerOneStats.Goals.Count + match.MatchResult.PlayerTwoStats.Goals.Count);
            Assert.Single(Directory.GetFiles(Path.Combine(_dataPath, "stats")));
            Assert.True(GameObject.Find("UI Root/MatchResults").activeSelf);
        }
    }
}
