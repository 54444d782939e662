/*
 * Defines a player unit as a component. It holds the unit's type, its home and away zone groups,
 * stats stored as strings, additive energy modifiers, animation entries, behaviour GUIDs for AI
 * and actions, and movement tuning. The identifier is created only by RegenerateId and is never
 * created on demand. Clone is a shallow memberwise copy, so it shares reference members with the
 * source and also keeps the source's Id.
 */
using System;
using System.Collections.Generic;
using BallGame.Engine.Controllers;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Engine.Database;
using UnityEngine;
using Engine.Editor.Project.Core.Graph;
using Engine.Game.Soccer.Engine.Enum;

namespace BallGame.Engine.Database
{
    [Serializable]
    public class Unit : MonoBehaviour
    {
        public string Name = "New Player";

        public UnitType UnitType;
        public ZoneGroup ZoneGroupHome;
        public ZoneGroup ZoneGroupAway;

        //items to receive: xp, energy
        //items to cause: defence
        public string XP;
        /// <summary>
        /// These stats are stored as strings, so any numeric use requires conversion by the code
        /// that reads them.
        /// </summary>
        public string ThreatFillRatePerTick;
        public string ThreatLossRatePerTick;
        public string ThreatTickTime;
        public string Attack;
        public string Stamina;
        public string Defence;
        public string MovementSpeed;
        public string DefenceGainAmount;
        public string DefenceLossAmount;
        public string DefencePassAmount;
        public string AnimationEventGroupId;

        /// <summary>
        /// NonSerialized keeps this flag out of saved data, so it is false whenever the unit is
        /// deserialized.
        /// </summary>
        [NonSerialized]
        public bool SpeedOverride;

        [SerializeField]
        public float ThreatRadius = 0.5f;

        // THESE ARE ADDITIVES!! 
        public float SpringEnergyModifier = -1;
        public float TackleEnergyModifier = -.02f;
        public float KnockedDownEnergyModifier = -.1f;
        public float StumbleEnergyModifier = -.1f;
        public float HalfTimeEnergyModifier = .3f;

        [SerializeField]
        public List<string> SpecialAbilities = new List<string>();

        public string AnimationSet;
        public List<AnimationEntry> PossibleAnimations = new List<AnimationEntry>();

        // identifier
        [SerializeField]
        private string _id;

        public bool AbilitiesFoldOut = false;
        public bool SpecialAbilitiesFoldOut = false;

        public GUID AttackAIBehaviour;
        public GUID DefenceAIBehaviour;
        public GUID RecieveBallBehaviour;

        public GUID ActionOneBehaviour;
        public GUID ControlledBehaviour;


        public GUID UIButton1ActionsBehaviour;
        public GUID UIButton2ActionsBehaviour;


        public GUID ActionTwoBehaviour;

        public GUID ActionThreeBehaviour;

        public LayerMask LayerMask;


        public float MaxSpeed = 4f;
        public float JumpHeight = 6f;
        public float Gravity = 15f;
        public float AccelerationRate = 20f;
        public float SprintFactor = 1.3f;
        public float RotationSpeed = 120f;
        public bool CanBeCotrolled = true;

        /// <summary>
        /// Replaces the identifier with a new GUID string. Call it after Clone, because the copy
        /// otherwise reports the source's Id.
        /// </summary>
        public void RegenerateId()
        {
            _id = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Value fields are duplicated, but SpecialAbilities, PossibleAnimations and both zone
        /// groups stay shared with the source, so editing one of them through either unit changes
        /// both.
        /// </summary>
        public Unit Clone()
        {
            return (Unit)this.MemberwiseClone();
        }

        [Serializable]
        public class AnimationEntry
        {
            public string AnimationId;
            public string ActionEventId;
            public string EndEventId;
            public float MaxDistance;
            public bool Active = true;
        }
    }
}
