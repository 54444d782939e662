using System;
using UnityEngine;

[Serializable]
public class DeadTime : MonoBehaviour {
    public float deadTime;

    public virtual void Awake() {
        // Schedules the whole GameObject to be destroyed deadTime seconds after Awake runs.
        UnityEngine.Object.Destroy(gameObject, deadTime);
    }

    public virtual void Main() { }
}
