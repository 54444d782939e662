/*
 * Produces target positions near the two goals, keyed by a side of -1 or 1. These are kickoff
 * spots, random points inside or past a goal, a point away from the keeper, points beyond a goal's
 * edges, and interpose targets derived from the ball. Most read goal collider bounds and sizes
 * from the Field argument, one reads goal transforms from SoccerEngine.Instance, and the random
 * ones draw from UnityEngine.Random. Nothing is kept between calls.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Field;
using UnityEngine;

namespace BallGame.Engine.Util
{
    public static class PositionTools
    {
        public static Vector3 GetKickoffPlayerPosition(int player, int currentSide)
        {
            // Player 0 stands at z 1 and any other player at z -4.5; x is nudged 0.01 toward
            // currentSide.
            return player == 0 ? new Vector3(currentSide * 0.01f, 0, 1f) : new Vector3(currentSide * 0.01f, 0, -4.5f);
        }

        public static Vector3 GetRandomGoalPoint(int side, Field field)
        {
            var bounds = side == -1 ? field.LeftGoal.collider.bounds : field.RightGoal.collider.bounds;
            const float insideGoal = -21.5f;
            var length = bounds.extents.z;
            var height = bounds.extents.y;
            var fieldLength = field.Size.FieldLength;
            var goalCenter = new Vector3(side * -fieldLength, 0.0f, 0f);
            // x is fixed at -21.5 times side. y is random within ±half the goal collider's height,
            // and z within ±twice its half-width, which is the full width each way.
            return new Vector3(insideGoal * side, -side * UnityEngine.Random.Range(-height, height), -side * UnityEngine.Random.Range(-length * 2f, length * 2f));
        }

        public static Vector3 GetRandomPostPoint(int side, Field field)
        {
            float x = 0f;
            // Returns the chosen goal's transform position with no randomness. Each of the three
            // checks throws when either goal reference is null, even the one that is not used.
            if (SoccerEngine.Instance.LeftGoal != null && SoccerEngine.Instance.RightGoal != null)
                x = side == -1
                        ? SoccerEngine.Instance.LeftGoal.transform.position.x
                        : SoccerEngine.Instance.RightGoal.transform.position.x;
            else
            {
                throw new Exception("Missing goal reference...");
            }

            float z = 0f;
            if (SoccerEngine.Instance.LeftGoal != null && SoccerEngine.Instance.RightGoal != null)
                z = side == -1
                                ? SoccerEngine.Instance.LeftGoal.transform.position.z
                                : SoccerEngine.Instance.RightGoal.transform.position.z;
            else
            {
                throw new Exception("Missing goal reference...");
            }

            float y = 0f;
            if (SoccerEngine.Instance.LeftGoal != null && SoccerEngine.Instance.RightGoal != null)
                y = side == -1
                        ? SoccerEngine.Instance.LeftGoal.transform.position.y
                        : SoccerEngine.Instance.RightGoal.transform.position.y;
            else
            {
                throw new Exception("Missing goal reference...");
            }
            return new Vector3(x, y, z);
        }

        public static Vector3 GetRandomGoalMiss(int side, Field field)
        {
            const float pastGoal = -20.7f;

            // The int overload of Random.Range excludes the max, so rand is a whole number from -5
            // to 4. Values -3..3 pass the ±3.75 test and get a height from 2.75 to 4. The values
            // -5, -4 and 4 get a whole-number height from 0 to 3, again through the int overload.
            float rand = UnityEngine.Random.Range(-5,5);
            float height;
            if (rand >= -3.75 && rand <= 3.75)
                height = UnityEngine.Random.Range(2.75f, 4f);
            else
                height = UnityEngine.Random.Range(0,4);

            return new Vector3(pastGoal * side, height, rand);
        }

        public static Vector3 GetRandomGoalAvoidKeeperPoint(int side, Field field, Vector3 keeperPosition)
        {
            float zPoint = 0f;
            // z is drawn between half a unit from the keeper's z, toward the centre, and 3 on the
            // far side of the centre line. Example: a keeper at z 1.2 gives a value between 0.7
            // and -3. A keeper exactly at z 0 leaves zPoint at 0.
            if (keeperPosition.z > 0)
                zPoint = UnityEngine.Random.Range((keeperPosition.z - .5f), -3f);
            else if (keeperPosition.z < 0)
                zPoint = UnityEngine.Random.Range((keeperPosition.z + .5f), 3f);

            var bounds = side == -1 ? field.LeftGoal.collider.bounds : field.RightGoal.collider.bounds;
            const float insideGoal = -21.5f;
            var length = bounds.extents.z;
            var height = bounds.extents.y;
            var fieldLength = field.Size.FieldLength;
            var goalCenter = new Vector3(side * -fieldLength, 0.0f, 0f);
            // Only zPoint is random; x is -21.5 times side and y is fixed at 0.6.
            return new Vector3(insideGoal * side, 0.6f, zPoint);
        }

        public static Vector3 GetLeftStrafePoint(int side, Field field)
        {      
            // side -1 reads RightGoal here, the opposite goal to GetRandomGoalPoint's choice.
            var bounds = side == -1 ? field.RightGoal.collider.bounds : field.LeftGoal.collider.bounds;
            var depth = bounds.extents.z;
            // x sits 1.2 from the goal centre toward -side, and z lies 2 units past the goal's
            // half-width. Example: side 1 with half-width 3.5 gives z -5.5, and
            // GetRightStrafePoint gives +5.5.
            return new Vector3(bounds.center.x + (1.2f * -side), 0, -(depth + 2f) * side);
        }

        public static Vector3 GetRightStrafePoint(int side, Field field)
        {
            var fieldLength = field.Size.FieldLength;
            var goalCenter = new Vector3(side * fieldLength, 0.0f, 0f);
            var bounds = side == -1 ? field.RightGoal.collider.bounds : field.LeftGoal.collider.bounds;
            var depth = bounds.extents.z;
            // Mirror of GetLeftStrafePoint: z is +(depth + 2) times side.
            return new Vector3(bounds.center.x + (1.2f * -side), 0, (depth + 2f) * side);
        }

        public static Vector3 GetRearInterposeTarget(Actor actor, Field field, int side)
        {
            //2 * middle ball with respect to field and box            
            //real dist = 2 * front + (ball-front) 
            var fieldLength = field.Size.FieldLengthHalf;
            var fieldCenter = new Vector3(side * fieldLength, 0.0f, 0f);
            
            var bounds = side == -1 ? field.RightGoal.collider.bounds : field.LeftGoal.collider.bounds;
            //with respect to AI goal
            var gMinZ = bounds.min.z;
            var gMaxZ = bounds.max.z;

            //Center point in middle of goal            
            var aezMid = gMinZ + gMaxZ;

            // x lies one unit in front of the goal centre.
            var frontX = bounds.center.x + (1f * -side);  //front of safe goal box

            // z starts at FieldCenter.z less half of gMinZ + gMaxZ and follows the ball's z scaled
            // by (gMinZ + gMaxZ) / FieldDepth. Example: a goal spanning z -3 to 3 makes that sum
            // 0, so z stays at FieldCenter.z wherever the ball is.
            var mid = field.Size.FieldCenter.z - aezMid * 0.5f + actor.Engine.Ball.Pos().z * aezMid / field.Size.FieldDepth;

            // The Debug.DrawLine calls only draw lines in the editor and do not affect the result.
            Debug.DrawLine(actor.Pos(), new Vector3(frontX, 0.02f, mid), UnityEngine.Color.black);
            Debug.DrawLine(new Vector3(frontX, 0.02f, 0f), new Vector3(0f, 0.02f, field.Size.FieldCenter.z), UnityEngine.Color.green);
            Debug.DrawLine(actor.Engine.Ball.Pos(), new Vector3(frontX, 0.02f, mid), UnityEngine.Color.cyan);

            Debug.DrawLine(new Vector3(fieldCenter.x, 0.02f, gMinZ), new Vector3(fieldCenter.x, 0.02f, gMaxZ), UnityEngine.Color.yellow);

            return new Vector3(frontX, 0.02f, mid);
        }

        public static Vector3 GetRearInterposeTarget(Vector3 start, Vector3 end, Field field, Ball ball)
        {
            //2 * middle ball with respect to field and box
            //real dist = 2 * front + (ball-front) 
            var aeDepth = start.z;
            var aeLength = start.x;

            // start supplies sizes, x as length and z as depth, and end the offset. The ball's x
            // is scaled against FieldLengthHalf minus 5 and its z against FieldDepth. Example: a
            // ball at the origin gives end.x - start.x/2 and end.z - start.z/2.
            var aMid = end.x - aeLength * 0.5f + ball.Pos().x * aeLength / (field.Size.FieldLengthHalf - 5f);

            var mid = end.z - aeDepth * 0.5f + ball.Pos().z * aeDepth / field.Size.FieldDepth;
             
            Debug.DrawLine(start, new Vector3(aMid, 0.02f, mid), UnityEngine.Color.black);

            return new Vector3(aMid, 0.02f, mid);
        }

        public static Vector3 GetRearInterposeTarget(Vector3 behind, Vector3 ahead, Field field, Actor actor, float xDistance, float zDistance)
        {
            //2 * middle ball with respect to field and box
            var middle = (ahead + behind) * 0.5f;

            //real dist = 2 * front + (ball-front) 
            var mid = middle.x + (behind.x * xDistance) / field.Size.FieldLengthHalf;
            // The midpoint of behind and ahead is shifted by behind's x and z, scaled by xDistance
            // / FieldLengthHalf and zDistance / FieldDepthHalf.
            var mid2 = middle.z + (behind.z * zDistance) / field.Size.FieldDepthHalf;
            return new Vector3(mid, 0.02f, mid2);
        }

        public static Vector3 GetGoalLine(Team team, Field field, int side)
        {
            // The centre of the goal line lies at x = side times FieldLengthHalf.
            return new Vector3(side * field.Size.FieldLengthHalf, 0.0f, 0f);

        }
    }
}
