using System;
using System.IO;
using System.Reflection;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Locomotion;
using Engine.Database;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Graph;
using Engine.FSM;
using Engine.Game.Core.Enums;
using Engine.Game.Soccer.Actions;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Components.Motor;
using Engine.Util.Action;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The abilities' actions (animation, sound, timing, physics, checks) on a match's own players,
    // each run as an ability runs it: Initialize once, then Execute each frame until it moves on.
    public class ActionRuleTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The tackle's animation in the Database: its contact (0.3 s) and end (0.7 s) events.
        const string TackleGroup = "806da8cb-635d-4631-9092-282ae576a434";
        const string TackleDescriptor = "197fbc3a-4c5a-4791-b586-261be51bcd49";
        const string TackleContact = "0e501a17-60a8-4ed5-981c-1b8b11a56047";
        const string TackleEnd = "54234603-a88e-448b-8c6e-35f8c8d01153";
        const string PassSpeed = "57a30a59-8bb8-56ff-b363-d2ffd8683cfc";

        // The start, then "load ai Stadium Jungle" as a command file would, until the first kick-off is played;
        // the two players the actions run on are left out of their AI.
        Match StartMatch()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = 1;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            Program.Execute("load ai Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(3f);
            Match match = UnityEngine.Object.FindObjectOfType<Match>();
            Assert.True(RunUntil(() => match.MatchStatus == MatchStatus.Running, 20f));
            match.TeamOne.Units[0].FSMEnabled(false);
            match.TeamTwo.Units[0].FSMEnabled(false);
            return match;
        }

        static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += 1f / 30f)
            {
                EngineLoop.Tick(1f / 30f);
            }
            return condition();
        }

        // Executes the action once a frame until it moves on; returns its answer and the time it took.
        static ActionBase.ReturnType Run(ActionBase action, Actor actor, Actor target, Ability ability, float seconds, out float took)
        {
            var result = ActionBase.ReturnType.Execute;
            for (took = 0f; took < seconds; took += 1f / 30f)
            {
                result = action.Execute(actor, target, ability);
                if (result != ActionBase.ReturnType.Execute)
                {
                    break;
                }
                EngineLoop.Tick(1f / 30f);
            }
            return result;
        }

        static Ability NewAbility()
        {
            return new GameObject("Ability").AddComponent<Ability>();
        }

        // An action's own copy of a variable, as its prefab keeps it: the ability's id, not its value.
        static ActorVariable Template(ActorVariable variable, SoccerActor value)
        {
            var template = new ActorVariable(variable.Name) { Value = value };
            typeof(NamedVariable).GetField("_id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(template, variable.Id);
            return template;
        }

        static bool TurnLocked(Actor actor)
        {
            return actor.GetComponent<Motor>().LockRotation;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        MecanimAnimationMoveSyncAction Tackle(string endEventId, bool waitForEnd)
        {
            var action = new GameObject("Move Sync").AddComponent<MecanimAnimationMoveSyncAction>();
            action.AnimationEventGroupId = TackleGroup;
            action.AnimationEventDescriptorId = TackleDescriptor;
            action.AnimationEventId = TackleContact;
            action.AnimationEndEventId = endEventId;
            action.Target = MecanimAnimationMoveSyncAction.MoveSyncTarget.Target;
            action.WaitForAnimationComplete = waitForEnd;
            return action;
        }

        // Move Sync locks the player's turn while he runs into the tackle; when it moves on he can turn again.
        [Fact]
        public void MoveSyncGivesTheTurnBackWhenItMovesOn()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var target = match.TeamTwo.Units[0];
            target.transform.position = actor.Pos() + new Vector3(1.5f, 0f, 0f);
            float took;

            // Not waiting for the end: it moves on at the contact.
            var action = Tackle(TackleEnd, false);
            action.Initialize(actor, target, NewAbility());
            Assert.Equal(ActionBase.ReturnType.Continue, Run(action, actor, target, null, 2f, out took));
            Assert.InRange(took, 0.25f, 0.5f);
            Assert.False(TurnLocked(actor));

            // No end event configured: the next tackle plays to its contact all the same.
            EngineLoop.Run(1f);
            action = Tackle(null, false);
            action.Initialize(actor, target, NewAbility());
            Assert.Equal(ActionBase.ReturnType.Continue, Run(action, actor, target, null, 2f, out took));
            Assert.InRange(took, 0.25f, 0.5f);
            Assert.False(TurnLocked(actor));

            // ... and one told to wait for an end that never comes moves on at its fail-safe time.
            EngineLoop.Run(1f);
            action = Tackle(null, true);
            action.Initialize(actor, target, NewAbility());
            Assert.Equal(ActionBase.ReturnType.Continue, Run(action, actor, target, null, 3f, out took));
            Assert.InRange(took, 1.2f, 1.6f);
            Assert.False(TurnLocked(actor));
        }

        // Play And Wait For holds the player as the animation's descriptor says until its event.
        [Fact]
        public void PlayAndWaitForReleasesThePlayerAtItsEvent()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var database = match.Engine.Database;
            var descriptor = database.GetMecanimAnimationDescriptor(database.GetMecanimAnimationEventSet(TackleGroup), TackleDescriptor);
            descriptor.Animation.FlexibleSpeed = true;
            descriptor.Animation.FlexibleRotation = true;
            var action = new GameObject("Wait For").AddComponent<MecanimAnimationWaitForAction>();
            action.AnimName = "Tackle";
            action.AnimationEventGroupId = TackleGroup;
            action.AnimationEventDescriptorId = TackleDescriptor;
            action.AnimationEventId = TackleContact;

            action.Initialize(actor, null, NewAbility());
            Assert.True(TurnLocked(actor) && actor.GetComponent<MecanimAnimatorBase>().LockMovement);
            actor.gameObject.SendMessage("OnAction", "Contact");
            Assert.Equal(ActionBase.ReturnType.Continue, action.Execute(actor, null, null));
            Assert.False(TurnLocked(actor));
            Assert.False(actor.GetComponent<MecanimAnimatorBase>().LockMovement);
        }

        // Play Animation plays its animation on each run of its ability, not only on the first.
        [Fact]
        public void PlayAnimationPlaysAgainOnItsNextRun()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var animator = actor.GetComponent<Animator>();
            var action = new GameObject("Play").AddComponent<PlayMecanimAnimationAction>();
            action.AnimName = "Celebrate";
            action.LoopCount = 1;
            float took;

            action.Initialize(actor, null, null);
            Assert.Equal(ActionBase.ReturnType.Continue, Run(action, actor, null, null, 1f, out took));
            Assert.False(animator.GetBool("Celebrate"));

            action.Initialize(actor, null, null);
            Assert.Equal(ActionBase.ReturnType.Execute, action.Execute(actor, null, null));
            Assert.True(animator.GetBool("Celebrate"));
        }

        // The sound of a variable actor plays on the actor the ability's variable holds now.
        [Fact]
        public void SoundsOnAVariableActorPlayOnWhatTheVariableHoldsNow()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var mate = match.TeamOne.Units[1];
            var kick = Resources.Load<AudioClip>("Audio/Effects/ball-kick");
            var ability = NewAbility();
            var receiver = new ActorVariable("Receiver") { Value = mate };
            ability.Variables.ActorVariables.Add(receiver);

            // Play Sound: the action's own copy is empty, the ability's variable holds the team-mate.
            var sound = new GameObject("Sound").AddComponent<PlaySoundAction>();
            sound.SoundEffect = kick;
            sound.PlaySoundOptions = PlaySoundEnum.VariableActor;
            sound.Volume = 1f;
            sound.PlaySoundTarget = Template(receiver, null);
            AudioSource.played.Clear();
            Assert.Equal(ActionBase.ReturnType.Continue, sound.Execute(actor, null, ability));
            Assert.Equal(new[] { "ball-kick" }, AudioSource.played);

            // ... and the other way round: no one to play on now, whatever the copy held.
            receiver.Value = null;
            sound.PlaySoundTarget = Template(receiver, mate);
            Assert.Equal(ActionBase.ReturnType.Exit, sound.Execute(actor, null, ability));

            // Ball Sync's kick sound, played with the pass.
            receiver.Value = mate;
            match.Engine.Ball.SetPlayer(actor);
            var pass = new GameObject("Pass").AddComponent<BallSyncEventAction>();
            pass.AnimationEventGroupId = "bd9cd93b-e10e-5319-82d6-0eeda1b68329";
            pass.AnimationEventDescriptorId = "1e0adbfd-3288-53a0-bb9b-ed71acbb3fb9";
            pass.AnimationReleaseEventId = "eafc0006-522a-5e0d-b738-4991b193dd94";
            pass.AnimationEndEventId = "0b8fb059-882b-52fd-9f96-364fab3cd71b";
            pass.TimeFormula = PassSpeed;
            pass.VelocityOnEvent = false;
            pass.SoundEffect = kick;
            pass.PlaySoundOptions = PlaySoundEnum.VariableActor;
            pass.Volume = 1f;
            pass.PlaySoundTarget = Template(receiver, null);
            AudioSource.played.Clear();
            pass.Initialize(actor, mate, ability);
            Assert.Same(mate, match.Engine.Ball.TargetPlayer);
            Assert.Equal(new[] { "ball-kick" }, AudioSource.played);
        }

        // Wait with no custom time waits as long as its float variable says.
        [Fact]
        public void WaitTakesItsTimeFromItsVariable()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var ability = NewAbility();
            var time = new FloatVariable("Time") { Value = 0.5f };
            ability.Variables.FloatVariables.Add(time);
            var wait = new GameObject("Wait").AddComponent<WaitAction>();
            wait.WaitTime = 3f;
            wait.UseCustomTime = false;
            wait.Time = time;
            float took;

            wait.Initialize(actor, null, ability);
            Assert.Equal(ActionBase.ReturnType.Continue, Run(wait, actor, null, ability, 5f, out took));
            Assert.InRange(took, 0.45f, 0.7f);
        }

        // Apply Velocity with its target variable holding no one leaves the ball as it is.
        [Fact]
        public void ApplyVelocityToAnEmptyTargetLeavesTheBall()
        {
            Match match = StartMatch();
            var passer = match.TeamOne.Units[0];
            var ball = match.Engine.Ball;
            ball.SetPlayer(passer);
            var ability = NewAbility();
            var target = new ActorVariable("Receiver");
            ability.Variables.ActorVariables.Add(target);
            var action = new GameObject("Velocity").AddComponent<ApplyVelocityAction>();
            action.ApplyVelocityTarget = target;
            action.UseCustomTime = true;
            action.CustomTime = 1f;

            Assert.Equal(ActionBase.ReturnType.Continue, action.Execute(passer, null, ability));
            Assert.Same(passer, ball.GetPlayer());
        }

        // Get Blocking Player finds the opponent standing between the ball and the team-mate aimed at,
        // on the layers chosen in its mask (here the one the players are on).
        [Fact]
        public void BlockingPlayerIsFoundOnTheMasksLayers()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var mate = match.TeamOne.Units[1];
            var blocker = match.TeamTwo.Units[0];
            var ball = match.Engine.Ball;
            ball.SetPlayer(null);
            ball.transform.position = new Vector3(0f, 0.15f, 0f);
            // He stands across the line, his feet beside it.
            blocker.transform.position = new Vector3(3f, 0f, 0f);
            blocker.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f));
            mate.transform.position = new Vector3(6f, 0f, 0f);
            var ability = NewAbility();
            var stored = new ActorVariable("Blocker");
            ability.Variables.ActorVariables.Add(stored);
            var action = new GameObject("Blocking").AddComponent<BlockingPlayerAction>();
            action.StoredBlockingPlayer = stored;
            action.Mask = 1 << blocker.gameObject.layer;
            action.UseTarget = true;

            Assert.Equal(ActionBase.ReturnType.Continue, action.Execute(actor, mate, ability));
            Assert.Same(blocker, stored.Value);
        }

        // If Else Formula: a failed check that runs an AI behaviour runs it on the acting player.
        [Fact]
        public void AFailedFormulaRunsItsBehaviourOnTheActor()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var graph = new GameObject("Done");
            var behaviour = graph.AddComponent<AIBehaviour>();
            behaviour.Id = GUID.Create(null);
            var exit = graph.AddComponent<ExitFSMState>();
            exit.Behavour = behaviour;
            behaviour.StartState = exit;
            behaviour.States.Add(exit);
            match.Engine.Database.AIBehaviours.Add(behaviour);
            var ability = NewAbility();
            var other = new ActorVariable("Other");
            ability.Variables.ActorVariables.Add(other);
            var check = new GameObject("If Else").AddComponent<IfElseFomulaAction>();
            check.FormulaOne = PassSpeed;
            check.FormulaTwo = PassSpeed;
            // Two equal values fail the Greater check.
            check.EqualityType = Equality.Greater;
            check.FailAction = "Run AI Behaviour";
            check.FailureAIBehaviourId = behaviour.Id;
            check.FailureActorVariable = other;
            check.FailureWaitForAbilityOrBehaviour = true;
            float took;

            // No current target: the behaviour runs, exits, and the check moves on.
            check.Initialize(actor, null, ability);
            Assert.Equal(ActionBase.ReturnType.Continue, Run(check, actor, null, ability, 1f, out took));
        }

        // Spawn Particle on the actor option, at the base position: the effect goes on the target.
        [Fact]
        public void AParticleOnTheTargetGoesOnTheTarget()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var target = match.TeamTwo.Units[0];
            var action = new GameObject("Particle").AddComponent<SpawnParticleAction>();
            action.ParticleEffect = new GameObject("Spark");
            action.SpawnParticleTargetOptions = SpawnParticleEnum.Actor;
            action.AttatchToBasePos = true;
            action.ParticleLifeTime = 1f;

            Assert.Equal(ActionBase.ReturnType.Continue, action.Execute(actor, target, null));
            Transform spark = Assert.Single(PoolManager.Pools["ParticlePool"]._spawned);
            Assert.Same(target.transform, spark.parent);
        }

        // Look At the friendly goal turns the player to his own team's goal, whoever the target is.
        [Fact]
        public void LookAtTheFriendlyGoalFacesTheActorsOwnGoal()
        {
            Match match = StartMatch();
            var actor = match.TeamOne.Units[0];
            var opponent = match.TeamTwo.Units[0];
            var action = new GameObject("Look At").AddComponent<LookAtAction>();
            action.LookAtOption = LookAtEnum.FriendlyGoal;
            Vector3 goal = match.TeamOne.TargetGoalTransform.position;

            foreach (var target in new[] { opponent, null })
            {
                actor.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f));
                Assert.Equal(ActionBase.ReturnType.Continue, action.Execute(actor, target, null));
                Vector3 toGoal = goal - actor.Pos();
                toGoal.y = 0f;
                Assert.True(Vector3.Dot(actor.transform.forward, toGoal.normalized) > 0.99f);
            }
        }
    }
}
