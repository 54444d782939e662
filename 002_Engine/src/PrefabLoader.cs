/*
 * On Awake, instantiates each listed prefab only if no scene object already carries its tag, so a
 * prefab whose tag is present is not created again; both lists are handled the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabLoader : MonoBehaviour
{

    public List<GameObject> Prefabs;
    public List<GameObject> AndroidPrefabs;

    void Awake()
    {
        foreach (GameObject prefab in Prefabs)
        {
            if (GameObject.FindGameObjectsWithTag(prefab.tag).Length == 0)
            {
                Instantiate(prefab);
            }
        }

		foreach (GameObject prefab in AndroidPrefabs)
		{
			if (GameObject.FindGameObjectsWithTag(prefab.tag).Length == 0)
			{
				Instantiate(prefab);
			}
		}
    }
}
