/*
 * A serializable table of the animations a character uses, grouped into locomotion, shooting,
 * passing, tackling, being tackled, keeper catches, throwing, strafing and celebration, plus an
 * animator controller reference. Every single-animation slot and both lists are created in their
 * initializers, so a new set has no null entries to guard against. The id gets a GUID at
 * construction, and gets a new one on read if serialized data left it empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Animation = BallGame.Engine.Database.Animation;


namespace Game.Soccer.Engine.Database
{
    /// <summary>
    /// Character animation entries
    /// </summary>
    [Serializable]
    public class AnimationSet
    {
        public string Name = "New Animation Set";

        // identifier
        [SerializeField]
        private string _id = Guid.NewGuid().ToString();

        /// <summary>
        /// IdleAnimations and CelebrateAnimations are lists of variants; every other slot holds
        /// exactly one Animation.
        /// </summary>
        public List<Animation> IdleAnimations = new List<Animation>();
        public Animation WalkAnimation = new Animation();
        public Animation RunAnimation = new Animation();
        public Animation DesperationAnimation = new Animation();

        public List<Animation> CelebrateAnimations = new List<Animation>();

        public Animation ShootIdleAnimation = new Animation();
        public Animation ShootRunAnimation = new Animation();

        public Animation PassIdleAnimation = new Animation();
        public Animation PassRunAnimation = new Animation();

        public Animation TackleHardIdleAnimation = new Animation();
        public Animation TackleSoftIdleAnimation = new Animation();
        public Animation TackleHardRunAnimation = new Animation();
        public Animation TackleSoftRunAnimation = new Animation();

        public Animation TackledHardIdleAnimation = new Animation();
        public Animation TackledHardRunAnimation = new Animation();

        public Animation TackledSoftIdleAnimation = new Animation();

        public Animation TackledHardLeftRunAnimation = new Animation();
        public Animation TackleHardRightRunAnimation = new Animation();

        /// <summary>
        /// Typed as UnityEngine.Object, so any asset can be assigned; nothing here checks its type.
        /// </summary>
        public UnityEngine.Object AnimatorController;
        public Animation TackledSoftRunAnimation = new Animation();

        public Animation CatchLeftLowAnimation = new Animation();
        public Animation CatchLeftMidAnimation = new Animation();
        public Animation CatchLeftHighAnimation = new Animation();
        public Animation CatchLeftShortAnimation = new Animation();

        public Animation CatchRightLowAnimation = new Animation();
        public Animation CatchRightMidAnimation = new Animation();
        public Animation CatchRightHighAnimation = new Animation();
        public Animation CatchRightShortAnimation = new Animation();

        public Animation CatchHighAnimation = new Animation();
        public Animation CatchMidAnimation = new Animation();
        public Animation CatchLowAnimation = new Animation();
        
        public Animation ThrowAnimation = new Animation();

        public Animation StrafeLeftAnimation = new Animation();
        public Animation StrafeRightAnimation = new Animation();

        // foldouts
        public bool LocomotionFoldout = true;
        /// <summary>
        /// These flags default to true and, being public, are serialized with the set, so their
        /// state persists.
        /// </summary>
        public bool TacklingFoldout = true;
        public bool ShootingFoldout = true;
        public bool PassingFoldout = true;
        public bool EmotionFoldout = true;
        public bool KeeperFoldout = true;


        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            // The empty check is repeated because serialized data may hold an empty id that
            // replaced the constructor's GUID; the first read then assigns a new one.
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
    }
}
