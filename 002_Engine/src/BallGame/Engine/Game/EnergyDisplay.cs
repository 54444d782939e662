/*
 * Keeps an NGUI slider bar turned to face the main camera every frame, in edit mode as well as in
 * play, and looks up the SoccerActor on the same object.
 */
namespace BallGame.Engine.Game {
    using BallGame.Engine.Behaviors;
    using UnityEngine;
    using global::Engine.Game.Soccer.Actors;

    [ExecuteInEditMode]
    public class EnergyDisplay : MonoBehaviour
    {
        public UISlider Bar;
        public Texture barStaminaTexture;
        private global::Engine.Game.Soccer.Actors.SoccerActor _unit;
        private Quaternion lookRotation;
        
        private Transform observerTransform;

        public Transform headTransform;

        public void Awake()
        {
            _unit = GetComponent<global::Engine.Game.Soccer.Actors.SoccerActor>();
            if (Camera.main != null)
            {
                observerTransform = Camera.main.transform;
            }
        }

        public void Update()
        {
            // The lookup is retried each frame until a SoccerActor is found on the same object.
            if (!_unit)
            {
                _unit = GetComponent<global::Engine.Game.Soccer.Actors.SoccerActor>();
            }

            if (Camera.main == null)
            {
                return;
            }

            // The bar's rotation is the camera's rotation followed by a -90° turn about X,
            // recomputed every frame from Camera.main.
            Bar.transform.rotation = Camera.main.transform.rotation * Quaternion.Euler(-90, 0, 0);
        }

        private void OnGUI()
        {
        }
    }
}
