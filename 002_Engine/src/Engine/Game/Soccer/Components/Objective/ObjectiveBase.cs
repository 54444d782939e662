/*
 * A campaign sub-objective's check. Each SubObjective holds one; at the end of a match Match asks
 * DidComplete of every objective of the campaign and rewards the ones that report true.
 */
using UnityEngine;

namespace Engine.Game.Soccer.Components.Objective
{
    public abstract class ObjectiveBase : MonoBehaviour
    {
        public abstract bool DidComplete();
    }
}
