/*
 * Checks smaller parts of the game once the menu and a stadium have loaded: the rail camera, the
 * energy bars, the collision manager after a second stadium load, and the menu character's foot
 * effect. StartGame seeds Unity's random generator with 5 so the AI's play repeats from run to
 * run, and it runs no time after loading, so each test drives the engine itself. LoadStadium
 * issues the host's load command for the Jungle stadium with AI sides, runs three seconds and
 * returns the match found.
 */
using System;
using System.IO;
using Assets.Definitions.Code;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 19: the smaller pieces as the start joins them: the stadium's camera and energy bars, the
    // collision pairs after a reload, the menu footballer's trick and its effect.
    public class PiecesTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        void StartGame()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = 5;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
        }

        Match LoadStadium()
        {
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
        public void TheCameraFollowsThePlayAndTheEnergyBarsFaceIt()
        {
            StartGame();
            EngineLoop.Run(2f);
            LoadStadium();
            var rail = UnityEngine.Object.FindObjectOfType<RailCam>();
            var ball = UnityEngine.Object.FindObjectOfType<Ball>();
            for (int second = 0; second < 10; second++)
            {
                EngineLoop.Run(1f);
                Assert.NotNull(rail.Target);
                // The camera aims at the midpoint of its target and the ball plus its offset; its
                // x and z must be within 6 units of that aim clamped to the rail's limits, and its
                // height inside the rail's range.
                Vector3 aim = (rail.Target.transform.position + ball.transform.position) * 0.5f + rail.Offset;
                Vector3 at = rail.transform.position;
                Assert.InRange(at.y, rail.MinY, rail.MaxY);
                Assert.True(Mathf.Abs(at.x - Mathf.Clamp(aim.x, rail.MinX, rail.MaxX)) < 6f && Mathf.Abs(at.z - Mathf.Clamp(aim.z, rail.MinZ, rail.MaxZ)) < 6f);
            }

            // Each bar must match the camera's rotation turned -90 degrees about x to within 0.1
            // degrees.
            Quaternion facing = rail.transform.rotation * Quaternion.Euler(-90f, 0f, 0f);
            EnergyDisplay[] bars = UnityEngine.Object.FindObjectsOfType<EnergyDisplay>();
            Assert.Equal(10, bars.Length);
            foreach (EnergyDisplay bar in bars)
            {
                Assert.True(Quaternion.Angle(facing, bar.Bar.transform.rotation) < 0.1f);
            }
        }

        [Fact]
        public void AfterAReloadCollisionPairsAreKeptForTheNewMatch()
        {
            StartGame();
            EngineLoop.Run(2f);
            LoadStadium();
            // Loading twice checks that the static instance follows the second match's collision
            // manager, so pairing still works there.
            Match match = LoadStadium();
            Assert.Same(match.CollisionManager, CollisionManager.Instance);

            Actor striker = match.TeamOne.Units[1], opponent = match.TeamTwo.Units[1];
            CollisionManager.Instance.AddCollision(striker, opponent);
            Assert.True(CollisionManager.Instance.CheckIfPaired(striker, opponent));
            Assert.True(striker.UsingCollision && opponent.UsingCollision);
        }

        [Fact]
        public void TheMenuFootballerPlaysHisTrickWithItsEffectAfterTheThreadFixDelay()
        {
            StartGame();
            EngineLoop.Tick(1f / 60f);
            var anim = GameObject.Find("MenuCharacter").GetComponent<Animator>();
            Transform foot = anim.GetBoneTransform(HumanBodyBones.RightFoot);
            var effect = foot.GetComponentInChildren<ParticleSystem>();
            // The effect is not emitting after the first frame nor after the second, only about
            // 0.05 seconds later.
            Assert.False(effect.enableEmission);
            EngineLoop.Tick(1f / 60f);
            Assert.False(effect.enableEmission);
            EngineLoop.Run(0.05f, 1f / 60f);
            Assert.True(effect.enableEmission && effect.isPlaying);

            // Leaving the trick for Idle removes the effect from the foot within one 1/30-second
            // frame.
            anim.Play("Idle");
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(0, foot.childCount);
        }
    }
}
