namespace BallGame.Engine.Database
{
    using System.Collections.Generic;

    using UnityEngine;

    public class AudioSet : Definition
    {
        #region Properties


        /// <summary>
        /// Sound that played when the ball is kicked/passed against the lawn.
        /// </summary>
        public List<AudioClip> BallLawn;

        /// <summary>
        /// Sound that played when the ball is passed.
        /// </summary>
        public List<AudioClip> BallPass;

        /// <summary>
        /// Sound that played when the ball is shooted.
        /// </summary>
        public List<AudioClip> BallShoot;

        /// <summary>
        /// Sound that played when the ball is kicked/passed against a keeper.
        /// </summary>
        public List<AudioClip> BallKeeper;

        /// <summary>
        /// Sound that played when the ball is kicked/passed against a a goal post.
        /// </summary>
        public List<AudioClip> BallPost;

        /// <summary>
        /// Sound that played when the ball is kicked/passed against a net.
        /// </summary>
        public List<AudioClip> BallNet;

        /// <summary>
        /// Sound that played when the ball is kicked/passed against a board.
        /// </summary>
        public List<AudioClip> BallBoard;


        /// <summary>
        /// Sound that played when the ball crossed the goal line.
        /// </summary>
        public List<AudioClip> RefGoalGiven;

        /// <summary>
        /// Sound that played on a short whistle of the referee.
        /// </summary>
        public List<AudioClip> RefWhistleShort;

        /// <summary>
        /// Sound that played on a long whistle of the referee.
        /// </summary>
        public List<AudioClip> RefWhistleLong;

        /// <summary>
        /// Sound that played for a crowd fanfare.
        /// </summary>
        public List<AudioClip> CrowdFanfare;

        /// <summary>
        /// Sound that played for a crowd drumming.
        /// </summary>
        public List<AudioClip> CrowdDrumming;

        /// <summary>
        /// Sound that played when the crowd cheers, for example audible for a goal.
        /// </summary>
        public List<AudioClip> CrowdHorn;


        #endregion Properties
    }
}
