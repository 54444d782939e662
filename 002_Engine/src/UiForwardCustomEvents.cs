/*
 * Relays UI event messages received by this object to another GameObject through SendMessage. Each
 * handler forwards only when its bool is on and target is set. It calls the method named by the
 * matching string field, passing the event's argument when the event has one. ProcessTouches adds
 * its own tap test from raw touch input and sends the click message when a tap ends on this
 * object.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will forward all On() calls
/// </summary>

[AddComponentMenu("NGUI/Interaction/Forward Custom Events")]
public class UiForwardCustomEvents : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Receiver of the forwarded messages. When it is null, the handlers forward nothing.
    /// </summary>
    public GameObject   target;
    public bool         onHover;
    public bool         onPress;
    public bool         onClick;
    public bool         onDoubleClick;
    public bool         onSelect;
    public bool         onDrag;
    public bool         onDrop;
    public bool         onInput;
    public bool         onSubmit;
    public bool         onScroll;

    /// <summary>
    /// Method names to call on target. They can differ from the event names to route events to
    /// other handlers.
    /// </summary>
    public string onHoverMethod         = "OnHover";
    public string onPressMethod         = "OnPress";
    public string onClickMethod         = "OnClick";
    public string onDoubleClickMethod   = "OnDoubleClick";
    public string onSelectMethod        = "OnSelect";
    public string onDragMethod          = "OnDrag";
    public string onDropMethod          = "OnDrop";
    public string onInputMethod         = "OnInput";
    public string onSubmitMethod        = "OnSubmit";
    public string onScrollMethod        = "OnScroll";

    public bool useTouch = true;

    /// <summary>
    /// True while the current first touch still counts as a tap.
    /// </summary>
    private bool phase1;
    /// <summary>
    /// Screen position of the first touch at its last Began or Moved step.
    /// </summary>
    private Vector2 touchCoordinates;

    #endregion

    #region Properties

    #endregion

    #region Methods

    #region Process Events

    void OnHover(bool isOver)
    {
        if (onHover && target != null)
            target.SendMessage(onHoverMethod, isOver, SendMessageOptions.DontRequireReceiver);
    }

    void OnPress(bool pressed)
    {
        if (onPress && target != null)
            target.SendMessage(onPressMethod, pressed, SendMessageOptions.DontRequireReceiver);
    }

    void OnClick()
    {
        if (onClick && target != null)
            target.SendMessage(onClickMethod, SendMessageOptions.DontRequireReceiver);
    }

    void ProcessTouches()
    {
        // Only the first touch is tested, and only on frames when a ray from the main camera
        // through it hits this object's collider.
        if (Input.touchCount > 0)
        {
            RaycastHit hit;

            Vector3 touchPosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            Ray ray = Camera.main.ScreenPointToRay(touchPosition);

            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        phase1 = true;
                        touchCoordinates = Input.GetTouch(0).position;
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        // The 10-pixel limit applies to each Moved step, because the stored
                        // position is refreshed every step. Two 6-pixel moves keep the tap, while
                        // one 11-pixel move cancels it.
                        if (Vector2.Distance(touchCoordinates, Input.GetTouch(0).position) > 10f)
                        {
                            phase1 = false;
                        }
                        touchCoordinates = Input.GetTouch(0).position;
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Canceled)
                    {
                        phase1 = false;
                    }

                    // This path does not check onClick, so a tap sends the click message even when
                    // onClick is off.
                    if (Input.GetTouch(0).phase == TouchPhase.Ended && phase1)
                    {
                        phase1 = false;
                        target.SendMessage(onClickMethod, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    void OnDoubleClick()
    {
        if (onDoubleClick && target != null)
            target.SendMessage(onDoubleClickMethod, SendMessageOptions.DontRequireReceiver);
    }

    void OnSelect(bool selected)
    {
        if (onSelect && target != null)
            target.SendMessage(onSelectMethod, selected, SendMessageOptions.DontRequireReceiver);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag && target != null)
            target.SendMessage(onDragMethod, delta, SendMessageOptions.DontRequireReceiver);
    }

    void OnDrop(GameObject go)
    {
        if (onDrop && target != null)
            target.SendMessage(onDropMethod, go, SendMessageOptions.DontRequireReceiver);
    }

    void OnInput(string text)
    {
        if (onInput && target != null)
            target.SendMessage(onInputMethod, text, SendMessageOptions.DontRequireReceiver);
    }

    void OnSubmit()
    {
        if (onSubmit && target != null)
            target.SendMessage(onSubmitMethod, SendMessageOptions.DontRequireReceiver);
    }

    void OnScroll(float delta)
    {
        if (onScroll && target != null)
            target.SendMessage(onScrollMethod, delta, SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    #region Public

    #endregion

    #region Private

    #endregion

    #endregion
}
