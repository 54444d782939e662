/*
 * Level asset naming the scene to load, its game settings, a spectator size and the X and Y counts
 * of support spots, both 5 by default.
 */
using UnityEngine;

namespace BallGame.Engine.Database
{
    public class Level : Definition
    {
        [SerializeField]
        public string SceneName; // name of scene

        [SerializeField]
        public GameSettings Settings; // game settings

        [SerializeField]
        public SpectatorSize SpectatorCount = SpectatorSize.None; // audience size count

        [SerializeField]
        public int SupportSpotsXCount = 5;

        [SerializeField]
        public int SupportSpotsYCount = 5;

        /// <summary>
        /// Each member carries an explicit integer value; None is 0 and is the default used by
        /// SpectatorCount.
        /// </summary>
        public enum SpectatorSize
        {
            None = 0,
            Tiny = 9,
            Small = 29,
            Medium = 99,
            Large = 999,
            Massive = 9999
        }
    }
}
