/*
 * What GameManager's two action buttons start as: Pass and Kick. The value's name is the label
 * text.
 */
public enum ButtonState
{
	Pass,
	Kick
}
