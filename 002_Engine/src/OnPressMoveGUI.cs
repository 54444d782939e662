/*
 * On click, tweens target's local position to animTo over animDuration seconds.
 */
using UnityEngine;

public class OnPressMoveGUI : MonoBehaviour { 

	public GameObject target;
	public float animDuration;
    public Vector3 animTo;

	void OnClick()
	{
        LeanTween.moveLocal(target, animTo, animDuration);
	}
}
