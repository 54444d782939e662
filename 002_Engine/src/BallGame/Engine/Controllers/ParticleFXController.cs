/*
 * Keeps references to a match and its engine, publishes itself as the static instance in Awake,
 * and raises a static Initialized flag when Initialize runs.
 */
using BallGame.Engine.Game;
using UnityEngine;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;

namespace BallGame.Engine.Controllers
{
	public class ParticleFXController : Controller
	{
		#region Singleton
		public static ParticleFXController instance;

		/// <summary>
		/// Shared by all instances and never reset here.
		/// </summary>
		public static bool Initialized { get; private set; }

		private Match _match;
        private readonly GameEngine _engine;

        public ParticleFXController(Match match)
        {
            _match = match;
            _engine = match.Engine;
        }

        protected void Awake()
		{
			instance = this;
		}
		#endregion

		internal override void Initialize()
		{
			Initialized = true;
		}
	}
}
