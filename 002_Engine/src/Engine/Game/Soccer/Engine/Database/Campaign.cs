/*
 * Describes one campaign level as a component. It holds names and a number, a team id, a scene
 * name, icon and background textures, objectives with their rewards, first-time and repeat reward
 * lists, and flat stat additions. Its id comes only from RegenerateIds.
 */
using System;
using System.Collections.Generic;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class Campaign : UnityEngine.MonoBehaviour
    {
        public string Name = "New Level";
        public string DisplayName = "Level ?";

        public string LevelNumber;

        public string TeamId;

        // identifier
        [UnityEngine.SerializeField]
        private string _id;

        public string SceneName;

        /// <summary>
        /// Icon and Background are constructed eagerly, so they are never null on a new instance,
        /// but their ids stay unset until their own Initialize runs.
        /// </summary>
        public AtlasTexture Icon = new AtlasTexture();
        public AtlasTexture Background = new AtlasTexture();

        public List<ObjectiveEntry> Objectives = new List<ObjectiveEntry>();

        public List<RewardEntry> FirstRewards = new List<RewardEntry>();
        public List<RewardEntry> NextRewards = new List<RewardEntry>();
        
        public int AddLevel;
        public int AddDefence;
        public int AddMovement;
        public int AddShooting;
        public int AddPassing;

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Replaces only the campaign's own id; Icon, Background and the objective entries keep
        /// theirs.
        /// </summary>
        public void RegenerateIds()
        {
            _id = Guid.NewGuid().ToString();
        }

        [Serializable]
        public class ObjectiveEntry
        {
            public string RewardCategory;
            public string RewardId;
            public int RewardValue = 1;
            public string ObjectiveId;

        }
    }
}
