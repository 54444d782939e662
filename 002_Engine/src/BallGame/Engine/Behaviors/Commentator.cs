/*
 * Plays commentator sounds. A new sound replaces the last one only when the last has stopped
 * playing or has a lower priority.
 */
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;

namespace BallGame.Engine.Behaviors
{
	public class Commentator
    {
        private Match _match;
	    private readonly GameEngine _engine;
        private readonly AudioManager _sound;

        private SoundEntry _lastEvent;


        public Commentator(Match match)
        {
            _match = match;
            _engine = match.Engine;
            _sound = _engine.AudioManager;
        }

        public void Initialize()
        {
            AudioSet set = _match.AudioSet;
        }

        public bool NewEvent(SoundEntry sound)
        {
            // Equal priority does not interrupt. True is returned in every case, and a sound with
            // no entries becomes the last event without playing.
            if (_lastEvent != null && _lastEvent.IsPlaying() && _lastEvent.Priority >= sound.Priority)
            {
                return true;
            }

            _lastEvent = sound;

            if (sound.Count() > 0)
            {
                sound.Play(AudioGroup.Commentator);
            }
            
            return true;
        }
    }
}
