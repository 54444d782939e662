/*
 * Defines the base lifecycle for controllers and a crowd controller that turns match events into a
 * crowd mood and matching audio. Events arrive through CrowdEvent or ReportEvent, which shift a
 * slow base mood and a fast spontaneous mood through ChangeMood. Update, run each frame, decays
 * the spontaneous part toward zero and schedules random fanfare, drumming or horn effects. Both
 * paths recompute AmbienceIndex from the summed mood into seven bands, 0 to 6, and PlayAmbience
 * starts the clip for that band once three quarters of the previous clip's time has passed. The
 * constructor loads the clip set for the spectator size before any of this runs.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Controllers;
using BallGame.Engine.Controllers.Features;
using BallGame.Engine.Controllers.Interfaces;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Field;
using UnityEngine;
using System.Collections.Generic;

namespace BallGame.Engine.Controllers
{
    /// <summary>
    /// Derived controllers override only the hooks they need; every default hook does nothing.
    /// </summary>
    public abstract class Controller
    {
        protected Controller() { }

        #region Private
        /// <summary>
        /// Internal, so only code in this assembly drives the lifecycle.
        /// </summary>
        internal virtual void Initialize() { }
        internal virtual void Update() { }
        internal virtual void FixedUpdate() { }
        #endregion
    }

    public class CrowdController : Controller
    {
        public enum CrowdMood
        {
            Goal,
            GoalNotGiven,
            Boredom,
            Minute80,
            EndOfMatch,
            Shot,
            KeeperSave,
            KeeperStomp,
            Tackle,
            SpecialMove,
            Pass,
            EndHalf
        }

        public enum SpectatorSize
        {
            None = 0,
            Tiny = 9,
            Small = 29,
            Medium = 99,
            Large = 999,
            VeryLarge = 9999
        }

        /// <summary>
        /// 0 for the lowest mood (below -8) up to 6 for a mood of 8 or more; set only by
        /// ComputeAmbienceIndex.
        /// </summary>
        public int AmbienceIndex { get; private set; }

        /// <summary>
        /// Starting at 3 with no spontaneous mood, the crowd begins in band 4.
        /// </summary>
        float baseMood = 3;
        /// <summary>
        /// Decays toward zero at 0.8 per second in Update, where it is also clamped to -100..100;
        /// ChangeMood adds to it without clamping.
        /// </summary>
        float spontaneousMood;
        /// <summary>
        /// Zero means Update has not run yet, so the first Update only records the time.
        /// </summary>
        float lastStepTime;
        

        /// <summary>
        /// Never reassigned in this class, so the constructor always takes the Medium branch and
        /// PlayAmbience always uses CrowdMedium.
        /// </summary>
        SpectatorSize _spectatorSize = SpectatorSize.Medium;

        readonly GameEngine _engine;
        public CrowdController(GameEngine engine)
        {
            _engine = engine;

            // Each case builds a list of seven clips, as many as there are AmbienceIndex values.
            // Resources.Load returns null for a missing asset and "as" yields null for a non-clip,
            // so bad paths leave null entries instead of throwing.
            switch (_spectatorSize)
            {
                case SpectatorSize.None:
                    break;
                case SpectatorSize.Tiny:
                    List<AudioClip> crowdTinyClips = new List<AudioClip>();
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-0") as AudioClip);
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-2") as AudioClip);
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-3") as AudioClip);
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-5") as AudioClip);
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-6") as AudioClip);
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-4") as AudioClip);
                    crowdTinyClips.Add(Resources.Load("Audio/Ambience/crowd-0-1") as AudioClip);
                    SoundFXController.CrowdMedium = new SoundEntry(0, crowdTinyClips, _engine.AudioManager);
                    break;
                case SpectatorSize.Small:
                    List<AudioClip> crowdSmallClips = new List<AudioClip>();
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-0") as AudioClip);
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-6") as AudioClip);
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-3") as AudioClip);
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-1") as AudioClip);
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-5") as AudioClip);
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-4") as AudioClip);
                    crowdSmallClips.Add(Resources.Load("Audio/Ambience/crowd-1-2") as AudioClip);
                    SoundFXController.CrowdMedium = new SoundEntry(0, crowdSmallClips, _engine.AudioManager);
                    break;
                case SpectatorSize.Medium:
                    List<AudioClip> crowdMediumClips = new List<AudioClip>();
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-0") as AudioClip);
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-1") as AudioClip);
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-2") as AudioClip);
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-3") as AudioClip);
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-4") as AudioClip);
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-5") as AudioClip);
                    crowdMediumClips.Add(Resources.Load("Audio/Ambience/crowd-2-6") as AudioClip);
                    SoundFXController.CrowdMedium = new SoundEntry(0, crowdMediumClips, _engine.AudioManager);
                    break;
                case SpectatorSize.Large:
                    List<AudioClip> crowdLargeClips = new List<AudioClip>();
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-0") as AudioClip);
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-6") as AudioClip);
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-5") as AudioClip);
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-2") as AudioClip);
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-4") as AudioClip);
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-1") as AudioClip);
                    crowdLargeClips.Add(Resources.Load("Audio/Ambience/crowd-3-3") as AudioClip);
                    SoundFXController.CrowdMedium = new SoundEntry(0, crowdLargeClips, _engine.AudioManager);
                    break;
                case SpectatorSize.VeryLarge:
                    List<AudioClip> crowdVeryLargeClips = new List<AudioClip>();
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-0") as AudioClip);
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-4") as AudioClip);
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-1") as AudioClip);
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-6") as AudioClip);
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-5") as AudioClip);
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-2") as AudioClip);
                    crowdVeryLargeClips.Add(Resources.Load("Audio/Ambience/crowd-4-3") as AudioClip);
                    SoundFXController.CrowdMedium = new SoundEntry(0, crowdVeryLargeClips, _engine.AudioManager);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Forwards the acting player's team id and the current match score; event kinds without a
        /// case are ignored.
        /// </summary>
        public void CrowdEvent(AbillitiesCrowdEvents CrowdEvent, global::Engine.Game.Soccer.Actors.SoccerActor Actor)
        {
            switch (CrowdEvent)
            {
                case AbillitiesCrowdEvents.Shot:
                    ReportEvent(CrowdMood.Shot, (int)Actor.Team.TeamId, Actor.Engine.MatchController.Match.Score);
                    break;
                case AbillitiesCrowdEvents.Pass:
                    ReportEvent(CrowdMood.Pass, (int)Actor.Team.TeamId, Actor.Engine.MatchController.Match.Score);
                    break;
                case AbillitiesCrowdEvents.Tackle:
                    ReportEvent(CrowdMood.Tackle, (int)Actor.Team.TeamId, Actor.Engine.MatchController.Match.Score);
                    break;
                case AbillitiesCrowdEvents.SpecialMove:
                    ReportEvent(CrowdMood.SpecialMove, (int)Actor.Team.TeamId, Actor.Engine.MatchController.Match.Score);
                    break;
                case AbillitiesCrowdEvents.KeeperSave:
                    ReportEvent(CrowdMood.KeeperSave, (int)Actor.Team.TeamId, Actor.Engine.MatchController.Match.Score);
                    break;
                case AbillitiesCrowdEvents.KeeperStomp:
                    ReportEvent(CrowdMood.KeeperStomp, (int)Actor.Team.TeamId, Actor.Engine.MatchController.Match.Score);
                    break;
            }
        }

        /// <summary>
        /// When nonzero, ReportEvent swaps team ids 0 and 1 so moods are judged from the other
        /// side; it starts at 0 and this class never changes it.
        /// </summary>
        decimal team = 0;
        /// <summary>
        /// Team 0 is the crowd's side: goals and disallowed goals by team 0 raise the mood and by
        /// any other id lower it. Only score[0] and score[1] are read, so score needs at least two
        /// entries.
        /// </summary>
        public void ReportEvent(CrowdMood crowdMood, int eventTeam, int[] score)
        {
            if(team != 0)
            {
                eventTeam = 1 - eventTeam;
            }

            if (crowdMood == CrowdMood.Goal)
            {
                if (eventTeam == 0)
                {
                    // Example: 3-0 takes the first branch (+1, +5), 2-1 the second (+3, +15), 1-1
                    // the third (+2, +10), 1-2 the last (+1, +5), so a goal that takes the lead
                    // cheers most.
                    if (score[0] > score[1] + 1)
                    {
                        ChangeMood(1, 5);
                    }
                    else if (score[0] > score[1])
                    {
                        ChangeMood(3, 15);
                    }
                    else if(score[0] == score[1])
                    {
                        ChangeMood(2, 10);
                    }
                    else
                    {
                        ChangeMood(1, 5);
                    }
                }
                else
                {
                    // Mirror of the team-0 case with negated amounts; 1-2 against the crowd's side
                    // gives (-3, -15).
                    if (score[1] > score[0] + 1)
                    {
                        ChangeMood(-1, -5);
                    }
                    else if (score[1] > score[0])
                    {
                        ChangeMood(-3, -15);
                    }
                    else if (score[1] == score[0])
                    {
                        ChangeMood(-2, -10);
                    }
                    else
                    {
                        ChangeMood(-1, -5);
                    }
                }
            }
            else if (crowdMood == CrowdMood.GoalNotGiven)
            {
                if (eventTeam == 0)
                {
                    // A disallowed goal for the crowd's side hits both parts hard; one for the
                    // other side only lifts the spontaneous part.
                    ChangeMood(-5, -15);
                }
                else
                {
                    ChangeMood(0, 5);
                }
            }
            else if (crowdMood == CrowdMood.Boredom)
            {
                // Boredom lowers only the base mood, so it lasts instead of decaying.
                ChangeMood(-2, 0);
            }
            else if (crowdMood == CrowdMood.Minute80)
            {
                // Only a level score at minute 80 raises tension; any other score changes nothing.
                if (score[0] == score[1])
                {
                    ChangeMood(2, 8);
                }
            }
            else if (crowdMood == CrowdMood.EndOfMatch)
            {
                if (score[0] > score[1])
                {
                    ChangeMood(3, 10);
                }
                else if (score[0] == score[1])
                {
                    ChangeMood(0, -5);
                }
                else
                {
                    ChangeMood(-3, -10);
                }
            }
            else if (crowdMood == CrowdMood.Pass)
            {
                // From here on, action events ignore which team acted and apply fixed amounts; a
                // pass lowers both parts.
                ChangeMood(-5, -10);
            }
            else if (crowdMood == CrowdMood.Tackle)
            {
                ChangeMood(5, 10);
            }
            else if (crowdMood == CrowdMood.Shot)
            {
                ChangeMood(10, 20);
            }
            else if (crowdMood == CrowdMood.SpecialMove)
            {
                ChangeMood(15, 15);
            }
            else if (crowdMood == CrowdMood.KeeperSave)
            {
                ChangeMood(5, 5);
            }
            else if (crowdMood == CrowdMood.KeeperStomp)
            {
                ChangeMood(-5, -5);
            }
            else if (crowdMood == CrowdMood.EndHalf)
            {
                // Same outcomes as end of match with half the amounts, e.g. leading gives (1.5, 5)
                // instead of (3, 10).
                if (score[0] > score[1])
                {
                    ChangeMood(1.5f, 5);
                }
                else if (score[0] == score[1])
                {
                    ChangeMood(0, -2.5f);
                }
                else
                {
                    ChangeMood(-1.5f, -5);
                }
            }
        }
        /// <summary>
        /// Base mood accumulates with no bound. Recomputing the band at once lets ambience react
        /// between frames, subject to PlayAmbience's timing check.
        /// </summary>
        void ChangeMood(float addBase, float addSpontaneous)
        {
            baseMood += addBase;
            spontaneousMood += addSpontaneous;
            ComputeAmbienceIndex();
        }

        /// <summary>
        /// Shared with PlayAmbience; when ChangeMood runs between frames it still holds the last
        /// frame's time.
        /// </summary>
        float timeNow;
        internal override void Update()
        {
            timeNow = Time.time;
            if (lastStepTime > 0)
            {
                float lastStep = timeNow - lastStepTime;
                // Summed before the decay below, so effect scheduling uses the mood from before
                // this frame's decay.
                float mood = baseMood + spontaneousMood;
                // 0.8 mood points per second; e.g. a 0.5 s step takes 0.4 off the spontaneous
                // mood.
                float lastStepMood = lastStep * 0.8f;
                if (spontaneousMood > 0)
                {
                    // Clamping at 0 stops the decay overshooting: 0.3 with a 0.4 step becomes 0,
                    // not -0.1.
                    spontaneousMood = Mathf.Clamp(spontaneousMood - lastStepMood, 0, 100);
                }
                else
                {
                    // Negative moods decay upward the same way: -3 with a 0.4 step becomes -2.6,
                    // never past 0.
                    spontaneousMood = Mathf.Clamp(spontaneousMood + lastStepMood, -100, 0);
                }
                ComputeAmbienceIndex();

                // A zero schedule time counts as passed, so an unscheduled state reaches the
                // scheduling step below on every frame.
                if (timeNow > nextSoundEffectTime)
                {
                    
                    // Zero means nothing is scheduled, so that pass only schedules; an effect
                    // plays only after a scheduled time has passed.
                    if (nextSoundEffectTime > 0)
                    {
                        float rnd = Random.value;
                        // About 30% fanfare, 40% drumming, 30% horn, but the effect just played is
                        // skipped: rnd 0.2 after a fanfare falls to drumming, while rnd 0.9 after
                        // a horn plays nothing this time.
                        if (rnd < 0.3f && _lastEffect != 1)
                        {
                            SoundFXController.CrowdFanfare.Play(Vector3.zero, 0.2f, AudioGroup.Effects);
                            _lastEffect = 1;
                        }
                        else if (rnd < 0.7f && _lastEffect != 2)
                        {
                            SoundFXController.CrowdDrumming.Play(Vector3.zero, 0.2f, AudioGroup.Effects);
                            _lastEffect = 2;
                        }
                        else if(_lastEffect != 3)
                        {
                            SoundFXController.CrowdHorn.Play(Vector3.zero, 0.2f, AudioGroup.Effects);
                            _lastEffect = 3;
                        }
                        // Cleared even when nothing played, so the step below reschedules.
                        nextSoundEffectTime = 0;
                    }

                    // A negative mood schedules nothing; the time stays 0 and is rechecked each
                    // frame until the mood recovers.
                    if (mood >= 0 && nextSoundEffectTime.Equals(0))
                    {
                        // Delay is 6 s plus up to 10: mood 3 gives 13 s, mood 10 or more gives 6
                        // s, mood 0 gives 16 s; mood is non-negative here, so 16 s is the most.
                        nextSoundEffectTime = timeNow + 6 + Mathf.Clamp(10 - mood, 0, 20);
                    }
                }
            }
            // Recorded on every frame, including the first, so the next step measures one frame.
            lastStepTime = timeNow;
        }
        /// <summary>
        /// Every band branch calls PlayAmbience, so every recompute asks for playback; whether a
        /// clip starts depends on PlayAmbience's timing.
        /// </summary>
        void ComputeAmbienceIndex()
        {
            float mood = baseMood + spontaneousMood;

            // Bands are half-open on the upper side: -8 itself falls in band 1, 2 in band 4, 8 in
            // band 6.
            if (mood < -8)
            {
                AmbienceIndex = 0;
                PlayAmbience(AmbienceIndex);
            }
            else if (mood < -5)
            {
                AmbienceIndex = 1;
                PlayAmbience(AmbienceIndex);
            }
            else if (mood < -2)
            {
                AmbienceIndex = 2;
                PlayAmbience(AmbienceIndex);
            }
            else if (mood < 2)
            {
                AmbienceIndex = 3;
                PlayAmbience(AmbienceIndex);
            }
            else if (mood < 5)
            {
                AmbienceIndex = 4;
                PlayAmbience(AmbienceIndex);
            }
            else if (mood < 8)
            {
                AmbienceIndex = 5;
                PlayAmbience(AmbienceIndex);
            }
            else
            {
                AmbienceIndex = 6;
                PlayAmbience(AmbienceIndex);
            }
        }
        /// <summary>
        /// Zero means no crowd effect is scheduled.
        /// </summary>
        private double nextSoundEffectTime;
        /// <summary>
        /// Last crowd effect played: 0 none, 1 fanfare, 2 drumming, 3 horn; used to avoid repeating
        /// one.
        /// </summary>
        private float _lastEffect = 0;
        /// <summary>
        /// Earliest frame time at which another ambience clip may start.
        /// </summary>
        double nextAmbienceEffectTime = 0;
        /// <summary>
        /// Plays the clip for AmbienceIndex from the entry matching the spectator size.
        /// </summary>
        void PlayAmbience(int Stage)
        {
            // Before the first Update both values are 0, so nothing plays; afterwards a clip may
            // start only once the last frame time has passed the scheduled time.
            if (nextAmbienceEffectTime < lastStepTime)
            {
                if (_spectatorSize == SpectatorSize.VeryLarge)
                {
                    SoundFXController.CrowdVeryLarge.Play(AmbienceIndex, 1, AudioGroup.Ambience);
                    // Schedules the next clip after three quarters of ClipTime for the current
                    // band, e.g. 8 gives timeNow + 6, so clips overlap by a quarter.
                    nextAmbienceEffectTime = timeNow + SoundFXController.CrowdVeryLarge.ClipTime(AmbienceIndex) - SoundFXController.CrowdVeryLarge.ClipTime(AmbienceIndex) / 4;
                }
                else if (_spectatorSize == SpectatorSize.Large)
                {
                    SoundFXController.CrowdLarge.Play(AmbienceIndex, 1, AudioGroup.Ambience);
                    nextAmbienceEffectTime = timeNow + SoundFXController.CrowdLarge.ClipTime(AmbienceIndex) - SoundFXController.CrowdLarge.ClipTime(AmbienceIndex) / 4;
                }
                else if (_spectatorSize == SpectatorSize.Medium)
                {
                    SoundFXController.CrowdMedium.Play(AmbienceIndex, 1, AudioGroup.Ambience);
                    nextAmbienceEffectTime = timeNow + SoundFXController.CrowdMedium.ClipTime(AmbienceIndex) - SoundFXController.CrowdMedium.ClipTime(AmbienceIndex) / 4;
                }
                else if (_spectatorSize == SpectatorSize.Small)
                {
                    SoundFXController.CrowdSmall.Play(AmbienceIndex, 1, AudioGroup.Ambience);
                    nextAmbienceEffectTime = timeNow + SoundFXController.CrowdSmall.ClipTime(AmbienceIndex) - SoundFXController.CrowdSmall.ClipTime(AmbienceIndex) / 4;
                }
                else if (_spectatorSize == SpectatorSize.Tiny)
                {
                    SoundFXController.CrowdTiny.Play(AmbienceIndex, 1, AudioGroup.Ambience);
                    nextAmbienceEffectTime = timeNow + SoundFXController.CrowdTiny.ClipTime(AmbienceIndex) - SoundFXController.CrowdTiny.ClipTime(AmbienceIndex) / 4;
                }
                else if (_spectatorSize == SpectatorSize.None)
                {
                    // Plays nothing and sets no time, so every later call repeats this check.
                    return;
                }
            }
        }
    }
}
