/*
 * Base asset type whose DefinitionId is the string hash of the concrete type's full name joined
 * with the asset name, recomputed on every read, so renaming the asset changes it.
 */
using UnityEngine;

namespace BallGame.Engine.Database
{
    public class Definition : ScriptableObject
    {

        private int _definitionId;

        public int DefinitionId
        {
            get
            {
                _definitionId = (GetType().FullName + name).GetHashCode();
                return _definitionId;
            }
        }
    }
}
