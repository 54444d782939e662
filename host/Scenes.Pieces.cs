// The smaller pieces the scenes hold besides their screens: in "UI_Scene" the sleep handler and the
// menu's footballer, whose animator plays his trick and MenuCharacterAnimator the trick's effect
// (from the scene's "ParticlePool"); in the stadium the markers' own scripts on the indicator
// templates. The camera (RailCam) and the players' energy bars (EnergyDisplay, in the player prefabs)
// are in the stadium's builder and the data.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildMenuPieces()
        {
            new GameObject("SleepManager").AddComponent<SleepManager>();
            PoolManager.Pools.Create("ParticlePool", new GameObject("ParticlePool"));

            // The effect's template: a particle system, kept out of the scene until the pool spawns it.
            var sparkle = new GameObject("Sparkle");
            sparkle.AddComponent<ParticleSystem>();
            sparkle.SetActive(false);

            var character = new GameObject("MenuCharacter");
            var anim = character.AddComponent<Animator>();
            anim.AddState("Idle", 2f, true);
            anim.AddState("Keepy Uppy", 4f, true);
            var animator = character.AddComponent<MenuCharacterAnimator>();
            animator.Anim = anim;
            animator.AnimationsWithEffects = new[]
            {
                new MenuCharacterAnimator.SpecialsAnimationData
                {
                    StateName = "Keepy Uppy",
                    Effects = new[] { new MenuCharacterAnimator.EffectsData { ParticleFX = sparkle, AttatchmentPlace = HumanBodyBones.RightFoot } },
                    SpawnedEffects = new List<Transform>()
                }
            };
            // The controller's entry state.
            anim.Play("Keepy Uppy");
        }

        // The markers' scripts on Match's indicator templates (the copies Match makes keep them).
        static void AddIndicatorScripts(BallGame.Engine.Game.Match match)
        {
            match.PassTargetIndicator.gameObject.AddComponent<PassTargetIndicator>();
            match.ControlledPlayerIndicator.gameObject.AddComponent<ControlledPlayerIndicator>();
            match.BallLandingIndicator.gameObject.AddComponent<PassLandTargetIndicator>();
        }
    }
}
