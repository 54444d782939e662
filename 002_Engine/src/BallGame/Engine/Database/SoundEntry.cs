/*
 * Wraps a set of interchangeable clips for one sound together with a priority, and plays them
 * through an AudioManager. Each Play overload picks a clip, random except for the indexed
 * overload, and stores the AudioSource the manager returns in CurrentlyPlaying, which IsPlaying
 * later inspects. Every Play overload returns silently when the entry was built without a manager.
 * The overloads differ in where the sound goes: a world position, attached to a transform, or
 * Vector3.zero.
 */
using System.Collections.Generic;
using UnityEngine;

using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;

namespace BallGame.Engine.Database
{
    public class SoundEntry
    {
        private List<AudioClip> _clips;

        private AudioManager _manager;

        public AudioSource CurrentlyPlaying;

        public SoundEntry(int priority, List<AudioClip> clips, AudioManager manager)
        {
            Priority = priority;
            _clips = clips;
            _manager = manager;
        }

        public int Priority { get; private set; }

        /// <summary>
        /// Returns the number of clips widened to decimal.
        /// </summary>
        public decimal Count()
        {
            return _clips.Count;
        }

        /// <summary>
        ///     Returns if the sound is currently playing
        /// </summary>
        public bool IsPlaying()
        {
            // The first operand uses UnityEngine.Object's bool conversion, so an unset or
            // destroyed source gives false before isPlaying is read.
            return CurrentlyPlaying && CurrentlyPlaying.isPlaying;
        }

        ///  <summary>
        ///      Plays a 3D sound at a position in world space
        ///  </summary>
        public void Play(Vector3 pos, float vol, AudioGroup type)
        {
            if (_manager == null)
                return;

            // The int overload of Random.Range excludes its max, so with 3 clips the index is 0, 1
            // or 2; with no clips the range 0 to 0 yields 0 and the list indexer throws.
            AudioClip sound = _clips[Random.Range(0, _clips.Count)];
            CurrentlyPlaying = _manager.Play(sound, pos, vol, type);
        }

        public void Play(Transform attachTo, float vol, AudioGroup type)
        {
            if (_manager == null)
                return;

            AudioClip sound = _clips[Random.Range(0, _clips.Count)];
            CurrentlyPlaying = _manager.Play(sound, attachTo, vol, type);
        }

        public void Play(AudioGroup type)
        {
            if (_manager == null)
                return;

            AudioClip sound = _clips[Random.Range(0, _clips.Count)];
            // Plays at the origin and passes no volume, leaving the volume to that manager
            // overload.
            CurrentlyPlaying = _manager.Play(sound, Vector3.zero, type);
        }

        public void Play(AudioGroup type, float volume)
        {
            if (_manager == null)
                return;

            AudioClip sound = _clips[Random.Range(0, _clips.Count)];
            CurrentlyPlaying = _manager.Play(sound, Vector3.zero, volume, type);
        }

        /// <summary>
        /// Index is used as given; a value outside 0 to Count - 1 throws from the list indexer.
        /// </summary>
        public void Play(int Index, float vol, AudioGroup type)
        {
            if (_manager == null)
                return;

            AudioClip sound = _clips[Index];
            CurrentlyPlaying = _manager.Play(sound, Vector3.zero, vol, type);
        }

        /// <summary>
        ///     Gets the length of the sound clip
        /// </summary>
        public float ClipTime(int index)
        {
            // Returns the length in seconds of the clip at index, which must be within the list
            // bounds.
            return _clips[index].length;
        }

        /// <summary>
        /// Reports the manager's DoFade flag.
        /// </summary>
        public bool IsMusicBlending()
        {
            return _manager.DoFade;
        }
    }
}
