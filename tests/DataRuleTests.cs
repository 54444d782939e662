using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Database;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Util;
using Engine.Database.Formulas;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Database;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The maths, positions, formulas, factories and data copies the match and the editor's data rest on.
    public class DataRuleTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start with the persistent managers and the Database; then, if asked, "load ai Stadium Jungle".
        Match Start(int seed, bool match)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            if (!match)
            {
                return null;
            }
            Program.Execute("load ai Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        static Database Db
        {
            get { return GameObject.FindWithTag("Database").GetComponent<Database>(); }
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
        public void NormalizeScalesTheCallersVector()
        {
            var v = new Vector3(3f, 0f, 4f);
            MathTools.Normalize(ref v);
            Assert.Equal(0.6f, v.x, 4);
            Assert.Equal(0.8f, v.z, 4);
        }

        // The line through (0,0)-(4,4) crosses the one through (0,4)-(4,0) at (2,2) on the ground.
        [Fact]
        public void IntersectionPointOfTwoCrossingLines()
        {
            Vector3 p = MathTools.IntersectionPoint(new Vector3(0f, 0f, 0f), new Vector3(4f, 0f, 4f),
                new Vector3(0f, 0f, 4f), new Vector3(4f, 0f, 0f), 0.5f);
            Assert.Equal(2f, p.x, 4);
            Assert.Equal(0.5f, p.y, 4);
            Assert.Equal(2f, p.z, 4);
        }

        // From (2,0,0) the tangents to the unit circle round the origin touch it at (0.5, ±0.866).
        [Fact]
        public void TangentPointsFromAPointOutsideTheCircle()
        {
            Vector3 t1 = Vector3.zero, t2 = Vector3.zero;
            Assert.True(MathTools.GetTangentPoints(Vector3.zero, 1f, new Vector3(2f, 0f, 0f), ref t1, ref t2));
            Assert.Equal(0.5f, t1.x, 4);
            Assert.Equal(0.5f, t2.x, 4);
            Assert.Equal(Mathf.Sqrt(0.75f), Mathf.Abs(t1.z), 4);
            Assert.Equal(-t1.z, t2.z, 4);
        }

        // Each keeper interposes from a point one unit in front of his own goal, whichever side he plays.
        [Fact]
        public void TheRearInterposeTargetLiesInFrontOfEachKeepersGoal()
        {
            Match match = Start(1, true);
            foreach (Team team in new Team[] { match.TeamOne, match.TeamTwo })
            {
                int side = team.CurrentSide;
                GameObject goal = side == -1 ? match.Field.RightGoal : match.Field.LeftGoal;
                Vector3 rear = PositionTools.GetRearInterposeTarget(team.GoalKeeper, match.Field, side);
                Assert.Equal(goal.collider.bounds.center.x - side, rear.x, 3);
                Assert.True(Mathf.Abs(rear.x) < Mathf.Abs(goal.transform.position.x));
            }
        }

        static Formula ValueFormula(string valueType, string statName, string op, float value)
        {
            var gameObject = new GameObject("formula");
            var formula = gameObject.AddComponent<Formula>();
            var action = gameObject.AddComponent<ValueAction>();
            action.ValueType = valueType;
            action.StatName = statName;
            action.Operator = op;
            action.FloatValue = value;
            formula.AddStep(action);
            return formula;
        }

        // "Value Input" with Base Stat "Score Chance" reads the team's score chance, as "Start Value" does.
        [Fact]
        public void AValueInputOfScoreChanceReadsTheTeamsScoreChance()
        {
            Match match = Start(1, true);
            SoccerActor striker = match.TeamTwo.Units[1];
            match.TeamTwo.Data.PassChanceOverride = 0.3f;
            float scoreChance = match.TeamTwo.ScoreChance();
            Assert.NotEqual(scoreChance, match.TeamTwo.PassChance());
            Assert.Equal(scoreChance, ValueFormula("Base Stat", "Score Chance", "Add", 0f).Calculate(0f, striker, null));
        }

        // "Power Of" raises the running value to the input: 3 to the power 2 is 9.
        [Fact]
        public void PowerOfRaisesTheRunningValueToTheInput()
        {
            Match match = Start(1, true);
            Assert.Equal(9f, ValueFormula("Value", null, "Power Of", 2f).Calculate(3f, match.TeamTwo.Units[1], null));
        }

        // A formula id the Database does not have leaves the start value as it is.
        [Fact]
        public void AMissingFormulaLeavesTheStartValue()
        {
            Match match = Start(1, true);
            Assert.Equal(5f, match.Engine.FormulaFactory.Calculate("no-such-formula", 5f, match.TeamTwo.Units[1]));
        }

        // An ability id the Database does not have tests false and calculates nothing.
        [Fact]
        public void AMissingAbilityTestsFalseAndCalculatesZero()
        {
            Match match = Start(1, true);
            SoccerActor striker = match.TeamTwo.Units[1];
            Assert.False(match.Engine.AbilityFactory.TestAbility("no-such-ability", striker, null));
            Assert.Equal(Vector3.zero, match.Engine.AbilityFactory.Calculate("no-such-ability", striker, null));
        }

        // A defender holding his zone through Run FSM is using an FSM while it runs.
        [Fact]
        public void AnActorIsUsingAnFSMWhileItRuns()
        {
            Match match = Start(2, true);
            var factory = match.Engine.FSMFactory;
            SoccerActor holder = null;
            Func<SoccerActor, bool> holding = u => u.AIDefendBehaviour.CurrentState is RunFSMState;
            MatchTests.RunUntil(() => (holder = match.TeamOne.Units.Concat(match.TeamTwo.Units).FirstOrDefault(holding)) != null, 30f);
            Assert.True(factory.IsActorUsingFSM(holder));
        }

        // Variables read from data with no list of a kind find nothing of that kind.
        [Theory]
        [InlineData("string")]
        [InlineData("float")]
        [InlineData("gameObject")]
        [InlineData("actor")]
        [InlineData("vector3")]
        public void ALookupInVariablesWithNoListFindsNothing(string kind)
        {
            var variables = new Variables();
            switch (kind)
            {
                case "string": Assert.Null(variables.GetStringVariable("id")); break;
                case "float": Assert.Null(variables.GetFloatVariable("id")); break;
                case "gameObject": Assert.Null(variables.GetGameObjectVariable("id")); break;
                case "actor": Assert.Null(variables.GetActorVariable("id")); break;
                case "vector3": Assert.Null(variables.GetVector3Variable("id")); break;
            }
        }

        // A copy of a team keeps its name, stats and looks; its spawners are its own.
        [Fact]
        public void ACopyOfATeamKeepsItsDataAndOwnsItsSpawners()
        {
            Start(1, false);
            TeamData team = Db.Teams.First(t => t.Spawners.Count > 0);
            TeamData copy = team.Clone();
            Assert.Equal(team.Name, copy.Name);
            Assert.Equal(team.BaseLevel, copy.BaseLevel);
            Assert.Equal(team.BaseShooting, copy.BaseShooting);
            Assert.Equal(team.Texture, copy.Texture);
            Assert.Equal(team.Icon, copy.Icon);
            Assert.Same(team.KickoffAIBehaviour, copy.KickoffAIBehaviour);
            Assert.Equal(team.Spawners.Count, copy.Spawners.Count);

            SpawnPointIdentifier spawnPoint = team.Spawners[0].SpawnPoint;
            copy.Spawners[0].Enabled = !team.Spawners[0].Enabled;
            copy.Spawners[0].SpawnPoint = spawnPoint == SpawnPointIdentifier.Keeper ? SpawnPointIdentifier.Striker : SpawnPointIdentifier.Keeper;
            Assert.NotEqual(copy.Spawners[0].Enabled, team.Spawners[0].Enabled);
            Assert.Equal(spawnPoint, team.Spawners[0].SpawnPoint);
        }

        // A copy of a stat curve can be edited without changing the curve it came from.
        [Fact]
        public void ACopyOfAStatCurveOwnsItsCurve()
        {
            Start(1, false);
            StatCurves curve = Db.LevelXP;
            int first = curve.Curve[1];
            StatCurves copy = curve.Clone();
            copy.Curve[1] = first + 100;
            Assert.Equal(first, curve.Curve[1]);
            Assert.Equal(first + 100, copy.Get(1));
        }
    }
}
