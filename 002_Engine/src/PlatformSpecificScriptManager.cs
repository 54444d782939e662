/*
 * Adds a GooglePlayDatabaseManager on Start; that component reads the sibling Database itself.
 */
using UnityEngine;
using Engine.Database;
using Engine.Database.Items;
using BallGame.Engine.Database;

public class PlatformSpecificScriptManager : MonoBehaviour
{
    private Database _database;

    public void Start() {
        _database = GetComponent<Database>();
		gameObject.AddComponent<GooglePlayDatabaseManager>();
    }
}
