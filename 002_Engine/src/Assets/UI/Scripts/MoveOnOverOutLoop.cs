/*
 * Slides a UI widget sideways when the pointer hovers over it and slides it back when the pointer
 * leaves, by tweening the absolute offsets of its left and right anchors together. Start records
 * the resting offsets that every tween starts from or returns to, and OnEnable snaps back to them.
 * With LockOnActive set, a click on an object carrying a UIToggle holds the widget in its moved
 * position until Update sees the toggle turn off, which then plays the return tween.
 */
using UnityEngine;

namespace Assets.UI.Scripts
{
    public class MoveOnOverOutLoop : MonoBehaviour
    {
        /// <summary>
        /// Offset applied when moved out; only x is used, so the widget shifts sideways without
        /// resizing.
        /// </summary>
        public Vector3 Position = new Vector3(0, 0, 0);
        /// <summary>
        /// Tween length in seconds; zero turns both DoOut and DoIn into no-ops, leaving the widget
        /// where it is.
        /// </summary>
        public float Duration = 0f;
        public bool LockOnActive;

        /// <summary>
        /// While set, hover events are ignored if LockOnActive holds, and Update waits for the
        /// toggle to clear.
        /// </summary>
        private bool _locked;
        private UIToggle _toggle;
        private UIRect _widget;
        private int _startLeft;
        private int _startRight;

        /// <summary>
        /// Ids of the latest left and right tweens, kept so OnDisable can cancel them.
        /// </summary>
        private int _left;
        private int _right;

        // Use this for initialization
        void Start()
        {
            _toggle = gameObject.GetComponent<UIToggle>();
            _widget = gameObject.GetComponent<UIRect>();
            // Start runs once, so these resting offsets stay fixed and tweens always use them
            // rather than the current offset.
            _startLeft = _widget.leftAnchor.absolute;
            _startRight = _widget.rightAnchor.absolute;
        }

        void OnEnable()
        {
            // On first activation OnEnable runs before Start, so _widget is still null and the
            // reset is skipped.
            if (_widget != null)
            {
                // A locked widget keeps its moved-out position across disable and enable.
                if (!_locked)
                {
                    _widget.leftAnchor.absolute = _startLeft;
                    _widget.rightAnchor.absolute = _startRight;
                }
            }
        }

        void OnDisable()
        {
            LeanTween.cancel(gameObject, _left);
            LeanTween.cancel(gameObject, _right);
        }

        // Update is called once per frame
        void Update()
        {
            if (_toggle == null)
            {
                return;
            }

            if (_locked && _toggle.value == false)
            {
                _locked = false;
                DoIn();
            }
        }

        void OnHover(bool isOver)
        {
            if (_locked && LockOnActive == true)
            {
                return;
            }

            if (isOver)
            {
                DoOut();
            }
            else
            {
                DoIn();
            }
        }

        void OnClick()
        {
            if (LockOnActive && _toggle)
            {
                _locked = true;
            }
        }

        private void DoOut()
        {
            if (Duration == 0)
            {
                return;
            }

            // Example: with _startLeft 10 and Position.x 40 the left anchor tweens from 10 to 50,
            // and the right anchor moves by the same 40, keeping the width.
            _left = LeanTween.value(gameObject, "UpdateLeft", _startLeft, _startLeft + Position.x, Duration);
            _right = LeanTween.value(gameObject, "UpdateRight", _startRight, _startRight + Position.x, Duration);
        }

        private void DoIn()
        {
            if (Duration == 0)
            {
                return;
            }

            _left = LeanTween.value(gameObject, "UpdateLeft", _startLeft + Position.x, _startLeft, Duration);
            _right = LeanTween.value(gameObject, "UpdateRight", _startRight + Position.x, _startRight, Duration);
        }

        public void UpdateLeft(float val)
        {
            if (_widget != null)
            {
                if (_widget.leftAnchor != null)
                {
                    _widget.leftAnchor.absolute = (int)val;
                }
            }
        }

        public void UpdateRight(float val)
        {
            if (_widget != null)
            {
                if (_widget.leftAnchor != null)
                {
                    _widget.rightAnchor.absolute = (int)val;
                }
            }
        }
    }
}
