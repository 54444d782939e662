/*
 * Plays AI-against-AI matches from the real start scene and checks what the players' behaviour
 * graphs make happen: chasing a loose ball, passing, keeper saves and throws, goal celebrations
 * and the keeper's idle routine. Each fact calls StartMatch with a seed, then moves the ball or
 * players by hand and advances time with RunUntil until a condition on the ball or the match
 * holds. Facts are checked through the ball's holder and target, the match status and statistics
 * counters, and Animator booleans.
 */
using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actions;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.States;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J40-J42, J46: the players' behaviour graphs in a match between two AI teams from the start:
    // chase and pick up, pass and receive, shoot, the keeper's save and throw, the celebration.
    public class BehaviourPlayTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each fact gets its own temp folder, named
        /// with 32 hex digits from a fresh GUID; Dispose deletes it.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start, then "load ai Stadium Jungle" as a command file would; the first kick-off is played.
        Match StartMatch(int seed)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            // A fixed seed makes the random draws repeat from run to run; the facts rely on
            // particular seeds, such as seed 2 for the keeper's catch.
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            // Two seconds of game time pass in the first scene before the load command is given.
            EngineLoop.Run(2f);
            Program.Execute("load ai Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            // FindObjectOfType returns null if no Match was created, so a failed load shows up as
            // a null reference in the fact.
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        static bool RunUntil(Func<bool> condition, float seconds)
        {
            // Steps of 1/30 s; the condition is checked before each step, so 5 seconds allows
            // about 150 ticks.
            for (float t = 0f; t < seconds && !condition(); t += 1f / 30f)
            {
                EngineLoop.Tick(1f / 30f);
            }
            // The condition is evaluated once more after the loop, so a state reached on the last
            // tick still counts, and a condition with side effects runs one extra time.
            return condition();
        }

        static Ball Ball(Match match)
        {
            return match.Engine.Ball;
        }

        static Team TeamOf(Match match, SoccerActor actor)
        {
            // First throws InvalidOperationException if the actor is on neither team; keepers
            // match through GoalKeeper as well as through Units.
            return match.Teams.First(t => t.Units.Contains(actor) || t.GoalKeeper == actor);
        }

        static bool Shows(SoccerActor actor, string parameter)
        {
            // GetComponentInChildren also looks at the actor's own object; this reads an Animator
            // boolean that the state graphs set.
            return actor.GetComponentInChildren<Animator>().GetBool(parameter);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            // The folder may never have been written, hence the check; the delete is recursive.
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        [Fact]
        public void ALooseBallIsChasedAndPickedUpByTheClosestPlayer()
        {
            Match match = StartMatch(1);
            Ball ball = Ball(match);
            // This waits until a field player, not a keeper, holds the ball in running play, so
            // the ball is taken away from open play.
            Assert.True(RunUntil(() => match.MatchStatus == MatchStatus.Running && ball.GetPlayer() != null && ball.GetPlayer().Data.UnitType != UnitType.Keeper, 20f));

            // The holder loses the ball at the side of the pitch, away from everyone.
            ball.SetPlayer(null);
            // Clearing the target and the velocity leaves no pass in flight that could carry the
            // ball to someone.
            ball.TargetPlayer = null;
            ball.rigidbody.velocity = Vector3.zero;
            ball.transform.position = new Vector3(6f, 0.15f, -6f);
            // One nearest field player per team, measured right after the ball is placed; the
            // player who later picks it up must be one of these two.
            var closest = match.Teams.Select(t => t.Units.OrderBy(u => Vector3.Distance(u.Pos(), ball.Pos())).First()).ToList();

            Assert.True(RunUntil(() => ball.GetPlayer() != null, 15f));
            Assert.Contains(ball.GetPlayer(), closest);
            // Within 2 m of the spot where the ball was placed, so the ball was collected where it
            // lay rather than after rolling away.
            Assert.True(Vector3.Distance(ball.GetPlayer().Pos(), new Vector3(6f, 0f, -6f)) < 2f);
        }

        [Fact]
        public void AKickOffPassNoOneCollectsIsChasedAllTheSame()
        {
            Match match = StartMatch(1);
            Ball ball = Ball(match);
            Assert.True(RunUntil(() => ball.GetPlayer() != null, 20f));

            // The ball loose with no one meant for it, both teams still Idle from the kick-off.
            ball.SetPlayer(null);
            ball.TargetPlayer = null;
            ball.rigidbody.velocity = Vector3.zero;
            ball.transform.position = new Vector3(6f, 0.15f, -6f);
            // Both teams are forced back to their post-kick-off Idle state, so the chase must
            // start even without a team state change.
            match.TeamOne.CurrentState = match.TeamTwo.CurrentState = TeamState.Idle;

            Assert.True(RunUntil(() => ball.GetPlayer() != null, 15f));
        }

        [Fact]
        public void APassReachesTheTeamMateItIsAimedAt()
        {
            Match match = StartMatch(1);
            Ball ball = Ball(match);
            // The count is taken only after the kick-off pass, so the next increase comes from a
            // pass in open play.
            Assert.True(RunUntil(() => match.FirstPassCompleted, 5f));
            int passes = match.MatchResult.PlayerTwoStats.Passes;

            // A pass in open play: the ball flies to a marked team-mate of the passer.
            Assert.True(RunUntil(() => ball.GetPlayer() == null && ball.TargetPlayer != null && match.MatchResult.PlayerTwoStats.Passes > passes, 60f));
            var passer = ball.GetLastPlayer();
            var receiver = ball.TargetPlayer;
            Assert.NotSame(passer, receiver);
            // TargetPlayer needs a cast to SoccerActor before it can go to TeamOf.
            Assert.Same(TeamOf(match, passer), TeamOf(match, (SoccerActor)receiver));

            Assert.True(RunUntil(() => ball.GetPlayer() != null, 5f));
            Assert.Same(receiver, ball.GetPlayer());
        }

        [Fact]
        public void AShotReachesTheKeeperWhoCatchesAndThrowsItToATeamMate()
        {
            Match match = StartMatch(2);
            Ball ball = Ball(match);
            Assert.All(match.Teams, t => Assert.True(t.GoalKeeper.IsFSMEnabled()));

            // Up to 130 s of play for any ball to be held in hands; the next line requires that
            // the player holding it is a keeper.
            Assert.True(RunUntil(() => ball.IsInHands(), 130f));
            var keeper = ball.GetPlayer();
            Assert.Equal(UnitType.Keeper, keeper.Data.UnitType);
            // A shot by the second team must already be counted, so the catch followed a shot.
            Assert.True(RunUntil(() => match.MatchResult.PlayerTwoStats.Shots > 0, 1f));

            // The throw is checked in two steps: first the keeper lets go, then someone on his own
            // team holds the ball.
            Assert.True(RunUntil(() => ball.GetPlayer() != keeper, 5f));
            Assert.True(RunUntil(() => ball.GetPlayer() != null, 5f));
            Assert.Same(TeamOf(match, keeper), TeamOf(match, ball.GetPlayer()));
        }

        [Fact]
        public void AfterAGoalTheScorersCelebrateTheOthersAreDejectedAndItCountsOnce()
        {
            Match match = StartMatch(1);
            Assert.True(RunUntil(() => match.MatchStatus == MatchStatus.GoalEmotions, 130f));
            Team scored = match.GetGoalTeam();
            Team conceded = match.Engine.GetOpposingTeam(scored);

            // Within 3 s, at least one scorer must be celebrating and at least one player of the
            // conceding team must look dejected.
            Assert.True(RunUntil(() => scored.Units.Any(u => Shows(u, "Celebrate"))
                && conceded.Units.Any(u => Shows(u, "Dejected")), 3f));
            Assert.True(RunUntil(() => match.MatchStatus == MatchStatus.Running && match.FirstPassCompleted, 15f));
            // After play has restarted and the kick-off pass is done, the total is 1, so the goal
            // was counted once although GoalEmotions lasts many ticks.
            Assert.Equal(1, match.Score[0] + match.Score[1]);
            Assert.DoesNotContain(scored.Units, u => Shows(u, "Celebrate"));
        }

        [Fact]
        public void PickUpBallTakesOnlyALooseBall()
        {
            Match match = StartMatch(1);
            Ball ball = Ball(match);
            var holder = match.TeamOne.Units[0];
            var other = match.TeamTwo.Units[0];
            ball.SetPlayer(holder);
            other.transform.position = ball.Pos();
            // The state is driven by hand through Enter and then Execute, without the behaviour
            // graph; the second player stands on the ball.
            var pickUp = other.AIDefendBehaviour.GetComponent<PickUpBallState>();

            pickUp.Enter(other);
            pickUp.Execute(other);
            // While another player holds the ball, the state leaves the holder unchanged.
            Assert.Same(holder, ball.GetPlayer());

            ball.SetPlayer(null);
            pickUp.Enter(other);
            pickUp.Execute(other);
            Assert.Same(other, ball.GetPlayer());
        }

        [Fact]
        public void ApplyVelocityAimsTheBallAtTheReceiverToArriveInTheTimeGiven()
        {
            Match match = StartMatch(1);
            Ball ball = Ball(match);
            var passer = match.TeamOne.Units[0];
            var receiver = match.TeamOne.Units[1];
            ball.SetPlayer(passer);
            // The ability only hosts the variables; the action looks up its target through the
            // "Receiver" actor variable it holds.
            var ability = new GameObject().AddComponent<BallGame.Engine.Database.Ability>();
            var target = new ActorVariable("Receiver") { Value = receiver };
            ability.Variables.ActorVariables.Add(target);
            var action = new GameObject().AddComponent<ApplyVelocityAction>();
            action.ApplyVelocityTarget = target;
            action.UseCustomTime = true;
            action.CustomTime = 1f;

            // The expected path is computed before Execute, from the receiver's predicted position
            // 1 s ahead, matching CustomTime.
            Vector3 distance = receiver.CalcFuturePos(1f, true) - ball.Pos();
            action.Execute(passer, receiver, ability);
            Assert.Same(receiver, ball.TargetPlayer);
            Vector3 velocity = ball.rigidbody.velocity;
            // With a flight time of 1 s, the horizontal speed must equal the horizontal distance
            // (10 m gives about 10 m/s), to one decimal place; height is left out because a pass
            // may arc.
            Assert.Equal(new Vector2(distance.x, distance.z).magnitude, new Vector2(velocity.x, velocity.z).magnitude, 1);
        }

        [Fact]
        public void AnIdleKeeperRunsHomeToHisGoalAndDances()
        {
            Match match = StartMatch(1);
            var keeper = match.TeamTwo.GoalKeeper;
            keeper.Idle = true;

            // An idle keeper must reach the Dance animation within 20 s.
            Assert.True(RunUntil(() => Shows(keeper, "Dance"), 20f));
            Assert.True(Vector3.Distance(keeper.Pos(), keeper.DefenceZone.Center) < 0.2f);
            // An |x| above 15 puts his zone near one end of the pitch, not in the middle.
            Assert.True(Mathf.Abs(keeper.Pos().x) > 15f);
        }

        [Fact]
        public void AKeeperWhoPicksUpALooseBallStaysOnTheGroundAndGoesBackToHisLine()
        {
            Match match = StartMatch(1);
            Ball ball = Ball(match);
            var keeper = match.TeamOne.GoalKeeper;
            Assert.True(RunUntil(() => match.MatchStatus == MatchStatus.Running && ball.GetPlayer() != null, 20f));
            // The keeper's position once play is running is taken as his line.
            Vector3 line = keeper.Pos();

            // The ball lies loose 4 m along his line with a team-mate just beyond it: he runs to it, picks it up and throws it.
            ball.SetPlayer(null);
            ball.TargetPlayer = null;
            ball.rigidbody.velocity = Vector3.zero;
            ball.transform.position = line + new Vector3(0f, 0.15f, -4f);
            var mate = match.TeamOne.Units.OrderBy(u => Vector3.Distance(u.Pos(), ball.Pos())).First();
            // The nearest team-mate is moved next to the ball, one unit along x in the direction
            // of -CurrentSide, so the keeper has someone to throw to.
            mate.transform.position = line + new Vector3(-match.TeamOne.CurrentSide, 0f, -4f);
            float highest = 0f;
            Assert.True(RunUntil(() => ball.GetPlayer() == keeper, 5f));
            // Max is never below zero, so this condition never holds and the full 12 s always run;
            // the loop only records the keeper's greatest height.
            RunUntil(() => (highest = Mathf.Max(highest, keeper.Pos().y)) < 0f, 12f);

            // Below 5 cm at every tick means he never jumped or dived for the ball; he must also
            // have thrown it and be back within 1 m of his line.
            Assert.True(highest < 0.05f);
            Assert.NotSame(keeper, ball.GetPlayer());
            Assert.True(Vector3.Distance(keeper.Pos(), line) < 1f);
        }
    }
}
