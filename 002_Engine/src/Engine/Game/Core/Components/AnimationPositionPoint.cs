/*
 * A Unity component that only tags a scene object with a Name string.
 */
using UnityEngine;

namespace Engine.Game.Core.Components
{
    public class AnimationPositionPoint : MonoBehaviour
    {
        public string Name;
    }
}
