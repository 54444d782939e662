/*
 * Tweens the target object to a fixed position with LeanTween whenever this object gets a click or
 * press message, in local or world space as the local flag chooses.
 */
using UnityEngine;

[AddComponentMenu("Footy/Interaction/Move on Click || Press")]
public class MoveOnClickOrPress : MonoBehaviour
{
    public GameObject target;
    public Vector3 position;
    public float duration;
    public bool local = true;

    void Start()
    {
    }
    /// <summary>
    /// The pressed argument is not checked, so the move starts on press and again on release.
    /// </summary>
    void OnPress(bool pressed)
    {
        doAction();
    }

    void OnClick()
    {
        doAction();
    }

    void doAction()
    {
        // A zero duration turns the component off instead of snapping the target into place.
        if(this.duration == 0)
        {
            return;
        }

        if (local)
        {
            LeanTween.moveLocal(this.target, new Vector3(this.position.x, this.position.y, this.position.z), this.duration);
        }
        else
        {
            LeanTween.move(this.target, new Vector3(this.position.x, this.position.y, this.position.z), this.duration);
        }
    }
}
