/*
 * A pooled powerup that gives the FieldPlayerActor it is attached under immunity to tackles.
 * Update finds the actor lazily, sets the immunity and powerup flags, and can block team player
 * switching. OnDespawned clears those flags and forgets the actor so the instance can be reused.
 */
using Engine.Game.Soccer.Actors;
using UnityEngine;

public class ModifyTackleImmunity : MonoBehaviour
{
    public bool DebugMode;
    FieldPlayerActor _soccerActor;
    public bool CanSwitchPlayer = true;

    void OnSpawned()
    {
        if (DebugMode)
            Debug.LogError("Spawned " + gameObject.name + " Setting Tackle Immunity");
    }

    public void Update()
    {
        if (_soccerActor == null)
        {
            // transform.parent must not be null; the lookup repeats every frame until the parent
            // carries a FieldPlayerActor.
            _soccerActor = transform.parent.transform.GetComponent<FieldPlayerActor>();
            if (_soccerActor != null)
            {
                _soccerActor.TackleImmunity = true;
                _soccerActor.UsingPowerup = true;
                if (!CanSwitchPlayer)
                    _soccerActor.Team.CanSwitchPlayer = false;
            }
        }
    }

    void OnDespawned()
    {
        if (_soccerActor != null)
        {
            _soccerActor.UsingPowerup = false;
            _soccerActor.TackleImmunity = false;
            // Switching is turned back on only when this component turned it off.
            if (!CanSwitchPlayer)
                _soccerActor.Team.CanSwitchPlayer = true;
            _soccerActor = null;
        }
        if (DebugMode)
        {
            Debug.LogError("Despawned " + gameObject.name);
            if (_soccerActor != null)
                Debug.LogError("Setting Tackle IMmunity To " + _soccerActor.TackleImmunity);
            else
                Debug.LogError("Did Not Find FieldPlayer " + gameObject.name);
        }
    }
}
