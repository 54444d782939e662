/*
 * Serializable field dimensions and bounds. Its half-sizes default to 5.0, and its goal-strafe and
 * strafe X offset distances default to 3.0, until they are set in the inspector or in code.
 */
using UnityEngine;

namespace Engine.Game.Soccer.Field
{
    [System.Serializable]
    public class FieldSize
    {
        public float FieldLength;
        public float FieldDepth;
        public float FieldLeftGoalArea;
        public float FieldRightGoalArea;
        public Vector3 FieldMin;
        public Vector3 FieldMax;
        public Vector3 FieldCenter;
        public Vector3 FieldExtents;
        public float FieldLengthHalf = 5.0f;
        public float FieldDepthHalf = 5.0f;
        public float GoalStrafeDistance = 3.0f;
        public float StrafeXDistanceOffset = 3.0f;
    }
}
