/*
 * Measures time since construction or the last Reset against Unity's Time.time. It reports raw
 * elapsed seconds, elapsed seconds divided by Scale, and whether more than Scale seconds have
 * passed.
 */
using UnityEngine;

namespace BallGame.Engine.FSM
{
    public class Timekeeper
    {
        public float StartTime;
        public float Scale;

        public Timekeeper(float scale)
        {
            StartTime = Time.time;
            Scale = scale;
        }

        public float Elapsed
        {
            get
            {
                return Time.time - StartTime;
            }
        }

        public float Normalized
        {
            get
            {
                // The result is not clamped: with Scale 2, one second gives 0.5 and three seconds
                // give 1.5.
                return (Time.time - StartTime) / Scale;
            }
        }

        public bool Up
        {
            get
            {
                return Time.time - StartTime > Scale;
            }
        }

        public void Reset()
        {
            StartTime = Time.time;
        }
    }
}
