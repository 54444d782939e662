/*
 * Builds a set of event sound entries from the current match's audio set and publishes them
 * through static fields, so any code can play them without a controller reference. The constructor
 * only caches the match, its engine and that engine's audio manager. Initialize later reads the
 * match's AudioSet and wraps each clip with that audio manager. Because the fields are static,
 * every instance writes to the same entries, so the set from the most recently initialized
 * controller is the one in effect.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using UnityEngine;

namespace BallGame.Engine.Controllers
{
    /// <summary>
    /// Load sound fx that don't require pitch stuff or randomness - no entities in our game require any special "ambient" sound sifts -
    /// they are all event driven
    /// </summary>
    public class SoundFXController : Controller
    {
        /// <summary>
        /// Static, so the values are shared by all instances and are readable without one; they
        /// hold null until some instance has run Initialize.
        /// </summary>
        public static SoundEntry BallPost;
        public static SoundEntry BallLawn;
        public static SoundEntry BallNet;
        public static SoundEntry BallBoard;
        public static SoundEntry BallKeeper;

        public static SoundEntry WhistleShort;
        public static SoundEntry WhistleLong;
        public static SoundEntry Whistle2Short1Long;
        public static SoundEntry Whistle5Short;
        public static SoundEntry CrowdDrumming;
        public static SoundEntry CrowdFanfare;
        public static SoundEntry CrowdHorn;
        public static SoundEntry CrowdVeryLarge;
        public static SoundEntry CrowdMedium;
        public static SoundEntry CrowdLarge;
        public static SoundEntry CrowdSmall;
        public static SoundEntry CrowdTiny;
        public static SoundEntry JungleTheme;

        /// <summary>
        /// Only Initialize sets this, and only to true, so once any instance has initialized it
        /// stays true for later matches.
        /// </summary>
        public static bool Initialized { get; private set; }

        /// <summary>
        /// _match supplies the AudioSet when Initialize runs, and _sound is the audio manager
        /// handed to every SoundEntry.
        /// </summary>
        private Match _match;
        private readonly GameEngine _engine;
        private readonly AudioManager _sound;
        private SoundEntry _lastEvent;

        /// <summary>
        /// Captures references only; no entries are created here, so the static fields keep their
        /// previous values until Initialize runs.
        /// </summary>
        public SoundFXController(Match match)
        {
            _match = match;
            _engine = match.Engine;
            _sound = _engine.AudioManager;
        }
        
        internal override void Initialize()
        {
            // The audio set is read at initialization, not at construction, so a set assigned to
            // the match in between is the one used.
            AudioSet audioSet = _match.AudioSet;

            // Each entry is created with 0 as its first argument and the shared audio manager; the
            // clip comes from the matching AudioSet field.
            BallNet = new SoundEntry(0, audioSet.BallNet, _sound);
            BallPost = new SoundEntry(0, audioSet.BallPost, _sound);
            BallLawn = new SoundEntry(0, audioSet.BallLawn, _sound);
            BallKeeper = new SoundEntry(0, audioSet.BallKeeper, _sound);
            BallBoard = new SoundEntry(0, audioSet.BallBoard, _sound);

            WhistleShort = new SoundEntry(0, audioSet.RefWhistleShort, _sound);
            WhistleLong = new SoundEntry(0, audioSet.RefWhistleLong, _sound);
            Whistle2Short1Long = new SoundEntry(0, audioSet.RefGoalGiven, _sound);

            CrowdDrumming = new SoundEntry(0, audioSet.CrowdDrumming, _sound);
            CrowdFanfare = new SoundEntry(0, audioSet.CrowdFanfare, _sound);
            CrowdHorn = new SoundEntry(0, audioSet.CrowdHorn, _sound);

            // The flag is set after all assignments above; if reading the audio set throws,
            // Initialized keeps its previous value.
            Initialized = true;
        }
    }
}
