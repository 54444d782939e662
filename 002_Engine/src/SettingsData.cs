/*
 * A ScriptableObject whose id is computed lazily from the absolute hash of its type name plus its
 * asset name, then cached.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingsData : ScriptableObject
{

	#region Properties
    [SerializeField]
    private int _definitionId;

	public int DefinitionId
	{
		get
		{
			if (_definitionId.Equals(0))
			{
				_definitionId = Math.Abs((GetType().FullName + name).GetHashCode());
			}
			return _definitionId;
		}
	}

	#endregion Properties
	
}
