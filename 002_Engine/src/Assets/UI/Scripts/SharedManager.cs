/*
 * Animates the right anchor of the Honeycomb rect to one of four offsets. TweenTo starts a
 * 0.1-second LeanTween from the anchor's current absolute value to the chosen target, and
 * LeanTween drives UpdateRight, referenced by name, with the interpolated values.
 */
using UnityEngine;

namespace Assets.UI.Scripts
{
	public class SharedManager : MonoBehaviour
    {
        public enum Position
        {
            PositionA,
            PositionB,
            PositionC,
            PositionD,
        }

        public UIWidget RefB;
        public UIWidget RefC;
        public UIWidget RefD;
        public UIRect Honeycomb;

        public void TweenTo(Position value)
        {
            switch (value)
            {
                case Position.PositionA:
                    LeanTween.value(gameObject, "UpdateRight", Honeycomb.rightAnchor.absolute, 0, 0.1f);
                    break;
                case Position.PositionB:
                    // Targets are the negated widths of the reference widgets, so a RefB width of
                    // 200 slides the anchor to -200.
                    LeanTween.value(gameObject, "UpdateRight", Honeycomb.rightAnchor.absolute, 0 - RefB.width, 0.1f);
                    break;
                case Position.PositionC:
                    LeanTween.value(gameObject, "UpdateRight", Honeycomb.rightAnchor.absolute, 0 - RefC.width, 0.1f);
                    break;
                case Position.PositionD:
                    LeanTween.value(gameObject, "UpdateRight", Honeycomb.rightAnchor.absolute, 0 - RefD.width, 0.1f);
                    break;
            }
        }

        public void UpdateRight(float val)
        {
            // The int cast truncates toward zero, so an interpolated -199.6 is stored as -199.
            Honeycomb.rightAnchor.absolute = (int) val;
        }
    }
}
