/*
 * Calls callbacks after a delay of game time. GameEngine owns one and ticks it with Update each
 * frame, which counts Time.deltaTime off every pending timer and fires those that reach zero, in
 * the order they were set. A repeating timer is set again for the same delay after it fires. A
 * callback may set new timers; they start counting on the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BallGame.Engine.Game
{
    public class Timer
    {
        private class Entry
        {
            public Action Callback;
            public float Delay;
            public float TimeLeft;
            public bool Repeat;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private readonly List<Entry> _due = new List<Entry>();

        public void SetTimer(Action callback, float seconds, bool repeat = false)
        {
            _entries.Add(new Entry { Callback = callback, Delay = seconds, TimeLeft = seconds, Repeat = repeat });
        }

        public void Update()
        {
            var deltaTime = Time.deltaTime;

            _due.Clear();
            for (var i = 0; i < _entries.Count; i++)
            {
                var entry = _entries[i];
                entry.TimeLeft -= deltaTime;
                if (entry.TimeLeft <= 0f)
                {
                    _due.Add(entry);
                }
            }

            for (var i = 0; i < _due.Count; i++)
            {
                var entry = _due[i];
                if (entry.Repeat)
                {
                    // Re-armed before the call, keeping the overshoot so the period holds; a
                    // frame longer than the delay still gives one call, not a burst.
                    entry.TimeLeft += entry.Delay;
                    if (entry.TimeLeft <= 0f)
                    {
                        entry.TimeLeft = entry.Delay;
                    }
                }
                else
                {
                    _entries.Remove(entry);
                }
            }

            for (var i = 0; i < _due.Count; i++)
            {
                _due[i].Callback();
            }
        }
    }
}
