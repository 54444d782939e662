/*
 * Holds an integer curve of per-level values, together with an easing type and level and value
 * bounds, and offers indexed reads and array edits. Add and Remove replace Curve with the array
 * that ArrayHelper returns. Clone gives the copy its own array, so edits to one curve's values do
 * not reach the other.
 */
using Assets.Engine.Editor.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class StatCurves : MonoBehaviour
    {
        public EaseType Easing;

        public string Name = "New Stats Curve";
        
        // identifier
        [SerializeField]
        private string _id;

        public int MinLevel = 1;
        public int MaxLevel = 10;

        public int MinCurve = 20;
        public int MaxCurve = 20000;

        public int[] Curve = new int[10];

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        public void Add(int value )
        {
            Curve = ArrayHelper.Add(value, Curve);
        }

        public void Remove(int index)
        {
            Curve = ArrayHelper.Remove(index, Curve);
        }
        
        public StatCurves Clone()
        {
            // MemberwiseClone also copies _id, so the clone shares the source's Id until
            // RegenerateIds is called on it.
            StatCurves newData = (StatCurves)MemberwiseClone();
            newData.Curve = (int[])Curve.Clone();
            
            newData.Name = Name + " Clone";

            return newData;
        }

        /// <summary>
        /// The level is used directly as an array index. With the default 10 entries, Get(9)
        /// returns Curve[9] and Get(10) returns 0. A negative level passes the length check and
        /// throws IndexOutOfRangeException.
        /// </summary>
        public float Get(int level)
        {
            return Curve.Length > level ? Curve[level] : 0;
        }

        public void RegenerateIds()
        {
            _id = Guid.NewGuid().ToString();
        }
    }
}
