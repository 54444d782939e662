using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Testing : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
