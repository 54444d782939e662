/*
 * Declares a named float modifier component whose id is set by Initialize. It also declares the
 * RewardEntry triple of category, id and value that Campaign and LevelUps use.
 */
using System;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
	[Serializable]
	public class ModifierEntry : MonoBehaviour
	{
        public string Name = "New Modifier";

        public float Value;

		// identifier
		[UnityEngine.SerializeField]
		private string _id;

		/// <summary>
		/// Unique Identifier for save/load
		/// </summary>
		public string Id
		{
			get
			{
				return _id;
			}
		}

		public void Initialize(){
		    _id = Guid.NewGuid().ToString();
		}
	}


	[Serializable]
	public class RewardEntry
	{
		public string RewardCategory;
		public string RewardId;

		/// <summary>
		/// Defaults to 1, so a newly added entry carries 1 unless edited.
		/// </summary>
		public int RewardValue = 1;
	}
}
