using UnityEngine;

using GameCenter.Client.Commands;
using ProtoBuf;




using BallGame.Engine.Database;

using Engine.Database.Items;

public class TutorialPartTwoManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
