/*
 * Tests whether players stand inside their own zones. CheckAtZoneOptions picks who is tested: the
 * acting player, the player held in an actor variable, the actor's team, the opposing team, or
 * both teams. ZoneOptions picks which of each player's own zones is used: KickOffZone, DefenceZone
 * or AttackZone. Each player is checked against its own zone at its current position. Execute
 * returns Continue when every tested player is inside, and Execute in any other case.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Check At Zone", "Checks")]
	public class CheckAtZoneAction : ActionBase
	{
		/// <summary>
		/// Selects whose position is tested; ZoneOptions then selects which of that player's zones
		/// the position must fall inside.
		/// </summary>
		public CheckAtZoneEnum CheckAtZoneOptions;
		public NavigateToZoneEnum ZoneOptions;

		/// <summary>
		/// Read only by the TargetPlayer option, where its Id names the variable looked up at run
		/// time.
		/// </summary>
		public ActorVariable CheckAtZoneTarget;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			// The cast runs for every option, so a non-SoccerActor actor throws even for options
			// that never use soccerActor.
			var soccerActor = (SoccerActor)actor;

			switch (CheckAtZoneOptions)
			{
				// Tests the acting actor against the chosen zone of its own SoccerActor data.
				case CheckAtZoneEnum.CurrentPlayer:
					switch (ZoneOptions)
					{
						case NavigateToZoneEnum.KickOffZone:
							if (soccerActor.KickOffZone.IsInside(actor.Pos()))
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.DefenceZone:
							if (soccerActor.DefenceZone.IsInside(actor.Pos()))
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.AttackZone:
							if (soccerActor.AttackZone.IsInside(actor.Pos()))
							{
								return ReturnType.Continue;
							}
							break;
					}

					break;
				case CheckAtZoneEnum.TargetPlayer:
					// Overwrites the field with the variable fetched by Id from the variable
					// store. A null Value skips every zone test and falls through to Execute.
					CheckAtZoneTarget = variables.GetVariables().GetActorVariable(CheckAtZoneTarget.Id);
					if (CheckAtZoneTarget.Value != null)
					{
						switch (ZoneOptions)
						{
							case NavigateToZoneEnum.KickOffZone:
								if (CheckAtZoneTarget.Value.KickOffZone.IsInside(CheckAtZoneTarget.Value.Pos()))
								{
									return ReturnType.Continue;
								}

								break;
							case NavigateToZoneEnum.DefenceZone:
								if (CheckAtZoneTarget.Value.DefenceZone.IsInside(CheckAtZoneTarget.Value.Pos()))
								{
									return ReturnType.Continue;
								}

								break;
							case NavigateToZoneEnum.AttackZone:
								if (CheckAtZoneTarget.Value.AttackZone.IsInside(CheckAtZoneTarget.Value.Pos()))
								{
									return ReturnType.Continue;
								}

								break;
						}
					}

					break;
				case CheckAtZoneEnum.Team:
					// Counts the team units inside their zones. Continue needs the count to match
					// the unit total: with 11 units and 10 inside, 10 != 11 gives Execute. An
					// empty team gives 0 == 0 and so Continue.
					int count = 0;

					switch (ZoneOptions)
					{
						case NavigateToZoneEnum.KickOffZone:
							for (int i = 0; i < actor.Team.Units.Count; i++)
							{
								if (actor.Team.Units[i].KickOffZone.IsInside(actor.Team.Units[i].Pos()))
								{
									count++;
								}
							}

							if (count == actor.Team.Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.DefenceZone:
							for (int i = 0; i < actor.Team.Units.Count; i++)
							{
								if (actor.Team.Units[i].DefenceZone.IsInside(actor.Team.Units[i].Pos()))
								{
									count++;
								}
							}

							if (count == actor.Team.Units.Count)
							{
								return ReturnType.Continue;
							}
							break;
						case NavigateToZoneEnum.AttackZone:
							for (int i = 0; i < actor.Team.Units.Count; i++)
							{
								if (actor.Team.Units[i].AttackZone.IsInside(actor.Team.Units[i].Pos()))
								{
									count++;
								}
							}

							if (count == actor.Team.Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
					}
					break;
				// Same all-inside rule as Team, applied to the team returned by GetOpposingTeam
				// for the actor's team.
				case CheckAtZoneEnum.OpposingTeam:
					int opposingCount = 0;
					switch (ZoneOptions)
					{
						case NavigateToZoneEnum.KickOffZone:
							for (int i = 0; i < actor.Engine.GetOpposingTeam(actor.Team).Units.Count; i++)
							{
								if (actor.Engine.GetOpposingTeam(actor.Team).Units[i].KickOffZone.IsInside(actor.Engine.GetOpposingTeam(actor.Team).Units[i].Pos()))
								{
									opposingCount++;
								}
							}

							if (opposingCount == actor.Engine.GetOpposingTeam(actor.Team).Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.DefenceZone:
							for (int i = 0; i < actor.Engine.GetOpposingTeam(actor.Team).Units.Count; i++)
							{
								if (actor.Engine.GetOpposingTeam(actor.Team).Units[i].DefenceZone.IsInside(actor.Engine.GetOpposingTeam(actor.Team).Units[i].Pos()))
								{
									opposingCount++;
								}
							}

							if (opposingCount == actor.Engine.GetOpposingTeam(actor.Team).Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.AttackZone:
							for (int i = 0; i < actor.Engine.GetOpposingTeam(actor.Team).Units.Count; i++)
							{
								if (actor.Engine.GetOpposingTeam(actor.Team).Units[i].AttackZone.IsInside(actor.Engine.GetOpposingTeam(actor.Team).Units[i].Pos()))
								{
									opposingCount++;
								}
							}

							if (opposingCount == actor.Engine.GetOpposingTeam(actor.Team).Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
					}
					break;
				// Sums the inside counts of both teams and compares the sum with both unit totals.
				// With 5 + 5 units and 9 inside, the result is Execute. The order in which the two
				// teams are looped differs by zone but does not affect the total.
				case CheckAtZoneEnum.Everyone:
					int everyoneCount = 0;

					switch (ZoneOptions)
					{
						case NavigateToZoneEnum.KickOffZone:
							for (int i = 0; i < actor.Team.Units.Count; i++)
							{
								if (actor.Team.Units[i].KickOffZone.IsInside(actor.Team.Units[i].Pos()))
								{
									everyoneCount += 1;
								}
							}

							for (int i = 0; i < actor.Engine.GetOpposingTeam(actor.Team).Units.Count; i++)
							{
								if (actor.Engine.GetOpposingTeam(actor.Team).Units[i].KickOffZone.IsInside(actor.Engine.GetOpposingTeam(actor.Team).Units[i].Pos()))
								{
									everyoneCount += 1;
								}
							}

							if (everyoneCount == actor.Engine.GetOpposingTeam(actor.Team).Units.Count + actor.Team.Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.DefenceZone:
							for (int i = 0; i < actor.Engine.GetOpposingTeam(actor.Team).Units.Count; i++)
							{
								if (actor.Engine.GetOpposingTeam(actor.Team).Units[i].DefenceZone.IsInside(actor.Engine.GetOpposingTeam(actor.Team).Units[i].Pos()))
								{
									everyoneCount += 1;
								}
							}


							for (int i = 0; i < actor.Team.Units.Count; i++)
							{
								if (actor.Team.Units[i].DefenceZone.IsInside(actor.Team.Units[i].Pos()))
								{
									everyoneCount += 1;
								}
							}

							if (everyoneCount == actor.Engine.GetOpposingTeam(actor.Team).Units.Count + actor.Team.Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
						case NavigateToZoneEnum.AttackZone:
							for (int i = 0; i < actor.Engine.GetOpposingTeam(actor.Team).Units.Count; i++)
							{
								if (actor.Engine.GetOpposingTeam(actor.Team).Units[i].AttackZone.IsInside(actor.Engine.GetOpposingTeam(actor.Team).Units[i].Pos()))
								{
									everyoneCount += 1;
								}
							}

							for (int i = 0; i < actor.Team.Units.Count; i++)
							{
								if (actor.Team.Units[i].AttackZone.IsInside(actor.Team.Units[i].Pos()))
								{
									everyoneCount += 1;
								}
							}

							if (everyoneCount == actor.Engine.GetOpposingTeam(actor.Team).Units.Count + actor.Team.Units.Count)
							{
								return ReturnType.Continue;
							}

							break;
					}
					break;
			}
			// Reached whenever a test fails, and whenever no case matches the chosen options.
			return ReturnType.Execute;
		}
	}
}
