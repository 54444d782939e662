using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Code.Engine.AI;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Definitions.CustomAbilities;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Rules of the match's flow (half time, kick-offs, restarts), its controls and its music that the
    // match jobs rest on, each on the plain input that reaches it.
    public class GameFlowRuleTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start: the persistent managers, the profile and the menus, with the menu's music.
        void StartGame(int seed = 0)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
        }

        // The start, then "load [ai] Stadium Jungle" and the seconds given (the first kick-off is played in
        // 3); before the load the teams' data may be changed.
        Match StartMatch(int seed, Action<Database> choose = null, float seconds = 3f, bool fullAI = true)
        {
            StartGame(seed);
            if (choose != null)
            {
                choose(GameObject.FindWithTag("Database").GetComponent<Database>());
            }
            Program.Execute(fullAI ? "load ai Stadium Jungle" : "load Stadium Jungle", TextWriter.Null);
            EngineLoop.Run(seconds);
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        static AudioSource PlayingMusic()
        {
            return Assert.Single(PoolManager.Pools["Music"]._spawned).GetComponent<AudioSource>();
        }

        // A scene the music is chosen by; its content plays no part.
        static void LoadEmptyScene(string name)
        {
            EngineLoop.RegisterScene(name, () => { });
            EngineLoop.LoadScene(name);
        }

        public void Dispose()
        {
            Scenes.FullAI = false;
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        // A team may field no keeper: half time still runs its course to the second half's kick-off, and a
        // restart to the first half's.
        [Fact]
        public void HalfTimeAndRestartGoOnWhenATeamHasNoKeeper()
        {
            Match match = StartMatch(2, db => db.Teams.ForEach(t =>
                t.Spawners.RemoveAll(s => db.GetPlayer(s.ActorSettings).UnitType == UnitType.Keeper)));
            Assert.Null(match.TeamOne.GoalKeeper);
            MatchTests.RunUntil(() => match.MatchPhase == MatchPhase.HalfTime, 70f);
            MatchTests.RunUntil(() => match.MatchPhase == MatchPhase.SecondHalf && match.KickoffBehaviour.HasExited, 15f);

            match.RestartMatch();
            MatchTests.RunUntil(() => match.MatchPhase == MatchPhase.FirstHalf && match.KickoffBehaviour.HasExited, 10f);
            Assert.True(match.GameTimeCountDown > match.Database.TotalGameTime - 10f);
        }

        // An extra half restarts through the half-time switch, which drives the half-time and kick-off
        // behaviours once: each enters its first state once (the behaviours' own log says so).
        [Fact]
        public void AnExtraHalfRunsHalfTimeAndTheKickOffOnce()
        {
            Match match = StartMatch(2);
            var log = new StringWriter();
            TextWriter stderr = Console.Error;
            Console.SetError(log);
            Debug.Quiet = false;
            Engine.Database.AIBehaviour.Debug = true;
            try
            {
                match.RestartExtraHalf();
                MatchTests.RunUntil(() => match.MatchStatus == MatchStatus.Running && match.KickoffBehaviour.HasExited, 15f);
            }
            finally
            {
                Engine.Database.AIBehaviour.Debug = false;
                Debug.Quiet = true;
                Console.SetError(stderr);
            }
            string[] entered = log.ToString().Split('\n').Where(l => l.Contains("[Match]") && l.Contains("[Entering]: Reset Ball")).ToArray();
            Assert.Equal(2, entered.Length);
            Assert.Single(entered, l => l.Contains("HalfTime"));
            Assert.Equal(MatchPhase.SecondHalf, match.MatchPhase);
        }

        // The team AI gives its players back to their AI at each kick-off: the match's first, and the
        // one after a goal.
        [Fact]
        public void TheTeamAIReleasesItsPlayersAtTheKickOffAfterAGoal()
        {
            Match match = null;
            StartMatch(1, null, 0f);
            MatchTests.RunUntil(() => (match = UnityEngine.Object.FindObjectOfType<Match>()) != null && match.MatchStatus == MatchStatus.KickOffTime, 3f);
            var ai = new TeamAI(match.TeamTwo);
            ai.Initialize();
            ai.Update(match.TeamTwo, match.TeamOne, match);
            var player = match.TeamTwo.Units[0];
            Func<MatchStatus, bool> releasedAt = status =>
            {
                for (float t = 0f; t < 130f && match.MatchStatus != status; t += 1f / 30f)
                {
                    ai.StepFixed();
                    EngineLoop.Tick(1f / 30f);
                }
                player.GivePlayerControl();
                ai.StepFixed();
                return match.MatchStatus == status && player.ControlState == UnitControlState.AIControl;
            };
            Assert.True(releasedAt(MatchStatus.KickOffTime));
            Assert.True(releasedAt(MatchStatus.KickOffGoal));
        }

        // With no user manager in the scene during a match, the special-move tray still shows when nothing
        // is pressed.
        [Fact]
        public void TheSpecialMoveTrayWorksWithNoUserManager()
        {
            StartMatch(1, null, 0f, false);
            MatchTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameManager>() != null && UnityEngine.Object.FindObjectOfType<GameManager>().ShowingLastNote, 10f);
            Program.Execute("press UI Root/LastNote/OKButton", TextWriter.Null);
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<UserManager>().gameObject);
            GameObject tray = GameObject.Find("UI Root/InGame/SpecialMoves");
            Program.Execute("stick 0 -1 1", TextWriter.Null);
            EngineLoop.Run(0.5f);
            Assert.True(tray.activeSelf);
            Assert.Equal(0.25f, Time.timeScale);
            Assert.Null(Debug.LastException);
        }

        // A joystick controller with a target and no joystick in the scene: the target slows to a stop.
        [Fact]
        public void WithNoJoystickTheControllersTargetSlowsDown()
        {
            Match match = StartMatch(1);
            UnityEngine.Object.FindObjectOfType<Joystick>().gameObject.SetActive(false);
            var controller = new GameObject("Controller").AddComponent<JoyStickController>();
            controller.Target = match.TeamOne.Units[0];
            controller.Speed = 1f;
            EngineLoop.Run(1f);
            Assert.InRange(controller.Speed, 0f, 0.01f);
            Assert.Null(Debug.LastException);
        }

        // A keyboard proxy on a character runs each frame and hands the arrow keys to its controller.
        [Fact]
        public void TheKeyboardProxyHandsTheArrowKeysToItsController()
        {
            EngineLoop.Reset();
            CharacterLocomotion locomotion = null;
            EngineLoop.Build(() =>
            {
                var character = new GameObject("Character");
                locomotion = character.AddComponent<CharacterLocomotion>();
                character.AddComponent<KeyboardProxy>().Controller = locomotion;
            });
            Input.SetKey(KeyCode.RightArrow, true);
            Input.SetKey(KeyCode.DownArrow, true);
            EngineLoop.Tick(1f / 30f);
            Func<string, object> direction = axis => typeof(AnimatorBase).GetField(axis, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(locomotion);
            Assert.Equal(1f, direction("Horizontal"));
            Assert.Equal(-1f, direction("Vertical"));
        }

        // A scene loaded while the last scene's music still fades in: the track that was fading out
        // goes back to the pool, and the new one comes up to the music's volume.
        [Fact]
        public void MusicPlayedDuringACrossFadeTakesBackTheTrackBeforeIt()
        {
            StartGame();
            LoadEmptyScene("Stadium Jungle");
            EngineLoop.Run(0.2f);
            LoadEmptyScene("Stadium Temple");
            EngineLoop.Run(4f);
            Assert.Equal("Temple Stadium", PlayingMusic().clip.name);
            Assert.Equal(0.05f, PlayingMusic().volume, 3);

            // The same through a sound attached to an emitter.
            Transform emitter = new GameObject("Emitter").transform;
            AudioManager.instance.Play(Resources.Load<AudioClip>("Audio/Music/Jungle Stadium"), emitter, 0.05f, AudioGroup.Music);
            EngineLoop.Run(0.2f);
            AudioManager.instance.Play(Resources.Load<AudioClip>("Audio/Music/Main Menu"), emitter, 0.05f, AudioGroup.Music);
            EngineLoop.Run(4f);
            Assert.Equal("Main Menu", PlayingMusic().clip.name);
            Assert.Equal(0.05f, PlayingMusic().volume, 3);
        }

        // Effects muted: ambience played at the pool's cap, fading in over an older one, is muted too.
        [Fact]
        public void AmbienceFadingInAtItsCapKeepsTheEffectsMute()
        {
            StartGame();
            AudioManager audio = AudioManager.instance;
            audio.MuteFx();
            Transform emitter = new GameObject("Emitter").transform;
            audio.Play(Resources.Load<AudioClip>("Audio/Ambience/crowd-2-0"), emitter, 0.1f, AudioGroup.Ambience);
            audio.Play(Resources.Load<AudioClip>("Audio/Ambience/crowd-2-1"), emitter, 0.1f, AudioGroup.Ambience);
            AudioSource faded = audio.Play(Resources.Load<AudioClip>("Audio/Ambience/crowd-2-2"), emitter, 0.1f, AudioGroup.Ambience);
            Assert.True(audio.DoFade);
            Assert.True(faded.mute);
        }

        // A booster goes back to the pool and comes again under a player of the other team: it raises
        // that team's shooting too.
        [Fact]
        public void ABoosterSpawnedAgainAppliesToItsNewPlayersTeam()
        {
            Match match = StartMatch(1);
            var booster = Resources.Load<GameObject>("Match/Prefabs/AttackBooster");
            var entry = new PrefabEntry();
            float one = match.TeamOne.Data.BaseShootingPercent, two = match.TeamTwo.Data.BaseShootingPercent;
            Transform spawned = entry.Spawn(booster, match.TeamOne.Units[0].transform);
            EngineLoop.Tick(1f / 30f);
            entry.Despawn(spawned.gameObject);
            Assert.Same(spawned, entry.Spawn(booster, match.TeamTwo.Units[0].transform));
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(one + 0.25f, match.TeamOne.Data.BaseShootingPercent, 3);
            Assert.Equal(two + 0.25f, match.TeamTwo.Data.BaseShootingPercent, 3);
        }

        // The charged-shot lesson after a reset has cleared who shot last, with the keeper holding the
        // ball: the lesson goes on, and takes up the striker once the keeper has thrown it back to him.
        [Fact]
        public void TheChargedShotLessonBearsTheKeepersBallWithNoLastShooter()
        {
            Scenes.FullAI = false;
            StartGame(1);
            Program.Execute("press UI Root/TutorialPartOne/NextButton", TextWriter.Null);
            var tutorial = UnityEngine.Object.FindObjectOfType<TutorialGameManager>();
            var match = UnityEngine.Object.FindObjectOfType<Match>();
            MatchTests.RunUntil(() => GameObject.Find("Tutorial/OnBoarding/CenterDialog/Step001") != null, 5f);

            tutorial.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.ShootingCharge);
            tutorial.Reset();
            match.Engine.Ball.SetPlayer(match.TeamTwo.GoalKeeper, true);
            var striker = match.TeamOne.GetSpecificUnit(UnitType.Striker);
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() == striker, 5f);
            EngineLoop.Tick(1f / 30f);
            Assert.True(tutorial.Indicator.activeSelf);
            Assert.Null(Debug.LastException);
        }
    }
}
