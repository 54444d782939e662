// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener: they hold state and play
// nothing. A source counts as playing (while active and enabled) from Play until its clip's length
// has gone by (in unscaled time, less the time AudioListener.pause or its own Pause held it), or for
// ever when it loops.
// Each Play is recorded in AudioSource.played ("clip", or "clip (muted)") and logged as "audio: ...".
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; }
        public int channels { get; internal set; }

        public int samples
        {
            get { return (int)(length * frequency); }
        }

        public AudioClip()
        {
            frequency = 44100;
            channels = 2;
        }
    }

    public class AudioListener : Behaviour
    {
        static bool _pause;
        static float _pausedSince;
        static float _pausedTotal;

        public static float volume = 1f;

        public static bool pause
        {
            get { return _pause; }
            set
            {
                if (value == _pause)
                    return;
                if (value)
                    _pausedSince = Time.unscaledTime;
                else
                    _pausedTotal += Time.unscaledTime - _pausedSince;
                _pause = value;
            }
        }

        // Seconds the listener has been paused so far.
        internal static float PausedTime
        {
            get { return _pausedTotal + (_pause ? Time.unscaledTime - _pausedSince : 0f); }
        }

        internal static void Reset()
        {
            _pause = false;
            _pausedTotal = 0f;
            volume = 1f;
            AudioSource.played.Clear();
        }
    }

    public class AudioSource : Behaviour
    {
        // What was started, oldest first: the clip's name, with " (muted)" when muted at Play.
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        bool _playing;
        bool _paused;
        float _startedAt;        // unscaled time of Play, less the seconds already played
        float _pausedAtStart;    // AudioListener.PausedTime at Play
        float _pausedPosition;   // seconds played when Pause was called

        // Seconds of the clip played (at pitch).
        public float time
        {
            get
            {
                if (!_playing || clip == null)
                    return 0f;
                float t = Elapsed() * pitch;
                if (clip.length <= 0f)
                    return 0f;
                return loop ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set
            {
                float seconds = pitch != 0f ? value / pitch : 0f;
                if (_paused)
                    _pausedPosition = seconds;
                else
                    Begin(seconds);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!_playing || _paused || clip == null || !isActiveAndEnabled)
                    return false;
                return loop || Elapsed() * pitch < clip.length;
            }
        }

        public void Play()
        {
            string entry = (clip != null ? clip.name : "no clip") + (mute ? " (muted)" : "");
            played.Add(entry);
            Debug.Log("audio: " + entry);
            _playing = true;
            _paused = false;
            Begin(0f);
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause()
        {
            if (!_playing || _paused)
                return;
            _pausedPosition = Elapsed();
            _paused = true;
        }

        public void UnPause()
        {
            if (!_paused)
                return;
            _paused = false;
            Begin(_pausedPosition);
        }

        // A one-shot plays over the source without changing its clip; nothing to hold.
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        void Begin(float playedSeconds)
        {
            _startedAt = Time.unscaledTime - playedSeconds;
            _pausedAtStart = AudioListener.PausedTime;
        }

        float Elapsed()
        {
            if (_paused)
                return _pausedPosition;
            return Time.unscaledTime - _startedAt - (AudioListener.PausedTime - _pausedAtStart);
        }
    }
}
