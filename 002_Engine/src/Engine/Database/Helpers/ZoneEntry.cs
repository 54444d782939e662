/*
 * Describes a rectangular zone on the ground plane, serialized by Unity, that can pick random
 * points and test whether a position lies inside it. CalculateRelativePoints turns Top, Left,
 * Length and Depth, given as percentages of a field, into a world center and world-unit Length and
 * Depth. Because it overwrites Length and Depth, a second call scales them again. The first
 * GetRandomPosition keeps the last chosen point in private state, so successive calls can return
 * the same spot.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Util;
using Engine.Game.Soccer.Actors;
using UnityEngine;

namespace Engine.Database.Helpers
{
    [System.Serializable]
    public class ZoneEntry
    {
        public Vector3 Center = Vector3.zero;
        public float Top = 2f;
        public float Left = 2f;
        public float Depth = 4f;
        public float Length = 2f;
        public Color GizmoColor;
        public bool Invert;


        private double _lastDirectionChange;
        private Vector3 _currentPosition;
        private bool _primaryPositionSet;

        public ZoneEntry()
        {
            _lastDirectionChange = 0;
        }

        /// <summary>
        /// Copies only Center, Depth, Length and GizmoColor; Top, Left and Invert keep their
        /// defaults. Clone copies every field, including the private state.
        /// </summary>
        public ZoneEntry(ZoneEntry copyFrom)
        {
            Center = copyFrom.Center;
            Depth = copyFrom.Depth;
            Length = copyFrom.Length;
            GizmoColor = copyFrom.GizmoColor;
        }

        /// <summary>
        /// Overwrites Center.y with the actor's height. The stored point only moves when the new
        /// random point is more than 2 units away (squared distance above 4); otherwise the
        /// previous point, which starts at the zero vector, is returned again.
        /// </summary>
        public Vector3 GetRandomPosition(Actor actor)
        {
            Center.y = actor.Pos().y;
            _lastDirectionChange = Time.time;
            Vector3 destination = MathTools.RandomPointInArea(Center, Depth / 2, Length / 2);
            
            float distance = (_currentPosition - destination).sqrMagnitude;
            if (distance > 2 * 2)
            {
                _currentPosition = destination;
            }

            return _currentPosition;
        }

        public bool IsInside(Vector3 position)
        {
            Vector3 center = Center;
            float px = position.x;
            float py = position.z;
            float zx = center.x;
            float zy = center.z;

            // Treats the full Length and Depth as half-extents plus margins of 0.5 on x and 0.25
            // on z, so a zone with Length 2 centered at x 0 accepts x strictly between -2.5 and
            // 2.5.
            return px < zx + Length + 0.5f && px > zx - Length - 0.5f && py > zy - Depth - 0.25f && py < zy + Depth + 0.25f;
        }

        public ZoneEntry Clone()
        {
            return (ZoneEntry)MemberwiseClone();
        }

        public void CalculateRelativePoints(global::Engine.Game.Soccer.Field.FieldSize field, int currentSide)
        {
            var length = field.FieldLength;
            var depth = field.FieldDepth;
            var position = field.FieldCenter;
            position.x +=  field.FieldLength / 2;
            position.z += field.FieldDepth / 2;
            // Example: for a field 200 long with Length 25 and Left 10, localSize is 50 and
            // localLeft is 20. Position.x is the field center plus 100, so the final x is the
            // center plus 100 - (20 + 25), which is center + 55.
            var localSize = length / 100 * Length;
            var localDepth = depth / 100 * Depth;
            var localLeft = length / 100 * Left;
            var localTop = depth / 100 * Top;

            var finalPositionX = position.x - (localLeft + localSize / 2);
            var finalPositionZ = position.z - (localTop + localDepth / 2);

            // Center's y is fixed at 0.01. Top and Left stay percentages, while Length and Depth
            // now hold world units.
            Center = new Vector3(finalPositionX, 0.01f, finalPositionZ);
            Length = localSize;
            Depth = localDepth;
        }

        public Vector3 GetRandomPosition(SoccerActor actor, bool edge)
        {
            Center.y = actor.Pos().y;

            // Shifts the sample center on x by half the Length, with the team's CurrentSide as the
            // multiplier, and passes zero for the second extent.
            Vector3 destination = MathTools.RandomPointInArea(new Vector3(Center.x - Length / 2 * actor.Team.CurrentSide, Center.y, Center.z), Depth / 2,0);

            return destination;
        }
    }
}
