/*
 * On Start, hands the scene's spawn point lists, and the goals when both are assigned, to the
 * SoccerEngine singleton, then starts a coroutine. If no engine instance exists, Start does
 * nothing. The coroutine polls every 0.2 seconds for an object tagged "Database" when none is
 * assigned, then waits frame by frame until that database has a user. Finally it starts the game
 * once, and only if the engine exists and has not already started.
 */
using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Database;
using Engine.Database;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using UnityEngine;

public class FieldSetup : MonoBehaviour
{
    public List<SpawnPoint> LeftSpawnPoints;
    public List<SpawnPoint> RightSpawnPoints;
    public GameObject LeftGoal;
    public GameObject TheWallLeft;
    public GameObject RightGoal;
    public GameObject TheWallRight;

    public Database Database;

    protected void Start()
    {
        if (SoccerEngine.Instance == null)
        {
            return;
        }

        SoccerEngine.Instance.SetSpawnPoints(LeftSpawnPoints, RightSpawnPoints);

        if (LeftGoal != null && RightGoal != null)
        {
            SoccerEngine.Instance.SetGoals(LeftGoal, RightGoal);
        }


        StartCoroutine(WaitForAuth());
 
    }

    private IEnumerator WaitForAuth()
    {
        

        if (Database == null)
        {
            while (Database == null)
            {
                var dbGo = GameObject.FindWithTag("Database");

                if (dbGo != null)
                {
                    Database = dbGo.GetComponent<Database>();
                }

                yield return new WaitForSeconds(0.2f);
            }
        }

        // Assumes the database object found above has a Database component; otherwise the search
        // loop would keep polling.
        while (Database.User == null )
        {
            yield return new WaitForEndOfFrame();
        }

        if (SoccerEngine.Instance != null && !SoccerEngine.Instance.IsStarted)
        {
            SoccerEngine.Instance.StartGame();
        }
    }
}
