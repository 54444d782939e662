/*
 * Drives a character's Animator from keyboard or stick axes: each Update reads the current state,
 * converts the axes into a camera-relative direction and a speed, and writes them to the Speed and
 * Direction parameters, with Direction damped. FixedUpdate adds its own yaw while the Locomotion
 * state plays and the direction agrees with the horizontal input. The state info read in Update is
 * shared with FixedUpdate and the state query methods, so they see the value from the most recent
 * Update.
 */
namespace Assets.Locomotion
{
    using BallGame.Engine.Behaviors;
    using UnityEngine;

    public class ControlManager : MonoBehaviour
    {
        /// <summary>
        /// Animator used in game
        /// </summary>
        [SerializeField]
        public Animator Animator;
        public float Speed = 0.0f;
        private float _direction;
        private float _horizontal;
        private AnimatorStateInfo _stateInfo;
        private float _vertical;
        private bool IsIdle = false;
        private bool IsWalk = false;
        private bool IsRun = false;
        private bool IsPlantTurnLeft = false;
        private bool IsPlantTurnRight = false;
        private bool IsTurningOnSpot = false;

        /// <summary>
        /// These hold hashes of full state paths and transition names, built in Start and compared
        /// against the state info's nameHash.
        /// </summary>
        int _mLocomotionId;
        int m_LocomotionPivotLId;
        int m_LocomotionPivotRId;
        int m_LocomotionPivotLTransId;
        int m_LocomotionPivotRTransId;

        // Store the id of speed parameter
        int SpeedId;
        int AgularSpeedId;
        int DirectionId;

        /// <summary>
        /// Dampping time for look direction
        /// </summary>
        [SerializeField]
        public float DirectionDampTime = .25f;
        /// <summary>
        /// Multiplier to make the speedup of look direction
        /// </summary>
        [SerializeField]
        public float DirectionSpeed = 3.0f;
        [SerializeField]
        public float RotationDegreesPerSecond = 120;


        public float LocomotionThreshold { get { return 0.2f; } }

        private void Start()
        {
            // Replaces whatever Animator was assigned in the inspector with the one on this
            // object.
            Animator = GetComponent<Animator>();
            SpeedId = Animator.StringToHash("Speed");
            AgularSpeedId = Animator.StringToHash("AngularSpeed");
            DirectionId = Animator.StringToHash("Direction");

            _mLocomotionId = Animator.StringToHash("Base Layer.Locomotion");
            m_LocomotionPivotLId = Animator.StringToHash("Base Layer.LocomotionPivotL");
            m_LocomotionPivotRId = Animator.StringToHash("Base Layer.LocomotionPivotR");
            m_LocomotionPivotLTransId = Animator.StringToHash("Base Layer.Locomotion -> Base Layer.LocomotionPivotL");
            m_LocomotionPivotRTransId = Animator.StringToHash("Base Layer.Locomotion -> Base Layer.LocomotionPivotR");
        }

        public bool IsInLocomotion()
        {
            return _stateInfo.nameHash == _mLocomotionId;
        }

        public bool IsInPivot()
        {
            // True in either pivot state, or when the hash matches one of the two
            // Locomotion-to-pivot transition names.
            return _stateInfo.nameHash == m_LocomotionPivotLId || _stateInfo.nameHash == m_LocomotionPivotRId ||
                   _stateInfo.nameHash == m_LocomotionPivotLTransId || _stateInfo.nameHash == m_LocomotionPivotRTransId;
        }

        void FixedUpdate()
        {
            // Rotation is added only when direction and horizontal input share a sign, with zero
            // counted as positive.
            if(IsInLocomotion() &&
                ((_direction >= 0 && _horizontal >= 0) || (_direction < 0 && _horizontal < 0)))
            {
                // Scales the full turn rate by stick deflection: horizontal -0.5 at 120 degrees
                // per second gives -60 about Y. Inside FixedUpdate, Time.deltaTime is the fixed
                // step, e.g. 0.02, so this turns 1.2 degrees per step.
                Vector3 rotationAmount = Vector3.Lerp(Vector3.zero, new Vector3(0f, RotationDegreesPerSecond * (_horizontal < 0f ? -1f : 1f)), Mathf.Abs(_horizontal));
                Quaternion deltaRotation = Quaternion.Euler(rotationAmount * Time.deltaTime);
                transform.rotation = (transform.rotation * deltaRotation);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!Animator)
            {
                return;
            }

            // Cached for FixedUpdate and the query methods, which make no Animator call of their
            // own.
            _stateInfo = Animator.GetCurrentAnimatorStateInfo(0);
            UpdateAnimationStates();

            _horizontal = Input.GetAxis("Horizontal");
            _vertical = Input.GetAxis("Vertical");

            InputToWorldSpace(transform, Camera.mainCamera.transform, out _direction, out Speed);

            Animator.SetFloat("Speed", Speed);
            // The four-argument SetFloat eases Direction toward the new value over
            // DirectionDampTime seconds instead of jumping to it.
            Animator.SetFloat("Direction", _direction, DirectionDampTime, Time.deltaTime);
        }

        public void InputToWorldSpace(Transform root, Transform cameraTransform, out float directionOut, out float speedOut)
        {
            Vector3 rootDirection = root.forward;

            Vector3 stickDirection = new Vector3(_horizontal, 0, _vertical);

            // This is the squared length, not the length: a full diagonal stick (1,1) gives 2, a
            // straight push gives 1, and half forward gives 0.25.
            speedOut = stickDirection.sqrMagnitude;

            // Get camera rotation
            Vector3 CameraDirection = cameraTransform.forward;
            CameraDirection.y = 0.0f; // kill Y
            Quaternion referentialShift = Quaternion.FromToRotation(Vector3.forward, CameraDirection);

            // Convert joystick input in Worldspace coordinates
            Vector3 moveDirection = referentialShift * stickDirection;
            Vector3 axisSign = Vector3.Cross(moveDirection, rootDirection);

            Debug.DrawRay(new Vector3(root.position.x, root.position.y + 2, root.position.z), moveDirection, Color.green);
            Debug.DrawRay(new Vector3(root.position.x, root.position.y + 2, root.position.z), axisSign, Color.red);
            Debug.DrawRay(new Vector3(root.position.x, root.position.y + 2, root.position.z), rootDirection, Color.magenta);
            Debug.DrawRay(new Vector3(root.position.x, root.position.y + 2, root.position.z), stickDirection, Color.blue);

            // The angle is signed from 0 to 180 degrees, then divided by 180 to give -1 to 1
            // before scaling by DirectionSpeed; with 3.0, a 90-degree turn to the right gives 0.5
            // times 3 = 1.5.
            float angleRootToMove = Vector3.Angle(rootDirection, moveDirection) * (axisSign.y >= 0 ? -1.0f : 1.0f);
            angleRootToMove /= 180.0f;

            directionOut = angleRootToMove * DirectionSpeed;
        }

        private void UpdateAnimationStates()
        {
            var stateInfo = Animator.GetCurrentAnimatorStateInfo(0);

            IsIdle = stateInfo.IsName("Locomotion.Idle");
            // A Speed of 3 is the split between walk and run within the WalkRun state.
            IsWalk = stateInfo.IsName("Locomotion.WalkRun") && Animator.GetFloat("Speed") <= 3;
            IsRun = stateInfo.IsName("Locomotion.WalkRun") && Animator.GetFloat("Speed") > 3;
            IsPlantTurnLeft = stateInfo.IsName("Locomotion.PlantNTurnLeft");
            IsPlantTurnRight = stateInfo.IsName("Locomotion.PlantNTurnRight");
            IsTurningOnSpot = stateInfo.IsName("Locomotion.TurnOnSpot");
        }
    }
}
