using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Database;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.States;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The graph states' rules in a match between two AI teams from the start: Use Abillity, Is Threatened,
    // Toggle FSM, Pass, Find Player and the keeper's dance.
    public class GraphRuleTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        const string Celebrate = "5e3f4769-9778-5d65-9d63-8a49e9689a64";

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

        // A copy of a graph the match runs, so that its states are not the players' own.
        static AIBehaviour Copy(AIBehaviour graph)
        {
            return ((GameObject)UnityEngine.Object.Instantiate(graph.gameObject)).GetComponent<AIBehaviour>();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        // Attack's Use Abillity (Bull Rush) as the start of a graph entered while the player celebrates:
        // it is skipped, and once the celebration ends the graph goes on and may use it again.
        [Fact]
        public void AUseAbillityStateSkippedWhileThePlayerIsInAnAbilityGoesOnAndIsUsedAgain()
        {
            Match match = StartMatch(1);
            SoccerActor player = match.TeamOne.Units[1];
            player.FSMEnabled(false);
            AIBehaviour graph = Copy(player.AIAttackBehaviour);
            var rush = graph.States.OfType<FsmUseAbillity>().Single();
            graph.StartState = rush;
            graph.Reset();

            match.Engine.AbilityFactory.UseAbility(Celebrate, player, null, null);
            graph.Execute(player);
            Assert.Equal("Move To Zone", graph.NextState.Title);
            MatchTests.RunUntil(() => !player.ActiveAbilities.Any(), 10f);

            graph.Execute(player);
            Assert.Equal("Move To Zone", graph.CurrentState.Title);
            graph.SetNextState(rush);
            graph.Execute(player);
            Assert.Same(rush, graph.CurrentState);
            Assert.Equal("Bull Rush", player.ActiveAbilities.Single().Name);
        }

        // Attack's Is Threatened (threshold 30): an opponent just in front of the carrier is a threat,
        // whatever the threat level, and sends him to the Bull Rush chance, not to the dodge.
        [Fact]
        public void AThreatInFrontOfTheCarrierIsAThreatBelowTheThreshold()
        {
            Match match = StartMatch(4);
            SoccerActor carrier = null;
            MatchTests.RunUntil(() => (carrier = match.Engine.Ball.GetPlayer()) != null && carrier.Data.UnitType != UnitType.Keeper
                && !carrier.IsThreatened() && !match.Engine.AbilityFactory.IsActorUsingAbility(carrier.Id), 30f);
            SoccerActor defender = (match.TeamOne.Units.Contains(carrier) ? match.TeamTwo : match.TeamOne).Units[0];
            defender.transform.position = carrier.Pos() + carrier.transform.forward;
            MatchTests.RunUntil(() => carrier.GetFirstThreat() == defender, 1f);

            AIBehaviour attack = carrier.AIAttackBehaviour;
            var evade = attack.States.OfType<IsThreatenedState>().Single();
            Assert.True(evade.UseThreshold && carrier.Info.CurrentThreat <= evade.ThreatThreshold);
            attack.SetNextState(null);
            evade.Enter(carrier);
            Assert.Equal("If Else Formula", attack.NextState.Title);
        }

        // Kick-off's Toggle FSM with only the kick-off team's flag: the other side's keeper is left as he is.
        [Fact]
        public void ToggleFSMLeavesTheKeeperOfATeamNotToggled()
        {
            Match match = StartMatch(1);
            var toggle = Copy(match.KickoffBehaviour).States.OfType<ToggleFSMState>().Single();
            toggle.ToggleAwayTeam = false;
            Team home = match.KickoffTeam;
            Team away = match.Teams.First(t => t != home);
            away.GoalKeeper.FSMEnabled(false);

            toggle.Enter(match);
            Assert.False(away.GoalKeeper.IsFSMEnabled());
            Assert.All(away.Units, u => Assert.True(u.IsFSMEnabled()));
            Assert.True(home.GoalKeeper.IsFSMEnabled());
            Assert.All(home.Units, u => Assert.False(u.IsFSMEnabled()));
        }

        // Kick-off's Pass from a unit the kick-off team does not field: no pass, the kick-off goes on.
        [Fact]
        public void APassFromAUnitTheTeamDoesNotFieldCompletesWithoutAPass()
        {
            Match match = StartMatch(1);
            AIBehaviour kickoff = Copy(match.KickoffBehaviour);
            var pass = kickoff.States.OfType<PassState>().Single();
            pass.SourcePlayer = UnitType.Attacker;
            Assert.Null(match.KickoffTeam.GetSpecificUnit(UnitType.Attacker));

            pass.Enter(match);
            pass.Execute(match);
            Assert.Equal("Toggle Keeper FSM", kickoff.NextState.Title);
        }

        // Find Player and Find And Pass keep the player they found for the states after them.
        [Fact]
        public void TheFoundPlayerIsKeptForTheFollowingStates()
        {
            Match match = StartMatch(1);
            SoccerActor player = match.TeamOne.Units[1];
            var find = new GameObject("find").AddComponent<FindPlayerState>();
            find.Behavour = new GameObject("graph").AddComponent<AIBehaviour>();
            find.Enter(player);
            Assert.NotNull(find.FoundPlayerTarget);
            Assert.Same(player.GetClosestTeamPlayer(), find.FoundPlayerTarget);

            var findAndPass = Copy(player.AIAttackBehaviour).States.OfType<FindAndPassState>().Single();
            findAndPass.Enter(player);
            Assert.NotNull(findAndPass.FoundPlayerTarget);
            Assert.Same(player.GetClosestTeamPlayer(findAndPass.MinDistance), findAndPass.FoundPlayerTarget);
        }

        // A keeper idle and dancing at home (as while the save power-up lasts) goes back to his play
        // once he is no longer idle.
        [Fact]
        public void AKeeperNoLongerIdleStopsDancing()
        {
            Match match = StartMatch(1);
            var keeper = match.TeamTwo.GoalKeeper;
            var animator = keeper.GetComponentInChildren<Animator>();
            keeper.Idle = true;
            MatchTests.RunUntil(() => animator.GetBool("Dance"), 20f);

            // The power-up's end: the dance is stopped and the keeper is no longer idle.
            animator.SetBool("Dance", false);
            keeper.Idle = false;
            EngineLoop.Run(1f);
            Assert.False(animator.GetBool("Dance"));
        }
    }
}
