/*
 * On Awake, creates the database from Prefab only when no active object tagged "Database" exists,
 * which prevents duplicates.
 */
using UnityEngine;

namespace Assets.Engine.Util
{
	/// <summary>
	/// Database auto loader.
	/// </summary>
	public class DatabaseAutoLoader : MonoBehaviour
	{
		public GameObject Prefab;

		public void Awake()
		{
			GameObject[] databases = GameObject.FindGameObjectsWithTag("Database");
			if (databases.Length == 0)
			{
				Instantiate(Prefab);
			}
		}
	}
}
