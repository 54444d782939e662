/*
 * An on-field marker: the pass target, the controlled player, the ball's landing spot, the shot
 * power bar or a threat ring. Match makes one of each from its prefabs, parents the player markers
 * to the player they show and hides them when not needed; Target is the player a marker was last
 * set on. SetPosition places the landing marker, and RemoveBallLandTimer hides it after a delay of
 * game time on the engine's Timer (a newer call replaces an older one). A marker with a PowerBar
 * fills it with its target's shot charge (0 to 100); ResetPowerBar empties it.
 */
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using UnityEngine;

namespace Engine.Game.Soccer.Targets
{
    public class Indicator : MonoBehaviour
    {
        public UISlider PowerBar;

        private int _landTimerId;

        public SoccerActor Target { get; private set; }

        public SoccerEngine Engine { get; set; }

        public void SetTarget(SoccerActor target)
        {
            Target = target;
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void RemoveBallLandTimer(float time)
        {
            var timerId = ++_landTimerId;
            Engine.Timer.SetTimer(() =>
            {
                if (timerId == _landTimerId && this != null)
                {
                    gameObject.SetActive(false);
                }
            }, time);
        }

        public void ResetPowerBar()
        {
            if (PowerBar != null)
            {
                PowerBar.value = 0f;
            }
        }

        private void Update()
        {
            if (PowerBar != null && Target != null && Target.Info != null)
            {
                PowerBar.value = Mathf.Clamp01(Target.Info.ChargePower / 100f);
            }
        }
    }
}
