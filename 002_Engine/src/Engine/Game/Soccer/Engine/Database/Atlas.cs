/*
 * Describes a texture atlas and its member textures as serializable data, and gives each object a
 * GUID through its Initialize method. Lookups scan the Textures list from the start and return the
 * first match's index. Duplicate names or ids therefore resolve to the earliest entry, and a miss
 * returns -1.
 */
using System;
using System.Collections.Generic;


namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class AtlasEntry
    {
        public string NGUIAtlasName;
        public string Name = "New Atlas";

        // identifier
        [UnityEngine.SerializeField]
        private string _id;

        public List<AtlasTexture> Textures = new List<AtlasTexture>();

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// The array order matches Textures, so an index from GetIndexByName or GetIndex selects
        /// the same texture here; an empty list gives an empty array.
        /// </summary>
        public string[] GetNames()
        {
            string[] strings = new string[Textures.Count];

            for (int i = 0; i < Textures.Count; i++)
            {
                strings[i] = Textures[i].Texture;
            }

            return strings;
        }

        /// <summary>
        /// String == compares ordinally and is case-sensitive, so "Grass" does not match "grass".
        /// </summary>
        public int GetIndexByName(string name)
        {
            for (int i = 0; i < Textures.Count; i++)
            {
                if (name == Textures[i].Texture)
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetIndex(string id )
        {
            for (int i = 0; i < Textures.Count; i++)
            {
                if (id == Textures[i].Id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Always replaces the id, so any stored copy of the old id will no longer match this
        /// entry.
        /// </summary>
        public void Initialize()
        {
            _id = Guid.NewGuid().ToString();
        }
    }


    [Serializable]
    public class AtlasTexture
    {
        public string AtlasId;
        public string Texture;

        // identifier
        [UnityEngine.SerializeField]
        private string _id;

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Id is not created on demand; it keeps its deserialized or unset value until this method
        /// runs.
        /// </summary>
        public void Initialize()
        {
            _id = Guid.NewGuid().ToString();
        }
    }
}
