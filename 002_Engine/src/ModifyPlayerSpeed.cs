/*
 * A pooled powerup that changes the speed of the FieldPlayerActor it is attached under. On the
 * first Update where the parent has that actor, it unlocks movement and rotation, switches on the
 * modified speed and the powerup flag, and can block team player switching. OnDespawned clears
 * those flags and forgets the actor.
 */
using Engine.Game.Soccer.Actors;
using UnityEngine;

public class ModifyPlayerSpeed : MonoBehaviour
{
    public float Speed;
    public bool DebugMode;
    FieldPlayerActor _soccerActor;
    public bool CanSwitchPlayer = true;

    void OnSpawned()
    {
        if (DebugMode)
            Debug.LogError("Spawned " + gameObject.name);
    }

    public void Update()
    {
        // The actor is looked up every frame until found; transform.parent must not be null.
        if (_soccerActor == null)
        {
            _soccerActor = transform.parent.transform.GetComponent<FieldPlayerActor>();
            if (_soccerActor != null)
            {
                _soccerActor.transform.GetComponent<BallGame.Engine.Locomotion.MecanimAnimatorBase>().LockMovement = false;
                _soccerActor.Animator.Motor.LockRotation = false;
                if (!CanSwitchPlayer)
                    _soccerActor.Team.CanSwitchPlayer = false;
                _soccerActor.UseModifiedSpeed = true;
                _soccerActor.ModifiedSpeed = Speed;
                _soccerActor.UsingPowerup = true;
            }
        }
    }

    void OnDespawned()
    {
        if (DebugMode)
            Debug.LogError("Despawned " + gameObject.name);
        if (_soccerActor != null)
        {
            _soccerActor.UsingPowerup = false;
            _soccerActor.UseModifiedSpeed = false;
            // Switching is turned back on only when this component turned it off.
            if (!CanSwitchPlayer)
                _soccerActor.Team.CanSwitchPlayer = true;
            _soccerActor = null;
        }
    }
}
