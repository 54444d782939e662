/*
 * Serializable record pairing an ability's GameObject prefab with a string name.
 */
using System;
using UnityEngine;

namespace Assets.Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class AbilityContainer
    {
        public GameObject AbilityPrefab;
        public string Name;
    }
}
