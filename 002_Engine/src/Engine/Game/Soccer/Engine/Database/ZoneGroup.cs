/*
 * Groups the attack, defence and kickoff zones and forwards position calculations to each of them.
 * Id is created on its first read.
 */
using System;
using Engine.Database.Helpers;
using Engine.Game.Soccer.Field;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class ZoneGroup
    {
        public string Name = "New Zone Group";
        public ZoneEntry AttackZone = new ZoneEntry();
        public ZoneEntry DefenceZone = new ZoneEntry();
        public ZoneEntry KickoffZone = new ZoneEntry();

        // identifier
        [SerializeField]
        private string _id;

        public string Id
        {
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }

        public ZoneGroup Clone()
        {
            // Built with an initializer rather than MemberwiseClone, so _id stays unset and the
            // copy gets its own GUID on its first Id read. The name gains a suffix, for example
            // "Wing" becomes "Wing Clone", and each zone is copied by ZoneEntry.Clone.
            return new ZoneGroup()
            {
                Name = Name + " Clone",
                AttackZone = AttackZone.Clone(),
                DefenceZone = DefenceZone.Clone(),
                KickoffZone = KickoffZone.Clone(),
            };
        }

        /// <summary>
        /// Passes the same field size and side to all three zones in turn, so they are computed
        /// against one layout.
        /// </summary>
        public void CalculateRelativePoints( FieldSize field, int currentSide )
        {
            AttackZone.CalculateRelativePoints( field, currentSide );
            DefenceZone.CalculateRelativePoints(field, currentSide);
            KickoffZone.CalculateRelativePoints(field, currentSide);
        }
    }
}
