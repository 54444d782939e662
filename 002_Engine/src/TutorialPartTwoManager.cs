using UnityEngine;

using GameCenter.Client.Store;
using GameCenter.Client.Commands;
using ProtoBuf;

using com.ootii.Cameras;



using BallGame.Engine.Database;

using Engine.Database.Items;
using Engine.Game.Soccer.Engine.Database.Campaign;

public class TutorialPartTwoManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
