/*
 * Switches physics collisions between pairs of players. DisablePlayerColliders makes every unit of
 * both teams ignore every other unit. AddCollision then turns collision back on for a chosen pair
 * and records it, and RemoveCollision undoes one recorded pair. Pairs are ordered, so (a, b) and
 * (b, a) are separate entries.
 */
using BallGame.Engine.Behaviors;
using UnityEngine;
using System.Collections.Generic;

public class CollisionManager
{
	public static CollisionManager Instance;
    private List<List<Actor>> _pairs = new List<List<Actor>> ();
	
	public CollisionManager()
    {
        // Each Match makes one: the latest becomes Instance.
        Instance = this;
    }

	public void AddCollision(Actor player1, Actor player2)
	{
		if(_pairs.Count > 0) 
		{
			for(int i = 0; i < _pairs.Count; i++) 
			{
				// A pair already recorded in the same order returns with no change.
				if(_pairs[i][0] == player1 && _pairs[i][1] == player2) { return; }
			}
		}
		
		List<Actor> pair = new List<Actor>();
			
		// Turns on collision between the two PlayerController colliders; both actors are then
		// flagged as using collision.
		Physics.IgnoreCollision(player1.gameObject.GetComponent<PlayerController>().collider, player2.gameObject.GetComponent<PlayerController>().collider, false);
			
		pair.Add(player1);
		pair.Add(player2);
			
		_pairs.Add(pair);
			
		player1.UsingCollision = true;
		player2.UsingCollision = true;		
	}

	public void RemoveCollision(Actor player1, Actor player2)
	{
		if(_pairs.Count > 0) 
		{
			for(int i = 0; i < _pairs.Count; i++) {
				if(_pairs[i][0] == player1 && _pairs[i][1] == player2)
				{
					Physics.IgnoreCollision(player1.gameObject.GetComponent<PlayerController>().collider, player2.gameObject.GetComponent<PlayerController>().collider, true);

                    // Only the first matching pair is removed, and the method returns at once, so
                    // the index shift caused by Remove does not matter.
                    _pairs.Remove(_pairs[i]);

                    player1.UsingCollision = false;
                    player2.UsingCollision = false;

                    return;
				}
			}
		}
	}
	
	public bool CheckIfPaired(Actor player1, Actor player2)
	{
		if (_pairs.Count > 0)
		{
			for (int i = 0; i < _pairs.Count; i++)
			{
				if (_pairs[i][0] == player1 && _pairs[i][1] == player2) return true;
			}
            return false;
		}
		return false;
	}

    public void DisablePlayerColliders(BallGame.Engine.Behaviors.Team teamOne, BallGame.Engine.Behaviors.Team teamTwo)
    {
		// With two teams of 11, each unit ignores its 10 teammates and all 11 opponents, and
		// opponent pairs are set from both sides.
		for (int x = 0; x < teamOne.Units.Count; x++) 
		{
			for(int i = 0; i < teamOne.Units.Count; i++)
			  {
				if( i != x )
				{
					Physics.IgnoreCollision(teamOne.Units[x].gameObject.collider, teamOne.Units[i].gameObject.collider, true);
				}
			}
			
			for(int o = 0; o < teamTwo.Units.Count; o++)
			{
				Physics.IgnoreCollision(teamOne.Units[x].gameObject.collider, teamTwo.Units[o].gameObject.collider, true);
			}
		}
		
		for (int x = 0; x < teamTwo.Units.Count; x++) 
		{
			for(int i = 0; i < teamTwo.Units.Count; i++)
			  {
				if( i != x )
				{
					Physics.IgnoreCollision(teamTwo.Units[x].gameObject.collider, teamTwo.Units[i].gameObject.collider, true);
				}
			}
			
			for(int o = 0; o < teamOne.Units.Count; o++)
			{
				Physics.IgnoreCollision(teamTwo.Units[x].gameObject.collider, teamOne.Units[o].gameObject.collider, true);
			}
		}
	}
}
