/*
 * Describes a team: base stat levels and percentages, override values, AI behaviour ids, an XP
 * curve key, visuals and a list of player spawn descriptors. The team and each spawner create
 * their ids on the first read of Id. Clone gives the copied team a fresh identity and its own
 * spawner list, filled with individually copied descriptors, so adding or removing spawners on one
 * team does not affect the other.
 */
using System;
using System.Collections.Generic;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;
using Engine.Editor.Project.Core.Graph;
using BallGame.Engine.Game.Enum;
using Assets.Engine.Editor.Util;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class TeamData
    {
        public float BaseMovementPercent;
        public float BaseDefencePercent;
        public float BasePassingPercent;
        public float BaseShootingPercent;

        public float AttackOverride;
        public float SaveOverride;
        public float SpeedOverride;
        public float PassChanceOverride;

        public GUID KickoffAIBehaviour;
        public GUID HalfTimeAIBehaviour;
        public GUID KickoffGoalAIBehaviour;
        public GUID FlockBehaviour;

        public string XPCurve;
      
        public string Icon;
        public string Name = "New Teams";
        public int BaseLevel = 1;
        public int BaseMovement = 1;
        public int BaseDefence = 1;
        public int BasePassing = 1;
        public int BaseShooting = 1;
        public string Texture;

        public List<SpawnPlayerDescriptor> Spawners = new List<SpawnPlayerDescriptor>();

        // identifier
        [SerializeField]
        private string _id;

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            // An empty id counts as missing, so a team loaded without an id gets one on first
            // access and keeps it afterwards.
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }

        public TeamData Clone()
        {
            var newData = (TeamData)MemberwiseClone();
            // Clearing _id makes the copy generate its own GUID on its first Id read instead of
            // sharing the source's.
            newData._id = null;
            // A new list is needed because MemberwiseClone copied only the reference; without it,
            // both teams would edit the same spawner list.
            newData.Spawners = new List<SpawnPlayerDescriptor>();
            
            for (int i = 0; i < Spawners.Count; i++)
            {
                SpawnPlayerDescriptor playerDescriptor = Spawners[i];
                // Each descriptor copy keeps its _id and shares its Prefab reference with the
                // original, so the copied spawners report the same Ids as the source's.
                newData.Spawners.Add(playerDescriptor.Clone());
            }

            return newData;
        }

        [Serializable]
        public class SpawnPlayerDescriptor
        {
            public GameObject Prefab;
            public string ActorSettings;

            public SpawnPointIdentifier SpawnPoint;

            public bool DisplayZones = false;

            /// <summary>
            /// Enabled defaults to true, so new descriptors start active.
            /// </summary>
            public bool Enabled = true;

            // identifier
            [SerializeField]
            private string _id;

            /// <summary>
            /// Unique Identifier for save/load
            /// </summary>
            public string Id
            {
                get
                {
                    if (string.IsNullOrEmpty(_id))
                    {
                        _id = Guid.NewGuid().ToString();
                    }
                    return _id;
                }
            }

            /// <summary>
            /// Unlike TeamData.Clone, this does not clear the id, so the copy keeps the source
            /// descriptor's Id.
            /// </summary>
            public SpawnPlayerDescriptor Clone()
            {
                return (SpawnPlayerDescriptor)MemberwiseClone();
            }
        }
    }
}
