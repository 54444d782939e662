/*
 * Computes vector maths with static methods. It covers projections and closest points on lines and
 * segments, distances that ignore height, signed angles, rotation about a pivot and random points
 * around a position. Several methods solve for a launch velocity that reaches a target under
 * Physics.gravity, either in closed form or by summing discrete fixed-timestep steps. Others solve
 * intercept times and courses against a moving target. The static constructor fills whole-degree
 * sine and cosine tables once, and ComputeVectorFromYRotation reads them.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Game.Soccer.Field;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

namespace BallGame.Engine.Util
{
    public static class MathTools
    {
        /// <summary>
        /// Threshold below which a squared length or a segment extent counts as zero.
        /// </summary>
        const float Epsilon = 1e-09F;

        /// <summary>
        /// One entry per whole degree from 0 to 359, so every lookup truncates the angle to an
        /// integer degree.
        /// </summary>
        static readonly float[] SinTable = new float[360];
        static readonly float[] CosTable = new float[360];

        public static float DegToRad = 0.017453292f;
        public static float RadToDeg = 57.29578f;

        /// <summary>
        /// Static field initializers run before this body, so DegToRad is already set and both
        /// arrays exist when the loops fill them.
        /// </summary>
        static MathTools()
        {
            for (var i = 0; i < 360; ++i)
            {
                SinTable[i] = Mathf.Sin(i * DegToRad);
            }

            for (var i = 0; i < 360; ++i)
            {
                CosTable[i] = Mathf.Cos(i * DegToRad);
            }
        }


        /// <summary>
        /// lineVec must be unit length, because t is a dot product and equals the distance along
        /// the line only then. Example: linePoint at the origin, lineVec (1,0,0) and point (3,2,0)
        /// give t 3 and (3,0,0). With lineVec (2,0,0), t becomes 6 and the result is (12,0,0).
        /// </summary>
        public static Vector3 ProjectPointOnLine(Vector3 linePoint, Vector3 lineVec, Vector3 point)
        {
            var linePointToPoint = point - linePoint;
            var t = Vector3.Dot(linePointToPoint, lineVec);
            return linePoint + lineVec*t;
        }

        /// <summary>
        /// Meant for a point already on the line. It returns 0 when the point lies between the ends
        /// and 2 when it lies past linePoint2. It returns 1 when the point lies behind linePoint1
        /// or exactly on it, where the dot product is zero.
        /// </summary>
        public static int PointOnWhichSideOfLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            var lineVec = linePoint2 - linePoint1;
            var pointVec = point - linePoint1;

            var dot = Vector3.Dot(pointVec, lineVec);

            if (dot > 0)
                return pointVec.magnitude <= lineVec.magnitude ? 0 : 2;

            return 1;
        }

        public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            var lineVec = linePoint2 - linePoint1;
            // Normalizing here meets ProjectPointOnLine's unit-vector rule. A zero-length segment
            // normalizes to zero, so the projection is linePoint1 and case 1 returns linePoint1.
            var nLineVec = lineVec.normalized;
            var projectPoint = ProjectPointOnLine(linePoint1, nLineVec, point);
            var side = PointOnWhichSideOfLineSegment(linePoint1, linePoint2, projectPoint);
            // A projection outside the segment is clamped to the nearer end. The default branch is
            // never reached, since the helper returns only 0, 1 or 2.
            switch (side)
            {
                case 0:
                    return projectPoint;
                case 1:
                    return linePoint1;
                case 2:
                    return linePoint2;
                default:
                    return Vector3.zero;
            }

        }

        /// <summary>
        /// Solves the 2x2 system for the parameters s and t that make the connecting segment
        /// perpendicular to both lines. When the lines are parallel it returns false and leaves
        /// both outputs at zero.
        /// </summary>
        public static bool ClosestPointsOnTwoLines(out Vector3 closestPointLine1, out Vector3 closestPointLine2, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
        {
            closestPointLine1 = Vector3.zero;
            closestPointLine2 = Vector3.zero;

            var a = Vector3.Dot(lineVec1, lineVec1);
            var b = Vector3.Dot(lineVec1, lineVec2);
            var e = Vector3.Dot(lineVec2, lineVec2);

            var denominator = a*e - b*b;

            // Only an exact zero counts as parallel, so nearly parallel lines give very large s
            // and t and far-off points.
            if (denominator.Equals(0.0f))
            {
                //The lines are parallel.
                return false;
            }
            else
            {
                var vector21 = linePoint1 - linePoint2;
                var c = Vector3.Dot(lineVec1, vector21);
                var f = Vector3.Dot(lineVec2, vector21);
                var s = (b * f - c * e)/denominator;
                var t = (a * f - c * b)/denominator;
                closestPointLine1 = linePoint1 + lineVec1 * s;
                closestPointLine2 = linePoint2 + lineVec2 * t;
                return true;
            }

        }

        /// <summary>
        /// Divides the current distance by the target velocity's component toward fromPos, giving
        /// the time until the gap closes along that line. Example: fromPos (10,0,0) and a target at
        /// the origin moving (2,0,0) give 10 / 2 = 5. A target moving away gives a negative time.
        /// </summary>
        public static float GetInterceptTime(Vector3 fromPos, Vector3 targetPos, Vector3 targetVelocity)
        {
            var targetDir = fromPos - targetPos;
            var distance = targetDir.magnitude;
            var dir = targetDir / distance;
            var interceptSpeed = Vector3.Dot(targetVelocity, dir);
            return distance / interceptSpeed;
        }

        /// <summary>
        /// Returns the launch velocity that reaches target after timeToTarget seconds with
        /// gravity's magnitude acting straight down. Horizontal speed is the constant distance / t,
        /// and vertical speed adds g*t/2 to make up the fall. Example: a target 10 ahead at equal
        /// height, t 1 and g 9.81 give horizontal 10 and vertical 4.905. t must be above zero.
        /// </summary>
        public static Vector3 CalculateVelocityOverTime(Vector3 origin, Vector3 target, float timeToTarget)
        {
            var toTarget = target - origin;

            var toTargetXZ = toTarget;
            toTargetXZ.y = 0;

            var y = toTarget.y;
            var xz = toTargetXZ.magnitude;

            var t = timeToTarget;
            var velY = y / t + 0.5f * Physics.gravity.magnitude * t;
            var velXZ = xz / t;

            var result = toTargetXZ.normalized;
            result *= velXZ;
            result.y = velY;

            return result;
        }

        /// <summary>
        /// Offsets x and z independently by up to range each way, so the points fill a square
        /// rather than a circle; y is kept.
        /// </summary>
        public static Vector3 RandomPointInArea(Vector3 position, float range)
        {
            return new Vector3(position.x + Random.Range(-range, range), position.y,
                               position.z + Random.Range(-range, range));
        }

        /// <summary>
        /// length spreads x and depth spreads z, and each offset is clamped to ±5 whatever the
        /// arguments.
        /// </summary>
        public static Vector3 RandomPointInArea(Vector3 position, float depth, float length)
        {
            return new Vector3(position.x + Mathf.Clamp(Random.Range(-length, length), -5f, 5f), position.y,
                               position.z + Mathf.Clamp(Random.Range(-depth, depth), -5f, 5f));
        }

        /// <summary>
        /// Same ballistic solve as CalculateVelocityOverTime, but done per axis with the signed
        /// Physics.gravity.y. With gravity pointing down, subtracting 0.5*g*t adds the same lift
        /// term.
        /// </summary>
        public static Vector3 VelocityOverTime(float time, Vector3 source, Vector3 target)
        {
            var displacement = target - source;

            var gravity = Physics.gravity.y;

            Vector3 result;
            result.x = displacement.x / time;
            result.y = displacement.y / time - 0.5f*gravity*time;
            result.z = displacement.z / time;

            return result;
        }

        /// <summary>
        /// Calculates the angle of a vector
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static float Vector3ToAngle(Vector3 dir)
        {
            // Atan2(z, x) measures from +x toward +z. Example: (0,0,1) gives 90, then 0 after the
            // next line; (1,0,0) gives 0, then 90. So 0 means +z and 90 means +x, matching
            // ComputeVectorFromYRotation, whose x is the sine and z the cosine.
            double angle = Mathf.Atan2(dir.z, dir.x) * RadToDeg;
            // This equals 810 minus the angle, which lies between 630 and 990, so the remainder is
            // always in 0..360.
            angle = (720.0 - (angle - 90.0))%360;
            return (float) angle;
        }

        /// <summary>
        /// Calculates the velocity required to travel from one Vector3 to another given a specific gravity
        /// </summary>
        /// <returns>The trajectory.</returns>
        /// <param name="startingPosition">Starting position.</param>
        /// <param name="targetPosition">Target position.</param>
        /// <param name="lob">Lob.</param>
        /// <param name="gravity">Gravity.</param>
        public static Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity)
        {
            // lob is multiplied by the whole number of steps per second, so it acts as a flight
            // time in seconds. With fixedDeltaTime 0.02, lob 1 gives 50 steps. lob must be above
            // zero.
            var fixedDelta = Time.fixedDeltaTime;
            var t = Mathf.Ceil(1f/fixedDelta);
            var acceptedRange = (lob)*t;
            // The displacement one step of gravity adds: gravity times fixedDeltaTime squared.
            var grav = (fixedDelta*(fixedDelta*gravity));

            // Gravity over n steps, each adding grav to the per-step displacement before moving,
            // totals grav*n(n+1)/2. Taking that from the gap, then dividing by n and by
            // fixedDeltaTime, gives a velocity in units per second.
            var diff = ((startingPosition + ((((acceptedRange*acceptedRange) + (acceptedRange)) * (grav)) / 2f)) - targetPosition)*-1f;
            diff = diff / (acceptedRange);
            diff /= fixedDelta;

            return diff;
        }

        public static void Normalize(ref Vector3 v)
        {
            if (v.sqrMagnitude <= Epsilon)
                return;
            v.Normalize();
        }

        /// <summary>
        /// Aims along 45 degrees, since y is set to the horizontal distance. The speed is
        /// sqrt(d*g), where d is the horizontal distance plus the height difference. On level
        /// ground this is the 45-degree range formula: 10 units with g 9.81 gives about 9.9. A
        /// target straight above or below gives a zero vector.
        /// </summary>
        public static Vector3 LobVel(Transform source, Transform target)
        {
            var vector3 = target.position - source.position;
            var y = vector3.y;
            vector3.y = 0.0F;

            var magnitude = vector3.magnitude;
            vector3.y = magnitude;
            var d = magnitude + y;

            var num = Mathf.Sqrt(d*Physics.gravity.magnitude);

            return num*vector3.normalized;
        }

        /// <summary>
        /// Calculates the distance squared between two vectors (ignoring y)
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static float DistanceSquaredWithoutY(Vector3 p1, Vector3 p2)
        {
            // Dropping y compares positions on the ground plane, and the squared form skips the
            // square root when only ordering matters.
            var v = p1 - p2;
            v.y = 0;
            return v.sqrMagnitude;
        }

        public static float DistanceWithoutY(Vector3 p1, Vector3 p2)
        {
            var v = p1 - p2;
            v.y = 0;
            return v.magnitude;
        }

        public static Vector3 Sub(Vector3 left, Vector3 right)
        {
            return new Vector3(left.x - right.x, left.y - right.y, left.z - right.z);
        }

        public static Vector3 Add(Vector3 left, Vector3 right)
        {
            return new Vector3(left.x + right.x, left.y + right.y, left.z + right.z);
        }

        public static Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
        {
            // Moves the point into pivot-relative space, rotates it there and moves it back, so
            // the pivot itself stays fixed.
            var dir = point - pivot;
            dir = angle * dir;
            point = dir + pivot;
            return point;
        }

        public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
        {
            // Atan2 of the cross product's component along n and the dot product gives degrees in
            // -180..180, positive when v1×v2 points along n. n should be a unit normal of the
            // plane of v1 and v2 for the exact angle.
            return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
        }

        public static void ComputeVectorFromYRotation(float rotY, ref Vector3 ret)
        {
            // rotY must be above -360. Adding 360 maps -90 to 270, but C# % keeps the sign, so a
            // smaller value would index below zero. Example: -90 reads sin and cos at 270, giving
            // about (-1,0,0).
            rotY = (rotY + 360f) % 360f;
            ret.x = SinTable[(int)rotY];
            ret.y = 0;
            ret.z = CosTable[(int)rotY];
        }

        public static Vector3 IntersectionPoint(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float y)
        {
            var a1 = p2.z - p1.z;
            var b1 = p1.x - p2.x;
            var c1 = a1 * p1.x + b1 * p1.z;

            var a2 = p4.z - p3.z;
            var b2 = p3.x - p4.x;
            var c2 = a2 * p3.x + b2 * p3.z;

            var det = a1 * b2 - a2 * b1;

            var x = (b2 * c1 - b1 * c2) / det;
            var z = (a1 * c2 - a2 * c1) / det;

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Works in the XZ plane. retT, the projection's parameter along the segment, is returned
        /// unclamped, so a value below 0 or above 1 shows the point is off an end, and the distance
        /// is then measured to that end. Example: segment (0,0,0)-(10,0,0) with point (5,0,3) gives
        /// retT 0.5 and 9. Point (-2,0,0) gives retT -0.2 and 4.
        /// </summary>
        public static float DistanceSquaredPointLineSegment2D(Vector3 lineP1, Vector3 lineP2, Vector3 point, out float retT)
        {
            var cX = lineP2.x - lineP1.x;
            var cZ = lineP2.z - lineP1.z;
    
            // segment is a point
            if (Mathf.Abs(cX) < Epsilon && Mathf.Abs(cZ) < Epsilon)
            {
                cX = point.x - lineP1.x;
                cZ = point.z - lineP1.z;
                retT = 0.0f;
            }
            // segment is an actual line segment
            else
            {
                // parametric line projection
                retT = ((point.x - lineP1.x) * cX + (point.z - lineP1.z) * cZ) / (cX * cX + cZ* cZ);

                // off start => closest point is start
                if (retT <= 0)
                {
                    cX = point.x - lineP1.x;
                    cZ = point.z - lineP1.z;
                }
                // off end => closest point is end
                else if (retT >= 1)
                {
                    cX = point.x - lineP2.x;
                    cZ = point.z - lineP2.z;
                }
                // on line
                else
                {
                    cX = point.x - (lineP1.x + retT * cX);
                    cZ = point.z - (lineP1.z + retT * cZ);
                }
            }

            return cX * cX + cZ * cZ;
        }

        public static bool GetTangentPoints(Vector3 c, float r, Vector3 p, ref Vector3 t1, ref Vector3 t2)
        {
            // guard against point in circle
            var dir = p - c;
            var sqrLen = dir.sqrMagnitude;
            var r2 = r * r;

            // Returns false and leaves t1 and t2 untouched when p lies inside or on the circle.
            if (sqrLen <= r2)
                return false;

            var invSqrLen = 1 / sqrLen;
            var sqrt = Mathf.Sqrt(Mathf.Abs(sqrLen - r2));

            t1.x = c.x + r * (r * dir.x - dir.z * sqrt) * invSqrLen;
            t1.z = c.z + r * (r * dir.z + dir.x * sqrt) * invSqrLen;

            t2.x = c.x + r * (r * dir.x + dir.z * sqrt) * invSqrLen;
            t2.z = c.z + r * (r * dir.z - dir.x * sqrt) * invSqrLen;
            return true;
        }

        /// <summary>
        /// t comes from projecting AP onto AB using x and y only, then the point moves along the
        /// full AB, and segmentClamp keeps t in 0..1. Example: a at the origin, b (4,0,0) and p
        /// (5,3,0) give t 1.25, which is clamped to 1, so the result is b.
        /// </summary>
        public static Vector3 GetClosetPoint(Vector3 a, Vector3 b, Vector3 p, bool segmentClamp)
        {
            var AP = p - a;
            var AB = b - a;
            var mag2 = AB.x*AB.x + AB.y*AB.y;
            var dot = AP.x*AB.x + AP.y*AB.y;

            var t = dot/mag2;

            if (segmentClamp)
            {
                if (t < 0)
                    t = 0;
                if (t > 1)
                    t = 1;
            }

            return a + AB*t;
        }

        public static Vector3 Lerp(Vector3 start, Vector3 end, float percent)
        {
            // percent is not clamped, so 1.5 lands halfway past end.
            return start + percent*(end - start);
        }

        /// <summary>
        /// Returns the point the shooter needs to shoot to intercept thet target
        /// </summary>
        /// <returns></returns>
        public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity,
                                                  float shotSpeed, Vector3 targetPosition,
                                                  Vector3 targetVelocity)
        {
            // Works in the shooter's frame, so a moving shooter is handled by subtracting its
            // velocity. The aim point is the target advanced by that relative velocity over the
            // intercept time.
            var targetRelativePosition = targetPosition - shooterPosition;
            var targetRelativeVelocity = targetVelocity - shooterVelocity;
            var time = FirstOrderInterceptTime(shotSpeed, targetRelativePosition, targetRelativeVelocity);
            return targetPosition + time*targetRelativeVelocity;

        }

        /// <summary>
        /// Returns the time the shooter needs to aim at to intercept the target
        /// </summary>
        /// <param name="shotSpeed"></param>
        /// <param name="targetRelativePosition"></param>
        /// <param name="targetRelativeVelocity"></param>
        /// <returns></returns>
        public static float FirstOrderInterceptTime(float shotSpeed, Vector3 targetRelativePosition, Vector3 targetRelativeVelocity)
        {
            // Solves |P + V t| = shotSpeed * t, which is the quadratic (V·V - s²)t² + 2(V·P)t +
            // P·P = 0, and keeps the smallest positive root. A nearly still target returns 0,
            // meaning aim at its current position.
            var velocitySquared = targetRelativeVelocity.sqrMagnitude;
            if (velocitySquared < 0.001f)
                return 0f;

            var a = velocitySquared - shotSpeed * shotSpeed;

            //handle similar velocities
            if(Mathf.Abs(a) < 0.001f) {
                // With a near zero, the squared term drops out and the linear root -c/b remains.
                float t2 = -targetRelativePosition.sqrMagnitude / (
                    2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition)
                    );

                return Mathf.Max(t2, 0f); //don't shoot back in time
            }

            var b = 2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition);
            var c = targetRelativePosition.sqrMagnitude;

            var determinant = b * b - 4f * a * c;

            // Example: P (10,0,0), V (0,0,3) and speed 5 give a -16, b 0, c 100, determinant 6400
            // and roots -2.5 and 2.5, so 2.5. The target is then at (10,0,7.5), 12.5 away, which
            // the shot covers at 5 per second.
            if (determinant > 0f) { //determinant > 0; two intercept paths (most common)
                var t1 = (-b + Mathf.Sqrt(determinant)) / (2f * a);
                var t2 = (-b - Mathf.Sqrt(determinant)) / (2f * a);

                if (t1 > 0f) {
                    return t2 > 0f ? Mathf.Min(t1, t2) : t1;
                }

                return Mathf.Max(t2, 0f); //don't shoot back in time
            }

            if (determinant < 0f) { //determinant < 0; no intercept path
                return 0f;
            }

            // A zero determinant leaves one double root, clamped at zero.
            return Mathf.Max(-b / (2f * a), 0f);
        }


        /// <summary>
        /// Generates a random number between -max and max, both inclusive.
        /// </summary>
        /// <param name="max"></param>
        /// <returns></returns>
        public static float RandomCenter(float max)
        {
            // Random.value in 0..1 inclusive is scaled to 0..2max and shifted down by max.
            return Random.value*2f*max - max;
        }

        public static float DistanceSquared(Vector3 p1, Vector3 p2)
        {
            return (p1.x - p2.x)*(p1.x - p2.x) + (p1.y - p2.y)*(p1.y - p2.y) + (p1.z - p2.z)*(p1.z - p2.z);
        }

        /// <summary>
        /// Returns the interceptor's velocity, not a point. It solves |s*D + V| = interceptor speed
        /// for s, where D points at the target, so s is the reciprocal of the intercept time and
        /// the result has the interceptor's speed. It returns zero when no positive s exists.
        /// </summary>
        public static Vector3 CalculateInterceptCourse(
            Vector3 aTargetPos, // Target Position
            Vector3 aTargetSpeed, // Target Trajectory
            Vector3 aInterceptorPos, // Interceptor Position
            float aInterceptorSpeed) // Interceptor Speed
        {
            var targetDir = aTargetPos - aInterceptorPos;

            var iSpeed2 = aInterceptorSpeed*aInterceptorSpeed;
            var tSpeed2 = aTargetSpeed.sqrMagnitude;
            var fDot1 = Vector3.Dot(targetDir, aTargetSpeed);
            var targetDist2 = targetDir.sqrMagnitude;

            var d = fDot1*fDot1 - targetDist2*(tSpeed2 - iSpeed2);
            // The 0.1 threshold also rejects near-tangent solutions, not only strictly negative
            // ones.
            if (d < 0.1f) // negative == no possible course because the interceptor isn't fast enough
                return Vector3.zero;

            var sqrt = Mathf.Sqrt(d);

            var s1 = (-fDot1 - sqrt)/targetDist2;
            var s2 = (-fDot1 + sqrt)/targetDist2;

            // The larger positive s means the shorter time 1/s, so it wins. Example: a stationary
            // target 10 away and speed 5 give d 2500 and s of -0.5 and 0.5, so the result is 5
            // toward the target and the intercept takes 2 seconds.
            if (s1 < 0.0001f)
            {
                if (s2 < 0.0001f)
                    return Vector3.zero;

                return s2*targetDir + aTargetSpeed;
            }
            else if (s2 < 0.0001f)
                return s1*targetDir + aTargetSpeed;
            else if (s1 < s2)
                return s2*targetDir + aTargetSpeed;

            return s1*targetDir + aTargetSpeed;
        }
    }
}
