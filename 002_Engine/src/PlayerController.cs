using UnityEngine;

public class PlayerController : MonoBehaviour
{

    #region private members

    private Animator anim;                          // Reference to the animator component.
    private Vector3 _delta;
    private float _speed;
    private int _speedHash;
    #endregion

    #region public members       

    public  float turnSmoothing = 15f;      // A smoothing value for turning the player.
    public  float speedDampTime = 0.1f;     // The damping for the speed parameter
    #endregion

    #region methods

    void Awake()
    {
        // Setting up the references.
        anim = GetComponent<Animator>();
       _speedHash = Animator.StringToHash("Speed");
    }


    void FixedUpdate()
    {
        // Apply the latest joystick input.
        MovementManagement(_delta.x, _delta.z, _speed);
    }

    public void OnJoystick(Vector3 delta,float speed)
    {
        _delta = delta;
        _speed = speed;
    }

    void MovementManagement(float horizontal, float vertical, float speed)
    {
        // If there is some axis input...
        if (horizontal != 0f || vertical != 0f)
        {
            // ... set the players rotation.
            Rotating(horizontal, vertical);
        }
        else
        {
        // ... otherwise set the speed parameter to 0.
            anim.SetFloat(_speedHash, 0);
        }
        anim.SetFloat(_speedHash, speed);
    }



    void Rotating(float horizontal, float vertical)
    {
        // Create a new vector of the horizontal and vertical inputs.
        Vector3 targetDirection = new Vector3(horizontal, 0f, vertical);

        // Create a rotation based on this new vector assuming that up is the global y axis.
        Quaternion targetRotation = Quaternion.LookRotation(targetDirection, Vector3.up);

        // Create a rotation that is an increment closer to the target rotation from the player's rotation.
        Quaternion newRotation = Quaternion.Lerp(transform.rotation, targetRotation, turnSmoothing * Time.deltaTime);

        // Change the players rotation to this new rotation.
        transform.rotation = newRotation;
    }
#endregion
}
