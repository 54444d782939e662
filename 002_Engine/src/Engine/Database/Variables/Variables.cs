/*
 * Keeps named variables in six typed lists that Unity serializes, and lets callers look them up by
 * id or gather them all. Each list property creates an empty list the first time it is read while
 * its field is null, so lookups and GetAllVariables never work on a null list, even after a setter
 * assigned null. Lookups scan the list and return the first entry whose Id matches, or null when
 * none does, so a duplicate id is never returned past its first occurrence.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Database.Variables
{
    [System.Serializable]
    public class Variables
    {
        /// <summary>
        /// The fields stay private but carry SerializeField so Unity stores them, while code
        /// reaches them through the lazily creating properties.
        /// </summary>
        [SerializeField] 
        private List<FloatVariable> _floatVariables;

        [SerializeField] 
        private List<IntVariable> _intVariables;

        [SerializeField] 
        private List<GameObjectVariable> _gameObjectVariables;

        [SerializeField] 
        private List<ActorVariable> _actorVariables;

        [SerializeField] 
        private List<Vector3Variable> _vector3Variables;

        [SerializeField] 
        private List<StringVariable> _stringVariables;

        public List<StringVariable> StringVariables
        {
            // The assignment inside the null-coalescing expression stores the new list, so later
            // reads return that same instance.
            get { return _stringVariables ?? (_stringVariables = new List<StringVariable>()); }
            set { _stringVariables = value; }
        }

        public StringVariable GetStringVariable(string id)
        {
            // Reading StringVariables in the loop condition creates the list if needed, which is
            // why the direct field access in the body cannot hit null.
            for (var i = 0; i < StringVariables.Count; i++)
            {
                if (_stringVariables[i].Id == id)
                {
                    return _stringVariables[i];
                }
            }

            return null;
        }

        public List<FloatVariable> FloatVariables
        {
            get { return _floatVariables ?? (_floatVariables = new List<FloatVariable>()); }
            set { _floatVariables = value; }
        }

        public FloatVariable GetFloatVariable(string id)
        {
            for (var i = 0; i < FloatVariables.Count; i++)
            {
                if (_floatVariables[i].Id == id)
                {
                    return _floatVariables[i];
                }
            }

            return null;
        }

        public List<IntVariable> IntVariables
        {
            get { return _intVariables ?? (_intVariables = new List<IntVariable>()); }
            set { _intVariables = value; }
        }

        public List<GameObjectVariable> GameObjectVariables
        {
            get { return _gameObjectVariables ?? (_gameObjectVariables = new List<GameObjectVariable>()); }
            set { _gameObjectVariables = value; }
        }

        public GameObjectVariable GetGameObjectVariable(string id)
        {
            for (var i = 0; i < GameObjectVariables.Count; i++)
            {
                if (_gameObjectVariables[i].Id == id)
                {
                    return _gameObjectVariables[i];
                }
            }

            return null;
        }

        public List<ActorVariable> ActorVariables
        {
            get { return _actorVariables ?? (_actorVariables = new List<ActorVariable>()); }
            set { _actorVariables = value; }
        }

        public ActorVariable GetActorVariable(string id)
        {
            for (var i = 0; i < ActorVariables.Count; i++)
            {
                if (_actorVariables[i].Id == id)
                {
                    return _actorVariables[i];
                }
            }

            return null;
        }

        public List<Vector3Variable> Vector3Variables
        {
            get { return _vector3Variables ?? (_vector3Variables = new List<Vector3Variable>()); }
            set { _vector3Variables = value; }
        }

        public Vector3Variable GetVector3Variable(string id)
        {
            for (var i = 0; i < Vector3Variables.Count; i++)
            {
                if (_vector3Variables[i].Id == id)
                {
                    return _vector3Variables[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the lists into one array in a fixed order: float, int, GameObject, actor,
        /// Vector3, then string. Entries keep their list order within each type. Replacing slots in
        /// the returned array leaves the stored lists untouched, but the entries are the same
        /// objects.
        /// </summary>
        public NamedVariable[] GetAllVariables()
        {
            List<NamedVariable> list = new List<NamedVariable>();

            list.AddRange(FloatVariables.ToArray());
            list.AddRange(IntVariables.ToArray());
            list.AddRange(GameObjectVariables.ToArray());
            list.AddRange(ActorVariables.ToArray());
            list.AddRange(Vector3Variables.ToArray());
            list.AddRange(StringVariables.ToArray());

            return list.ToArray();
        }
    }
}
