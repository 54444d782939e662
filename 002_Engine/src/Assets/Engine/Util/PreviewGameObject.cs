using UnityEngine;

namespace Assets.Engine.Util
{
    /// <summary>
    /// Used to flag something for preview builds
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    public class PreviewGameObject : MonoBehaviour
    {
        
    }
}
