/*
 * Stores level-up reward data. A LevelUps component holds an ordered list of LevelUpRewards, and
 * each of those carries its own list of RewardEntry items. Both types get their GUID only through
 * RegenerateIds, with no fallback on read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class LevelUpRewards 
    {
        public string Name = "Level Up Reward";

        // identifier
        [SerializeField]
        private string _id;

        [SerializeField]
        public List<RewardEntry> Rewards = new List<RewardEntry>();

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        public void RegenerateIds()
        {
            _id = System.Guid.NewGuid().ToString();
        }
    }

    [Serializable]
    public class LevelUps : MonoBehaviour
    {
        public string Name = "Level Ups";

        // identifier
        [SerializeField]
        private string _id;

        [SerializeField]
        public List<LevelUpRewards> Levels = new List<LevelUpRewards>();

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Regenerates only this container's id; each entry in Levels has its own RegenerateIds and
        /// keeps its id until that is called.
        /// </summary>
        public void RegenerateIds()
        {
            _id = System.Guid.NewGuid().ToString();
        }
    }
}
