/*
 * Holds a bundle name, a level name and a bundle reference for one scene choice; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class UiSceneSelectionSlot : MonoBehaviour
{
	public string BundleName;

	public string LevelName;

	public Object IncludeBundle;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
