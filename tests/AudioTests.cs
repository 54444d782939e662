/*
 * Tests for the music, the sound pools, the mute and volume settings and the match sounds. Each
 * test calls StartGame, which resets the engine loop, points persistent data at a temporary folder
 * of its own, registers the scenes and runs the first scene for two seconds. Dispose undoes this
 * after each test. The assertions read two things: the log of clip names in AudioSource.played,
 * where muted plays end in " (muted)", and the spawned lists of named PoolManager pools. Call
 * invokes methods by name through reflection, such as Initialize and Update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Controllers;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actions;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Engine;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J57 (mute, volume), J58, J59: music and sounds through the AudioManager and MusicController the
    // start's menu makes. Match sounds run on the smallest objects their classes read (no stadium yet).
    public class AudioTests : IDisposable
    {
        /// <summary>
        /// The folder name is unique to this test instance, so settings one test saves are not read
        /// by another.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// beforeStart runs after the reset but before the first scene loads, so objects it creates
        /// already exist when that scene's managers start.
        /// </summary>
        void StartGame(Action beforeStart = null)
        {
            EngineLoop.Reset();
            beforeStart?.Invoke();
            Debug.Quiet = true;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            // Two seconds of ticks let the first scene start its menu, its AudioManager and its
            // music before the test looks at them.
            EngineLoop.Run(2f);
        }

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so every test
        /// leaves an empty engine loop and no data folder behind.
        /// </summary>
        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        /// <summary>
        /// Names are relative to "Audio/", so Clip("Effects/ball-net") loads
        /// "Audio/Effects/ball-net".
        /// </summary>
        static AudioClip Clip(string name)
        {
            return Resources.Load<AudioClip>("Audio/" + name);
        }

        /// <summary>
        /// Assert.Single fails unless exactly one object is spawned in the pool, so this also
        /// checks that only one track is playing.
        /// </summary>
        static AudioSource Playing(string pool)
        {
            return Assert.Single(PoolManager.Pools[pool]._spawned).GetComponent<AudioSource>();
        }

        // A scene the music is chosen by; its content plays no part.
        static void LoadEmptyScene(string name)
        {
            // The scene's builder does nothing, so only the scene's name can affect which music is
            // chosen.
            EngineLoop.RegisterScene(name, () => { });
            EngineLoop.LoadScene(name);
        }

        /// <summary>
        /// The method is found by name among public and non-public instance methods and invoked
        /// with no arguments.
        /// </summary>
        static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
        }

        /// <summary>
        /// The log starts with the one menu play. At 93 s of game time there is still one entry,
        /// and by 95 s there are two. Four seconds later the new copy is at full volume with under
        /// 5 s played. Each later scene load adds one more entry.
        /// </summary>
        [Fact]
        public void MusicFollowsTheLoadedSceneAndBlendsAtTheEnd()
        {
            StartGame();
            Assert.Equal(new[] { "Main Menu" }, AudioSource.played);
            Assert.Equal(0.05f, Playing("Music").volume);

            // Two seconds before the end the theme starts again, faded in over the old one.
            EngineLoop.Run(91f);
            Assert.Single(AudioSource.played);
            EngineLoop.Run(2f);
            Assert.Equal(2, AudioSource.played.Count);
            EngineLoop.Run(4f);
            // The third argument is the number of decimal places to compare, which allows for
            // small errors left over from the fade.
            Assert.Equal(0.05f, Playing("Music").volume, 3);
            Assert.True(Playing("Music").time < 5f);

            LoadEmptyScene("Stadium Jungle");
            EngineLoop.Run(4f);
            Assert.Equal("Jungle Stadium", Playing("Music").clip.name);
            Assert.Equal(0.05f, Playing("Music").volume, 3);

            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(4f);
            Assert.Equal("Main Menu", Playing("Music").clip.name);
            Assert.Equal(new[] { "Main Menu", "Main Menu", "Jungle Stadium", "Main Menu" }, AudioSource.played);
        }

        /// <summary>
        /// Both settings are changed after the menu track has started, so the test checks that they
        /// reach a source that is already playing.
        /// </summary>
        [Fact]
        public void MuteAndVolumeSettingsReachWhatPlaysAndWhatComes()
        {
            StartGame();
            var db = UnityEngine.Object.FindObjectOfType<Database>();
            var music = UnityEngine.Object.FindObjectOfType<MusicController>();
            AudioManager audio = AudioManager.instance;
            AudioSource menuTrack = Playing("Music");

            music.MuteMusic();
            music.ChangeVolume(0.2f);
            Assert.True(db.MuteMusic && menuTrack.mute);
            Assert.Equal(0.2f, menuTrack.volume);

            // This effect starts before MuteFx, so its later mute shows that MuteFx reaches
            // sources already playing.
            AudioSource net = audio.Play(Clip("Effects/ball-net"), Vector3.zero, AudioGroup.Effects);
            Assert.False(net.mute);
            audio.MuteFx();
            audio.ChangeVolume(0.5f);
            Assert.True(db.MuteFx && net.mute);
            // The AudioManager's volume goes to AudioListener.volume, which scales all audio.
            Assert.Equal(0.5f, AudioListener.volume);
            audio.Play(Clip("Ambience/crowd-2-0"), Vector3.zero, 0.1f, AudioGroup.Ambience);
            audio.Play(Clip("Ambience/crowd-2-1"), Vector3.zero, 0.1f, AudioGroup.Ambience);
            audio.Play(Clip("Ambience/crowd-2-2"), Vector3.zero, 0.1f, AudioGroup.Ambience);
            // The log shows that every sound started after its setting was muted plays muted: the
            // three ambience clips and the Temple track.
            LoadEmptyScene("Stadium Temple");
            Assert.Equal(new[] { "Main Menu", "ball-net", "crowd-2-0 (muted)", "crowd-2-1 (muted)", "crowd-2-2 (muted)", "Temple Stadium (muted)" },
                AudioSource.played);

            // A second MuteFx call toggles the mute off again, both in the Database and on the
            // playing source.
            audio.MuteFx();
            Assert.False(db.MuteFx || net.mute);
        }

        /// <summary>
        /// Seven different effects are played into a pool that keeps six, so the first one played
        /// is the one switched off.
        /// </summary>
        [Fact]
        public void PoolsEvictTheOldestAndCrossFadeAmbience()
        {
            StartGame();
            AudioManager audio = AudioManager.instance;
            string[] effects = { "ball-net", "ball-post", "ball-lawn", "ball-keeper", "ball-board", "whistle-short", "whistle-long" };
            var sources = effects.Select(e => audio.Play(Clip("Effects/" + e), Vector3.zero, AudioGroup.Effects)).ToList();
            SpawnPool sound = PoolManager.Pools["Sound"];
            Assert.Equal(6, sound.Count);
            Assert.False(sources[0].gameObject.activeSelf);
            // One instance a clip: playing a clip again restarts it.
            Assert.Same(sources[1], audio.Play(Clip("Effects/ball-post"), Vector3.zero, AudioGroup.Effects));
            Assert.Equal(6, sound.Count);
            // Each effect goes back to the pool when its clip has played.
            EngineLoop.Run(2f);
            // The effects are all short enough that two seconds empties the pool.
            Assert.Equal(0, sound.Count);

            AudioSource line = audio.Play(Clip("Effects/crowd-horn"), Vector3.zero, AudioGroup.Commentator);
            audio.Play(Clip("Effects/whistle-goal"), Vector3.zero, AudioGroup.Commentator);
            // The Commentator pool keeps one source, so the second line replaces the first.
            Assert.Equal(1, PoolManager.Pools["Commentator"].Count);
            Assert.False(line.gameObject.activeSelf);

            // Each ambience clip is given a target volume of 0.1. The third starts silent with a
            // fade running, and within 8 s it reaches 0.1 while the earliest one drops to 0.
            AudioSource old = audio.Play(Clip("Ambience/crowd-2-0"), Vector3.zero, 0.1f, AudioGroup.Ambience);
            audio.Play(Clip("Ambience/crowd-2-1"), Vector3.zero, 0.1f, AudioGroup.Ambience);
            AudioSource faded = audio.Play(Clip("Ambience/crowd-2-2"), Vector3.zero, 0.1f, AudioGroup.Ambience);
            Assert.True(audio.DoFade);
            Assert.Equal(0f, faded.volume);
            EngineLoop.Run(8f);
            Assert.False(audio.DoFade);
            Assert.True(old.volume <= 0f);
            Assert.Equal(0.1f, faded.volume, 3);

            // A second manager (a scene's own) plays through the pools the first one made.
            var second = new GameObject("AudioManager").AddComponent<AudioManager>();
            second.Play(Clip("Effects/ball-net"), Vector3.zero, AudioGroup.Effects);
            // A count of one shows that the second manager used the existing "Sound" pool and did
            // not create a new one.
            Assert.Equal(1, sound.Count);
        }

        /// <summary>
        /// Only the objects these controllers read are built, and the log is checked in the order
        /// the sounds are started.
        /// </summary>
        [Fact]
        public void MatchSoundsPlayFromTheirBanksAndFollowMuteFx()
        {
            // An ability's kick sound, made (as the game's data is) before the AudioManager wakes.
            GameObject kick = null;
            StartGame(() =>
            {
                kick = new GameObject("Kick");
                kick.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(kick);
                var sound = kick.AddComponent<PlaySoundAction>();
                sound.SoundEffect = Clip("Effects/ball-kick");
                sound.PlaySoundOptions = PlaySoundEnum.Position;
                sound.Volume = 1f;
            });
            // The holder is inactive while its SoccerEngine and Match are added and wired up by
            // hand. The Engine property is set through reflection.
            var holder = new GameObject("Match");
            holder.SetActive(false);
            var engine = holder.AddComponent<SoccerEngine>();
            engine.AudioManager = AudioManager.instance;
            var match = holder.AddComponent<Match>();
            match.AudioSet = Resources.Load<AudioSet>("Audio/AudioSet");
            typeof(Match).GetProperty("Engine").SetValue(match, engine);
            // Initialize is called before any static SoundFXController sound below is played.
            Call(new SoundFXController(match), "Initialize");
            var crowd = new CrowdController(engine);
            AudioSource.played.Clear();

            // A ball hitting a board.
            var ball = new GameObject("Ball");
            ball.AddComponent<SphereCollider>();
            ball.AddComponent<Rigidbody>().velocity = new Vector3(10f, 0f, 0f);
            ball.AddComponent<Ball>();
            var board = new GameObject("Board");
            board.tag = "Board";
            board.AddComponent<BoxCollider>();
            board.transform.position = new Vector3(2f, 0f, 0f);
            // At 10 units a second the ball covers the 2 units to the board within half a second,
            // so "ball-board" is the first entry in the log.
            EngineLoop.Run(0.5f);
            SoundFXController.WhistleLong.Play(AudioGroup.Effects);
            SoundFXController.Whistle2Short1Long.Play(AudioGroup.Effects);
            // The ability is cloned for the match and plays through the AudioManager there is now.
            ((GameObject)UnityEngine.Object.Instantiate(kick)).GetComponent<PlaySoundAction>().Execute(null, null, null);
            // Four clips are playing: the board hit, both whistles and the kick.
            Assert.Equal(4, PoolManager.Pools["Sound"].Count);

            // The commentator keeps a line while it plays unless a more important one comes.
            var commentator = new Commentator(match);
            var goal = new SoundEntry(1, new List<AudioClip> { Clip("Effects/crowd-horn") }, AudioManager.instance);
            // Two entries of priority 1: the one already playing keeps on, and the fanfare never
            // appears in the log.
            commentator.NewEvent(goal);
            commentator.NewEvent(new SoundEntry(1, new List<AudioClip> { Clip("Effects/crowd-fanfare") }, AudioManager.instance));
            Assert.True(goal.IsPlaying());
            // A priority 2 entry stops the playing line, so the log goes from crowd-horn straight
            // to whistle-short.
            commentator.NewEvent(new SoundEntry(2, new List<AudioClip> { Clip("Effects/whistle-short") }, AudioManager.instance));
            Assert.False(goal.IsPlaying());

            // The crowd: ambience by its mood, then now and then a fanfare, drums or a horn.
            Call(crowd, "Update");
            EngineLoop.Run(1f);
            Call(crowd, "Update");
            EngineLoop.Run(14f);
            Call(crowd, "Update");
            Assert.Equal(new[] { "ball-board", "whistle-long", "whistle-goal", "ball-kick", "crowd-horn", "whistle-short", "crowd-2-4" },
                AudioSource.played.Take(7));
            Assert.Contains(AudioSource.played[7], new[] { "crowd-fanfare", "crowd-drumming", "crowd-horn" });

            // After MuteFx the log is cleared, so every entry that follows comes from the crowd or
            // an effect started while muted.
            AudioManager.instance.MuteFx();
            AudioSource.played.Clear();
            EngineLoop.Run(16f);
            Call(crowd, "Update");
            EngineLoop.Run(1f);
            Call(crowd, "Update");
            SoundFXController.BallNet.Play(Vector3.zero, 1f, AudioGroup.Effects);
            Assert.Contains("crowd-2-4 (muted)", AudioSource.played);
            Assert.Contains("ball-net (muted)", AudioSource.played);
            Assert.All(AudioSource.played, p => Assert.EndsWith("(muted)", p));
        }
    }
}
