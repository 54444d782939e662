// Stand-in for UnityEngine's ParticleSystem: play state and settings, no particles. Once played it
// counts as playing until stopped, or until its duration has gone by (game time) when it does not loop.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public float emissionRate = 10f;
        public bool loop = true;
        public float duration = 5f;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public float playbackSpeed = 1f;

        bool _playing;
        bool _paused;
        float _startedAt;

        public bool isPlaying
        {
            get { return _playing && !_paused && (loop || Time.time - _startedAt < startDelay + duration); }
        }

        public bool isPaused
        {
            get { return _paused; }
        }

        public bool isStopped
        {
            get { return !_playing; }
        }

        public int particleCount
        {
            // Always zero, since no particles are simulated; Unity gives the number of live
            // particles.
            get { return 0; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps._paused || !ps._playing)
                    ps._startedAt = Time.time;
                ps._playing = true;
                ps._paused = false;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps._playing = false;
                ps._paused = false;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps._playing)
                    ps._paused = true;
        }

        // Removes the particles; there are none to remove.
        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
