/*
 * Moves a match through its phases from the countdown clock and a kickoff-ready flag, playing a
 * whistle at each change. SetMatch must be called first, or Update does nothing.
 * SetReadyForKickoff raises the flag, and the first transition that uses it clears it. The
 * halftime, second-half and full-time checks are skipped in tutorial mode.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Controllers;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;

namespace BallGame.Engine.AI
{
    public class RefereeAI
    {
        readonly RefereeActor _referee;
        private bool _readyForKickoff;
        private Match _match;

        private float _lastStepTime;
        public RefereeAI(RefereeActor referee)
        {
            // Starting at half a second means Update does nothing until Time.time passes 0.5.
            _lastStepTime = .5f;
            _referee = referee;
        }

        public void SetMatch(Match match)
        {
            _match = match;
        }

        public void SetReadyForKickoff()
        {
            _readyForKickoff = true;
        }

        public void Update()
        {
            if (_match == null)
                return;

            var curTime = Time.time;
            var delta =  curTime - _lastStepTime;

            // Time.time does not change within a frame, so a second call in the same frame returns
            // here.
            if (delta <= 0)
                return;

            _lastStepTime = curTime;
            var gameTime = _match.GameTimeCountDown;

            switch (_match.MatchPhase)
            {
                case MatchPhase.BeforeGame:
                    if (_readyForKickoff)
                    {
                        _match.SetMatchPhase(MatchPhase.FirstHalf);
                        _readyForKickoff = false;
                        SoundFXController.Whistle2Short1Long.Play(AudioGroup.Effects);
                    }
                    break;
                // Example: with TotalGameTime 90, halftime starts once the countdown reaches 45 or
                // less.
                case MatchPhase.FirstHalf:
                    if (!_match.TutorialMode)
                        if (gameTime <= _match.Database.TotalGameTime / 2.0f)
                        {
                            SoundFXController.Whistle2Short1Long.Play(AudioGroup.Effects);
                            _match.SetMatchPhase(MatchPhase.HalfTime);
                        }
                    break;
                case MatchPhase.HalfTime:
                    if (!_match.TutorialMode)
                        if (_readyForKickoff)
                        {
                            _match.SetMatchPhase(MatchPhase.SecondHalf);
                            _readyForKickoff = false;
                            SoundFXController.WhistleLong.Play(AudioGroup.Effects);
                        }
                    break;
                // Regular time ends when the countdown reaches zero.
                case MatchPhase.SecondHalf:
                    if (!_match.TutorialMode)
                        if (gameTime <= 0)
                        {
                            SoundFXController.Whistle2Short1Long.Play(AudioGroup.Effects);
                            _match.SetMatchPhase(MatchPhase.TimeUpRegularTime);
                        }
                    break;
            }
            // This runs after the phase switch in the same call, so a flag just used by a phase
            // change is already false and does not also start a kickoff.
            if (_match.MatchStatus == MatchStatus.KickOffTime || _match.MatchStatus == MatchStatus.KickOffGoal)
            {
                if (_readyForKickoff)
                {
                    _readyForKickoff = false;
                    SoundFXController.WhistleLong.Play(AudioGroup.Effects);
                    _match.KickOff();
                }
            }
        }

        public bool Goal(int team)
        {
            return true;
        }
    }
}
