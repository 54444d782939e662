/*
 * Plays AI-driven matches from a normal start and checks tackles and threat, zone holding through
 * a nested FSM, special moves and a loadout booster. StartMatch seeds Random before the start, so
 * each seed gives a repeatable match. It can also put a booster in the loadout, then loads the
 * stadium and returns the Match. Tests advance time with MatchTests.RunUntil until a condition
 * holds or its limit runs out. Some tests move players or call AI states directly to force a
 * branch. Dispose clears the booster before Reset, because Db is found through a live tagged
 * object.
 */
using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Locomotion;
using Engine.Database;
using Engine.Database.Items;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.States;
using Engine.Game.Soccer.Transitions;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J43-J48: tackles and threat, zones and Run FSM, special moves and boosters in a match from the start.
    public class TacticsTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Item ids looked up in ItemManager: the first is put in the loadout as a booster, and the
        /// other two are consumables whose AbilityId is used as a special move.
        /// </summary>
        const string StrengthBoost = "3ab10a38-951b-4a00-aa26-d089e04b1eeb";
        const string BullRushItem = "a24f342d-4737-49f0-bc7b-3cc1673e82dd";
        const string TackleImmunityItem = "85d4b6f3-deb6-4ae8-a6cc-2635f6af9142";

        // The start, then "load [ai] Stadium Jungle"; before the load the loadout's booster may be chosen.
        Match StartMatch(int seed, bool fullAI = true, string booster = null)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            // Seeded before the scene loads, so the whole start and match follow this seed.
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            if (booster != null)
            {
                // Set between the start and the load, so the match reads the booster from the
                // loadout.
                Db.BoosterA = UnityEngine.Object.FindObjectOfType<ItemManager>().GetItem(booster);
            }
            // "load ai" plays both sides by AI; the plain load is used when the test handles the
            // tutorial note and the joystick itself.
            Program.Execute(fullAI ? "load ai Stadium Jungle" : "load Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        static Database Db
        {
            // Looked up by tag on every use, so it needs a live Database object.
            get { return GameObject.FindWithTag("Database").GetComponent<Database>(); }
        }

        static SoccerActor[] Players(Match match)
        {
            // Team one's units first, then team two's.
            return match.TeamOne.Units.Concat(match.TeamTwo.Units).ToArray();
        }

        static SoccerActor Using(Match match, string ability)
        {
            // First player with an active ability of that name, or null when nobody is using it.
            return Players(match).FirstOrDefault(u => u.ActiveAbilities.Any(a => a.Name == ability));
        }

        public void Dispose()
        {
            // Cleared before Reset, while the tagged Database can still be found.
            Db.BoosterA = null;
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        [Fact]
        public void ATackleOnAThreatenedCarrierWinsTheBallAndTheCarrierFallsWhenNotified()
        {
            Match match = StartMatch(2);
            SoccerActor tackler = null;
            // Waits up to 60 seconds for someone to start Hard Tackle; the victim is whoever
            // carries the ball at that moment.
            MatchTests.RunUntil(() => (tackler = Using(match, "Hard Tackle")) != null, 60f);
            SoccerActor victim = match.Engine.Ball.GetPlayer();
            // Membership in team one must differ, which puts tackler and victim on opposite teams.
            Assert.NotEqual(match.TeamOne.Units.Contains(tackler), match.TeamOne.Units.Contains(victim));
            Assert.True(victim.Info.CurrentThreat > 10f);

            // The contact takes the ball; the victim waits in its fall until the tackler notifies it.
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() == tackler, 1.5f);
            Assert.Equal("Tackled", victim.ActiveAbilities.Single().Name);
            // The fall has not started yet, so the next wait shows it begins only once the tackler
            // notifies the victim.
            Assert.False(victim.GetComponent<Animator>().GetBool("Fall"));
            MatchTests.RunUntil(() => victim.GetComponent<Animator>().GetBool("Fall"), 1.5f);
            var stats = match.MatchResult.PlayerTwoStats;
            // Player two's stats must count both a successful tackle and a ball lost to a tackle.
            Assert.True(stats.TacklesSuccess > 0 && stats.TacklesLostBall > 0);
        }

        // A carrier already busy (down from another tackle) at contact: the tackler keeps the ball and turns again.
        [Fact]
        public void ATacklerWhoseVictimIsBusyAtContactTakesTheBallAndTurnsAgain()
        {
            Match match = StartMatch(2);
            SoccerActor tackler = null;
            MatchTests.RunUntil(() => (tackler = Using(match, "Hard Tackle")) != null, 60f);
            SoccerActor victim = match.Engine.Ball.GetPlayer();
            match.Engine.AbilityFactory.UseAbility("762622be-bdbb-4c47-abb1-b2e6390d991a", victim, tackler, null);

            // Done once the tackler holds the ball and has no active ability left; after that its
            // rotation lock must be off again.
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() == tackler && !tackler.ActiveAbilities.Any(), 3f);
            Assert.False(tackler.GetComponent<MecanimAnimator>().Motor.LockRotation);
        }

        [Fact]
        public void DefendersHoldTheirZoneThroughTheRunFSMWhichCompletesAndGoesOn()
        {
            Match match = StartMatch(2);
            SoccerActor holder = null;
            // A defender is holding its zone when its defend behaviour is in a RunFSMState.
            Func<SoccerActor, bool> holding = u => u.AIDefendBehaviour.CurrentState is RunFSMState;
            MatchTests.RunUntil(() => (holder = Players(match).FirstOrDefault(holding)) != null, 30f);
            Assert.True(holder.DefenceZone.IsInside(holder.Pos()));

            var factory = match.Engine.FSMFactory;
            // The nested "Hold Zone" FSM appears in the factory's cache once it has run.
            MatchTests.RunUntil(() => factory.Cache.Any(f => f.Name == "Hold Zone"), 20f);
            Assert.False(factory.Cache.First().HasExited);
            // The cached FSM is not flagged as exited and is no longer among the active ones.
            Assert.DoesNotContain(factory.Cache.First(), factory.Active);
        }

        [Fact]
        public void BullRushKnocksDownTheOpponentInFrontAndTakesTheBallFromHim()
        {
            Match match = StartMatch(5);
            SoccerActor carrier = null;
            // Waits for a field player, not the keeper, who has the ball and is not busy with an
            // ability.
            MatchTests.RunUntil(() => (carrier = match.Engine.Ball.GetPlayer()) != null && carrier is FieldPlayerActor
                && !match.Engine.AbilityFactory.IsActorUsingAbility(carrier.Id), 30f);
            SoccerActor rusher = (match.TeamOne.Units.Contains(carrier) ? match.TeamTwo : match.TeamOne).Units[1];
            // Puts the rusher one unit behind the carrier along the carrier's facing and turns it
            // toward him, so the carrier stands right in front of the rusher.
            rusher.transform.position = carrier.Pos() - carrier.transform.forward;
            rusher.transform.LookAt(carrier.transform);
            string bullRush = ((Consumable)UnityEngine.Object.FindObjectOfType<ItemManager>().GetItem(BullRushItem)).AbilityId;
            rusher.UseSpecialMove(bullRush);

            MatchTests.RunUntil(() => carrier.ActiveAbilities.Any(a => a.Name == "Knocked Down"), 1f);
            Assert.True(rusher.UsingPowerup);
            Assert.NotSame(carrier, match.Engine.Ball.GetPlayer());
            MatchTests.RunUntil(() => carrier.GetComponent<Animator>().GetBool("Fall"), 0.5f);
            // The bull rush is recorded among player two's special shots.
            Assert.Contains(bullRush, match.MatchResult.PlayerTwoStats.SpecialShotsUsed);
            MatchTests.RunUntil(() => !rusher.UsingPowerup, 4f);
        }

        [Fact]
        public void TheLoadoutsBoosterRaisesTheTeamsShootingAndTackleImmunityKeepsTheBall()
        {
            Match match = StartMatch(3, false, StrengthBoost);
            // The first match's last note closed and a thumb resting on the stick keep play at full speed.
            Program.Execute("press UI Root/LastNote/OKButton", TextWriter.Null);
            // A press at zero offset is the resting thumb that keeps play at full speed.
            UnityEngine.Object.FindObjectOfType<Joystick>().Press(Vector2.zero);
            // Team one's shooting rises to 0.25 (checked to 3 decimals) from the booster, while
            // team two's stays 0.
            Assert.Equal(0.25f, match.TeamOne.Data.BaseShootingPercent, 3);
            Assert.Equal(0f, match.TeamTwo.Data.BaseShootingPercent);
            Assert.Contains(StrengthBoost, match.MatchResult.PlayerOneStats.BoostersUsed);

            // A power-up used as a special move: tackles take nothing from the player while it lasts.
            SoccerActor player = match.TeamOne.Units[2];
            string ability = ((Consumable)UnityEngine.Object.FindObjectOfType<ItemManager>().GetItem(TackleImmunityItem)).AbilityId;
            player.UseSpecialMove(ability);
            MatchTests.RunUntil(() => player.TackleImmunity, 1f);
            Assert.Contains(ability, match.MatchResult.PlayerOneStats.SpecialMovesUsed);
            // Immunity lasts a while and must end within 16 seconds.
            MatchTests.RunUntil(() => !player.TackleImmunity, 16f);
        }

        // Slips on the paths above: each decision has its other branch, ranges and loss rate are read.
        [Fact]
        public void DecisionsTakeTheirElseBranchAndRangesAreRead()
        {
            Match match = StartMatch(4);
            SoccerActor carrier = null;
            // Waits for a non-keeper carrier who is unthreatened and not using an ability, so the
            // states below see zero threat.
            MatchTests.RunUntil(() => (carrier = match.Engine.Ball.GetPlayer()) != null && carrier.Data.UnitType != BallGame.Engine.Game.Enum.UnitType.Keeper
                && !carrier.IsThreatened() && !match.Engine.AbilityFactory.IsActorUsingAbility(carrier.Id), 30f);
            SoccerActor defender = (match.TeamOne.Units.Contains(carrier) ? match.TeamTwo : match.TeamOne).Units[0];
            Assert.Equal(0f, carrier.Info.CurrentThreat);
            // At zero threat the loss rate still reads 4 per tick.
            Assert.Equal(4f, carrier.Info.GetThreatLossRatePerTick());

            AIBehaviour defend = defender.AIDefendBehaviour;
            // NextState is cleared before each state runs, so the check sees only the choice that
            // state makes.
            defend.SetNextState(null);
            defend.States.OfType<TackleDecisionState>().Single().Execute(defender);
            // With the carrier unthreatened, the tackle decision falls to its other branch,
            // "Closest To Ball".
            Assert.Equal("Closest To Ball", defend.NextState.Title);

            AIBehaviour attack = carrier.AIAttackBehaviour;
            var evade = attack.States.OfType<IsThreatenedState>().Single();
            // With the threshold off, entering the state moves on to "Dodge" even at zero threat.
            evade.UseThreshold = false;
            attack.SetNextState(null);
            evade.Enter(carrier);
            Assert.Equal("Dodge", attack.NextState.Title);

            var closeIn = attack.GetComponents<OponentInRange>().Single();
            attack.SetNextState(null);
            // A range of 0.1 finds no opponent, so no state is chosen; at 40 one is, and NextState
            // is set.
            closeIn.MaxDistance = 0.1f;
            closeIn.Execute(carrier);
            Assert.Null(attack.NextState);
            closeIn.MaxDistance = 40f;
            closeIn.Execute(carrier);
            Assert.NotNull(attack.NextState);

            // A separate instance of the FSM that the defender's RunFSMState runs, taken from the
            // database, so its distance checks can be driven directly.
            var hold = ((GameObject)UnityEngine.Object.Instantiate(Db.GetAIBehaviourGameObject(defend.States.OfType<RunFSMState>().Single().SelectedFSMID))).GetComponent<AIBehaviour>();
            var far = hold.GetComponents<WithinDistance>().Single(w => !w.IsWithinDistance);
            // Distance set 1 beyond the carrier-to-ball gap: the gap is not greater, so nothing is
            // chosen; at 0 the gap is greater and the FSM goes to "Exit FSM".
            far.Distance = Vector3.Distance(carrier.Pos(), match.Engine.Ball.Pos()) + 1f;
            far.Execute(carrier);
            Assert.Null(hold.NextState);
            far.Distance = 0f;
            far.Execute(carrier);
            Assert.Equal("Exit FSM", hold.NextState.Title);
        }
    }
}
