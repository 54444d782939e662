using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The rules of play the behaviour graphs rest on: an actor's velocity and angles, the ball's kick
    // and shot count, and the team's choice of a team-mate, in a match in a stadium.
    public class PlayRuleTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start, then "load [ai] Stadium Jungle" as a command file would; the first kick-off is played.
        Match StartMatch(int seed, bool fullAI = true)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            Program.Execute(fullAI ? "load ai Stadium Jungle" : "load Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += 1f / 30f)
            {
                EngineLoop.Tick(1f / 30f);
            }
            return condition();
        }

        // Stands an actor at a point of the pitch, facing the way given.
        static void Place(SoccerActor actor, Vector3 position, Vector3 facing)
        {
            actor.transform.position = position;
            actor.transform.rotation = Quaternion.LookRotation(facing);
            actor.ThreatenedBy.Clear();
        }

        // The velocity the actor works out at the end of each frame (internal to the game).
        static Vector3 Velocity(Actor actor)
        {
            return (Vector3)typeof(Actor).GetProperty("Velocity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(actor);
        }

        static int Shots(Match match)
        {
            return match.MatchResult.PlayerOneStats.Shots + match.MatchResult.PlayerTwoStats.Shots;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        // Moves its object a step each frame after the engine's Update, as a scripted move would.
        class Mover : MonoBehaviour
        {
            public Vector3 Step;

            void LateUpdate()
            {
                transform.position += Step;
            }
        }

        // An actor moved during a frame works out a velocity pointing the way he moves.
        [Fact]
        public void AnActorsVelocityPointsTheWayHeMoves()
        {
            Match match = StartMatch(1);
            var keeper = match.TeamOne.GoalKeeper;
            keeper.gameObject.AddComponent<Mover>().Step = new Vector3(0f, 0f, 0.1f);

            EngineLoop.Tick(1f / 30f);
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(3f, Velocity(keeper).z, 1);
        }

        // The best pass target is the team-mate in view who faces the holder most.
        [Fact]
        public void TheBestPassTargetIsTheTeamMateFacingTheHolder()
        {
            Match match = StartMatch(1);
            var units = match.TeamOne.Units;
            SoccerActor holder = units[0], facing = units[1], away = units[2];
            Place(match.TeamOne.GoalKeeper, new Vector3(-15f, 0f, 10f), Vector3.right);
            Place(holder, new Vector3(0f, 0f, 10f), Vector3.right);
            Place(facing, new Vector3(10f, 0f, 13f), new Vector3(-10f, 0f, -3f));
            Place(away, new Vector3(10f, 0f, 7f), Vector3.right);

            Assert.Equal(0f, facing.AngleTo(holder), 1);
            Assert.Same(facing, holder.VisionController.FindBestPassTarget());
        }

        // ApplyForce kicks the ball to land on the point given in the time its power gives.
        [Fact]
        public void ApplyForceKicksTheBallToTheTargetInTime()
        {
            Match match = StartMatch(1);
            Ball ball = match.Engine.Ball;
            ball.SetPlayer(null);
            ball.rigidbody.velocity = Vector3.zero;
            ball.transform.position = new Vector3(5f, 0.15f, 0f);
            var target = new Vector3(0f, 0.15f, 10f);
            float time = Vector3.Distance(ball.Pos(), target) / 10f;

            ball.ApplyForce(target, 10f);
            Vector3 velocity = ball.rigidbody.velocity;
            Vector3 flat = new Vector3(velocity.x, 0f, velocity.z) * time;
            Assert.True(Vector3.Distance(new Vector3(5f, 0f, 0f) + flat, new Vector3(target.x, 0f, target.z)) < 0.01f);
        }

        // A shot followed to its end is counted once, when someone takes the ball, goal or not.
        [Fact]
        public void AShotThatMissesIsCountedWhenTheBallIsTaken()
        {
            Match match = StartMatch(1);
            Ball ball = match.Engine.Ball;
            var shooter = match.TeamOne.Units.First(u => u.Data.UnitType != UnitType.Keeper);
            ball.SetPlayer(null);
            ball.rigidbody.velocity = Vector3.zero;
            ball.transform.position = new Vector3(6f, 0.15f, -6f);
            int shots = Shots(match);

            ball.StartCoroutine(ball.AddShotStat(shooter));
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(shots, Shots(match));

            ball.SetPlayer(match.TeamTwo.GoalKeeper);
            EngineLoop.Tick(1f / 30f);
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(shots + 1, Shots(match));
        }

        // A random team-mate of a kind is none when only the one excluded, or no one, is of that kind.
        [Fact]
        public void ARandomTeamMateOfAKindIsNoneWhenThereIsNoOther()
        {
            Match match = StartMatch(1);
            Team team = match.TeamOne;
            var defender = team.Units.Single(u => u.Data.UnitType == UnitType.DefenderCenter);
            Assert.DoesNotContain(team.Units, u => u.Data.UnitType == UnitType.ForwardCenter);

            var pick = Task.Run(() => team.GetRandomDefender(defender));
            Assert.True(pick.Wait(TimeSpan.FromSeconds(5)));
            Assert.Null(pick.Result);
            Assert.Null(team.GetRandomAttacker());
        }

        // The player closest to the goal the team attacks, wherever the team's own object stands.
        [Fact]
        public void TheClosestPlayerToGoalIsTheOneNearestTheGoalTheTeamAttacks()
        {
            Match match = StartMatch(1);
            Team team = match.TeamOne;
            Vector3 goal = team.TargetGoalTransform.position;
            Vector3 middle = team.transform.position;
            Assert.True(Vector3.Distance(goal, middle) > 10f);
            for (int i = 0; i < team.Units.Count; i++)
            {
                Place(team.Units[i], middle + new Vector3(0f, 0f, i - 2f), Vector3.right);
            }
            Place(team.Units[0], goal + (middle - goal).normalized * 2f, Vector3.right);

            Assert.Same(team.Units[0], team.GetClosestPlayerToGoal());
        }

        // An AI side's pass goes to the closest team-mate it can reach safely; a player of the other
        // side standing in the way makes a pass unsafe.
        [Fact]
        public void APassGoesToTheClosestSafeTeamMateAndAnOpponentInTheWayMakesItUnsafe()
        {
            Match match = StartMatch(1, false);
            Team team = match.TeamTwo;
            var units = team.Units;
            var others = match.TeamOne.Units;
            Place(team.GoalKeeper, new Vector3(-15f, 0f, 10f), Vector3.right);
            Place(units[0], new Vector3(0f, 0f, 0f), Vector3.right);
            Place(units[1], new Vector3(0f, 0f, 5f), Vector3.right);
            Place(units[2], new Vector3(6f, 0f, -8f), Vector3.right);
            Place(units[3], new Vector3(9f, 0f, 12f), Vector3.right);
            for (int i = 0; i < others.Count; i++)
            {
                Place(others[i], new Vector3(-12f, 0f, i * 3f - 3f), Vector3.right);
            }

            SoccerActor receiver;
            Vector3 passTarget;
            Assert.True(team.FindPass(units[0], out receiver, out passTarget, 1f));
            Assert.Same(units[1], receiver);

            var from = new Vector3(0f, 0.5f, 0f);
            var to = new Vector3(0f, 0.5f, 5f);
            Assert.True(team.IsPassSafeFromAllOpponents(from, to, units[1]));
            Place(others[0], new Vector3(0f, 0f, 2.5f), Vector3.right);
            Assert.False(team.IsPassSafeFromAllOpponents(from, to, units[1]));
        }
    }
}
