/*
 * Keeps the engine and current match; Match stays null until StartMatch stores it and initializes
 * it with the field and this engine.
 */
using BallGame.Engine.Game;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Field;

namespace BallGame.Engine.Controllers
{
	public class MatchController
	{
		public Match Match{ get; private set; } 

		public MatchController (SoccerEngine gameEngine)
		{
			Engine = gameEngine;
		}

		public SoccerEngine Engine { get; private set; }

		public void StartMatch(Match match, Field field)
		{
			Match = match;
            Match.Initialize(field, Engine);
		}
	}
}
