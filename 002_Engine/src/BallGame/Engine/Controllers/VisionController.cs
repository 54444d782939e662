/*
 * Gives an actor a view of its teammates. Each Update collects teammates inside a forward cone,
 * picks a pass target among them and shows or hides the match's best-pass indicator for it.
 * IsPathClear and FindClosestFriendlyPlayer are standalone queries on the owner's position and
 * team. _playersInView is refilled on every FindBestPassTarget call, so it holds only the latest
 * scan.
 */
using Engine.Game.Soccer.Actors;
using UnityEngine;
using System.Collections.Generic;
using BallGame.Engine.Game.Enum;

namespace BallGame.Engine.Controllers
{
	public class VisionController : Controller
	{
		public VisionController(SoccerActor owner)
		{
			Owner = owner;
		}

		private SoccerActor _previousBestPassTarget;
		public SoccerActor BestPassTarget { get; private set; }

		private readonly List<SoccerActor> _playersInView = new List
			<SoccerActor>();
		public SoccerActor Owner { get; private set; }

		internal override void Update()
		{
			BestPassTarget = FindBestPassTarget();

			// The indicator is cleared whenever the target changes, including to null, before any
			// new one is shown.
			if (_previousBestPassTarget != null && _previousBestPassTarget != BestPassTarget)
			{
				Owner.Match.ToggleBestPassIndicator(false, null);

				_previousBestPassTarget = null;
			}


			// A keeper can still be chosen as the target, but it never gets the indicator and is
			// not remembered as the previous target.
			if (BestPassTarget != null && BestPassTarget.Data.UnitType != UnitType.Keeper)
			{
				_previousBestPassTarget = BestPassTarget;
				Owner.Match.ToggleBestPassIndicator(true, BestPassTarget);
			}
		}

		public bool IsPathClear(Vector3 target)
		{
			RaycastHit hit;
			int mask = 1 << LayerMask.NameToLayer("Player");

			var startVector = Owner.Pos();
			float length = 0;
			Vector3 dir = target - Owner.Trans.position;

			length = Vector3.Distance(Owner.Pos(), target);

			bool isPathClear = true;

			// Only the nearest Player-layer hit within the distance to the target counts. A
			// teammate there leaves the path clear, while an opponent's FieldPlayerActor or
			// PlayerBodyZone blocks it.
			if (Physics.Raycast(startVector, dir, out hit, length, mask))
			{
				if ((hit.transform.GetComponent<global::Engine.Game.Soccer.Actors.FieldPlayerActor>() != null
				    && hit.transform.GetComponent<global::Engine.Game.Soccer.Actors.FieldPlayerActor>().Team != Owner.Team)
				    ||
				    (hit.transform.GetComponent<global::Engine.Game.Soccer.Components.Triggers.PlayerBodyZone>() != null
				    && hit.transform.GetComponent<global::Engine.Game.Soccer.Components.Triggers.PlayerBodyZone>().Actor.Team
				    != Owner.Team))
				{
					if (hit.transform.GetComponent<global::Engine.Game.Soccer.Components.Triggers.PlayerBodyZone>() != null)
					{
						isPathClear = false;
					}
					else if (hit.transform.GetComponent<global::Engine.Game.Soccer.Actors.FieldPlayerActor>() != null)
					{
						isPathClear = false;
					}
				}
			}

			return isPathClear;
		}

		public void GetFriendlyUnitsInFieldOfView()
		{
			var team = Owner.Team;
			_playersInView.Clear();

			for (int i = 0; i < team.Units.Count; i++)
			{
				SoccerActor friendlyUnit = team.Units[i];
				if (friendlyUnit == Owner) continue;

				float distanceBetween = Vector3.Distance(friendlyUnit.transform.position, Owner.transform.position);
				Vector3 lookDir = (friendlyUnit.transform.position - Owner.transform.position).normalized;
				float angleBetween = Vector3.Angle(lookDir, Owner.transform.forward);
				// The 120 degree cone is halved to 60 on each side of forward. A teammate 20 units
				// away at 45 degrees is seen; one at 70 degrees, or 30 units away, is not.
				float fov = 120.0f;
				fov = fov / 2;
				if (distanceBetween <= 25 && angleBetween <= fov)
				{
					_playersInView.Add(friendlyUnit);
				}
			}
		}

		public SoccerActor FindClosestFriendlyPlayer()
		{
			// Starting at 1000 means teammates that far or farther are never returned; the result
			// is null when there are none.
			float smallestDis = 1000f;
			SoccerActor closestPlayer = null;

			foreach (SoccerActor player in Owner.Team.Units)
			{
				if (player == Owner) continue;
				float dis = Owner.DistanceTo(player);
				if (dis >= smallestDis) continue;
				smallestDis = dis;
				closestPlayer = player;
			}
			return closestPlayer;
		}

		public SoccerActor FindBestPassTarget()
		{
			GetFriendlyUnitsInFieldOfView();

			float smallestAngle = 360;
			SoccerActor bestPassTarget = null;
			for (int i = 0; i < _playersInView.Count; i++)
			{
				SoccerActor player = _playersInView[i];
				if (player == Owner) continue;
				float angDif = player.AngleTo(Owner);

				// Keeps the in-view teammate with the smallest AngleTo toward the owner, the
				// earliest on ties, and returns null when nobody is in view.
				if (angDif >= smallestAngle) continue;

				smallestAngle = angDif;
				bestPassTarget = player;
			}
			return bestPassTarget;
		}
	}
}
