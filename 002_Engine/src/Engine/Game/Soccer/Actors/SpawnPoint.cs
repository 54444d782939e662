/*
 * Scene marker component whose SpawnId tells individual spawn points apart.
 */
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.Actors
{
    [System.Serializable]
    [AddComponentMenu("Game Engine/Actor/Spawn Point")]
    public class SpawnPoint : MonoBehaviour
    {
        public SpawnPointIdentifier SpawnId;
    }
}
