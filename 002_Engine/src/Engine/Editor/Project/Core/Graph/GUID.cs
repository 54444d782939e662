/*
 * The id of an AI behaviour graph, a state or a node, kept as a Guid string so it serializes with
 * its owner. Create keeps an id that already holds a valid Guid and makes a new one otherwise.
 * Ids compare by value (==, != and Equals agree). An unset id, which serialization leaves as an
 * empty string rather than null, compares equal to null, so "id != null" reads "an id is set".
 */
using System;
using UnityEngine;

namespace Engine.Editor.Project.Core.Graph
{
    [Serializable]
    public class GUID
    {
        [SerializeField]
        private string _value = string.Empty;

        public GUID()
        {
        }

        private GUID(string value)
        {
            _value = value;
        }

        private bool IsEmpty
        {
            get { return string.IsNullOrEmpty(_value); }
        }

        public static GUID Create(GUID existing)
        {
            Guid parsed;
            if (!ReferenceEquals(existing, null) && !existing.IsEmpty && Guid.TryParse(existing._value, out parsed))
            {
                return existing;
            }
            return new GUID(Guid.NewGuid().ToString());
        }

        public static bool operator ==(GUID a, GUID b)
        {
            bool aEmpty = ReferenceEquals(a, null) || a.IsEmpty;
            bool bEmpty = ReferenceEquals(b, null) || b.IsEmpty;
            if (aEmpty || bEmpty)
            {
                return aEmpty && bEmpty;
            }
            return string.Equals(a._value, b._value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(GUID a, GUID b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Only another GUID, or null for an unset id, can be equal.
            if (obj != null && !(obj is GUID))
            {
                return false;
            }
            return this == (GUID)obj;
        }

        public override int GetHashCode()
        {
            return IsEmpty ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_value);
        }

        public override string ToString()
        {
            return _value ?? string.Empty;
        }
    }
}
