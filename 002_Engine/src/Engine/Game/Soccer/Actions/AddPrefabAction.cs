/*
 * Behavior action that spawns Prefab on the acting actor's transform through a PrefabEntry, with
 * or without Duration. It does nothing when Prefab is null and always returns Continue.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using BallGame.Engine.Definitions.CustomAbilities;
using System;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
	[Serializable]
	[CustomAction("Add Prefab", "General")]
	public class AddPrefabAction : ActionBase
	{
		public float Duration;
		/// <summary>
		/// When true, Duration is ignored and the spawn uses the overload without a duration.
		/// </summary>
		public bool NoDuration;
		public GameObject Prefab;
		
		
		
		/// <summary>
		/// One PrefabEntry is held per action instance and reused on every Execute.
		/// </summary>
		private readonly PrefabEntry _prefabEntry = new PrefabEntry();
		
		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			if (Prefab != null)
			{
				if (!NoDuration)
				{
					_prefabEntry.Spawn(Prefab, actor.transform, Duration);
				}
				else
				{
					_prefabEntry.Spawn(Prefab, actor.transform);
				}
			}

			return ReturnType.Continue;
		}
	}
}
