/*
 * A pooled powerup that, once placed under a FieldPlayerActor, raises one stat in its team's data,
 * spawns visual effects, and takes the bonus back when despawned. Update finds the actor lazily,
 * then applies the effects and the stat change once. The keeper-saving kind also counts shots in
 * PlayerTwoStats and removes itself after four more. FixedUpdate removes any kind at halftime.
 * Remove hands the object back to the pool; OnDespawned then calls Reset, which undoes the stat
 * change and clears the references so the instance can be reused.
 */
using System;
using BallGame.Engine.Database;
using BallGame.Engine.Definitions.CustomAbilities;
using Engine.Game.Soccer.Actors;
using UnityEngine;
using Object = UnityEngine.Object;

public class ModifyStatsPowerup : MonoBehaviour
{
    /// <summary>
    /// Added amounts are fixed: +0.2 movement, +0.25 shooting, +0.2 defence, +0.2 attack, and -1 on
    /// SaveOverride for the keeper kind. For example, BaseMovementPercent 1.0 becomes 1.2 and drops
    /// back to 1.0 in Reset.
    /// </summary>
    public enum ToModifyStat
    {
        RunSpeed20Percent,
        Shooting25Percent,
        Defense20Percent,
        Attack20Percent,
        KeeperSaving100Percent,
    }

    public bool DebugMode;
    FieldPlayerActor _soccerActor;
    BallGame.Engine.Behaviors.Team _actorTeam;
    private BallGame.Engine.Behaviors.Team _opposingTeam;
    private readonly ParticleEntry _particleEntry = new ParticleEntry();
    public GameObject Effect;
    public float EffectTime;

    /// <summary>
    /// Set only for the keeper-saving kind, to turn on shot counting.
    /// </summary>
    bool _checkForShots;
    float _currentShotsTaken;
    public Vector3 Rotation = new Vector3();
    public Vector3 Offset = new Vector3();
    /// <summary>
    /// Shot count when the powerup took effect; removal happens four shots later.
    /// </summary>
    int _shotsTookAtStart;
    Transform _keeperEffect;
    public ToModifyStat StatToChange;
    /// <summary>
    /// Cleared on spawn and on despawn, so a reused instance can spawn its effects again.
    /// </summary>
    bool _effectApplied;

    void OnSpawned()
    {
        if (DebugMode)
            Debug.LogError("Spawned " + gameObject.name);
        _effectApplied = false;
    }

    void OnDespawned()
    {
        // Reset runs while the team references are still set, because it needs them to undo the
        // stat.
        Reset();
        _effectApplied = false;

        if (DebugMode)
            Debug.LogError("Despawned " + gameObject.name);
    }

    public void FixedUpdate()
    {
        if (_soccerActor != null)
        {
            // Removing at halftime makes the despawn path run Reset, so the bonus does not carry
            // into the second half.
            if (_soccerActor.Match.MatchPhase == BallGame.Engine.Game.Enum.MatchPhase.HalfTime)
            {
                Remove();
                return;
            }
        }
    }

    public void Update()
    {
        if (_soccerActor == null)
        {
            // transform.parent must not be null; the lookup repeats each frame until the parent
            // carries a FieldPlayerActor.
            _soccerActor = transform.parent.transform.GetComponent<FieldPlayerActor>();
            if (_soccerActor == null)
                return;
            _actorTeam = _soccerActor.Team;
            _opposingTeam = _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team);

            // ApplyEffect goes through _actorTeam's units, so the team is assigned first.
            ApplyEffect();

            if (StatToChange == ToModifyStat.KeeperSaving100Percent)
            {
                // The baseline is always taken from PlayerTwoStats, whichever side the actor is
                // on.
                _shotsTookAtStart = _soccerActor.Match.MatchResult.PlayerTwoStats.Shots;
                _checkForShots = true;
            }

            // This sits inside the lookup block, so each stat is changed once per attachment.
            switch (StatToChange)
            {
                case ToModifyStat.RunSpeed20Percent:
                    if (_actorTeam != null)
                    {
                        if (DebugMode)
                            Debug.LogError("Before " + _actorTeam.Data.BaseMovementPercent);
                        _actorTeam.Data.BaseMovementPercent = _actorTeam.Data.BaseMovementPercent + .2f;
                        if (DebugMode)
                            Debug.LogError("After " + _actorTeam.Data.BaseMovementPercent);
                    }
                    break;

                case ToModifyStat.Shooting25Percent:
                    if (_actorTeam != null)
                    {
                        if (DebugMode)
                            Debug.LogError("Before " + _actorTeam.Data.BaseShootingPercent);
                        _actorTeam.Data.BaseShootingPercent = _actorTeam.Data.BaseShootingPercent + .25f;
                        if (DebugMode)
                            Debug.LogError("After " + _actorTeam.Data.BaseShootingPercent);
                    }
                    break;

                case ToModifyStat.Defense20Percent:
                    if (_actorTeam != null)
                    {
                        if (DebugMode)
                            Debug.LogError("Before " + _actorTeam.Data.BaseDefencePercent);
                        _actorTeam.Data.BaseDefencePercent = _actorTeam.Data.BaseDefencePercent + .2f;
                        if (DebugMode)
                            Debug.LogError("After " + _actorTeam.Data.BaseDefencePercent);
                    }
                    break;

                case ToModifyStat.Attack20Percent:
                    if (_actorTeam != null)
                    {
                        if (DebugMode)
                            Debug.LogError("Before " + _actorTeam.Data.AttackOverride);
                        _actorTeam.Data.AttackOverride = _actorTeam.Data.AttackOverride + .2f;
                        if (DebugMode)
                            Debug.LogError("After " + _actorTeam.Data.AttackOverride);
                    }
                    break;

                case ToModifyStat.KeeperSaving100Percent:
                    if (_soccerActor.Team != null)
                    {
                        if (DebugMode)
                            Debug.LogError("Before " + _actorTeam.Data.SaveOverride);
                        // Reset sets SaveOverride to 0 rather than adding 1 back. Starting from 0,
                        // it goes to -1 and then returns to 0.
                        _actorTeam.Data.SaveOverride -= 1f;
                        if (DebugMode)
                            Debug.LogError("After " + _actorTeam.Data.SaveOverride);
                    }
                    break;

                default:
                    break;
            }
        }

        // Runs every frame after attachment.
        if (StatToChange == ToModifyStat.KeeperSaving100Percent)
        {
            if (_actorTeam != null)
            {
                _currentShotsTaken = _soccerActor.Match.MatchResult.PlayerTwoStats.Shots;
                // Example: with 3 shots at the start, the powerup removes itself once the count
                // reaches 7.
                if (_checkForShots && _soccerActor.Match.MatchResult.PlayerTwoStats.Shots >= _shotsTookAtStart + 4)
                {
                    if (DebugMode)
                        Debug.LogError("4 shots reached");
                    Remove();
                }
            }
        }
    }

    /// <summary>
    /// Undoes the change by subtracting the same amount that was added. For the four team-stat
    /// kinds, nothing is subtracted when _actorTeam is null, that is, when the powerup never
    /// attached.
    /// </summary>
    public void Reset()
    {
        _checkForShots = false;
        _shotsTookAtStart = 0;
        // Only the keeper kind sets _keeperEffect; its effect has no timed despawn, so it is
        // destroyed here.
        if (_keeperEffect != null)
            _particleEntry.DestroyFX(_keeperEffect.gameObject);

        switch (StatToChange)
        {
            case ToModifyStat.RunSpeed20Percent:
                if (_actorTeam != null)
                {
                    if (DebugMode)
                        Debug.LogError("Ending Before " + _actorTeam.Data.BaseMovementPercent);
                    _actorTeam.Data.BaseMovementPercent = _actorTeam.Data.BaseMovementPercent - .2f;
                    if (DebugMode)
                        Debug.LogError("Ending After " + _actorTeam.Data.BaseMovementPercent);
                }
                break;

            case ToModifyStat.Shooting25Percent:
                if (_actorTeam != null)
                {
                    if (DebugMode)
                        Debug.LogError("Ending Before " + _actorTeam.Data.BaseShootingPercent);
                    _actorTeam.Data.BaseShootingPercent = _actorTeam.Data.BaseShootingPercent - .25f;
                    if (DebugMode)
                        Debug.LogError("Ending After " + _actorTeam.Data.BaseShootingPercent);
                }
                break;

            case ToModifyStat.Defense20Percent:
                if (_actorTeam != null)
                {
                    if (DebugMode)
                        Debug.LogError("Ending Before " + _actorTeam.Data.BaseDefencePercent);
                    _actorTeam.Data.BaseDefencePercent = _actorTeam.Data.BaseDefencePercent - .2f;
                    if (DebugMode)
                        Debug.LogError("Ending After " + _actorTeam.Data.BaseDefencePercent);
                }
                break;

            case ToModifyStat.Attack20Percent:
                if (_actorTeam != null)
                {
                    if (DebugMode)
                        Debug.LogError("Ending Before " + _actorTeam.Data.AttackOverride);
                    _actorTeam.Data.AttackOverride = _actorTeam.Data.AttackOverride - .2f;
                    if (DebugMode)
                        Debug.LogError("Ending After " + _actorTeam.Data.AttackOverride);
                }
                break;

            case ToModifyStat.KeeperSaving100Percent:
                if (_soccerActor.Team != null)
                {
                    if (DebugMode)
                        Debug.LogError("Ending Before " + _actorTeam.Data.SaveOverride);
                    _actorTeam.Data.SaveOverride = 0;
                    // Both walls are hidden, which covers whichever side ApplyEffect showed.
                    FieldSetup fieldSetup = FindObjectOfType(typeof(FieldSetup)) as FieldSetup;
                    var Keeper = _soccerActor.Team.GetSpecificUnit(BallGame.Engine.Game.Enum.UnitType.Keeper);
                    // Reverses the dance and idle state that ApplyEffect set on the keeper.
                    Keeper.Animator.Animator.SetBool("Dance", false);
                    Keeper.Idle = false;
                    fieldSetup.TheWallRight.SetActive(false);
                    fieldSetup.TheWallLeft.SetActive(false);
                    if (DebugMode)
                        Debug.LogError("Ending Before " + _actorTeam.Data.SaveOverride);
                }
                break;

            default:
                break;
        }

        // With the references cleared, a reused pooled instance looks up its new actor on the next
        // Update.
        _soccerActor = null;
        _actorTeam = null;
        _opposingTeam = null;
    }

    public void Remove()
    {
        // Detaching first keeps the powerup from moving with the player once it is back in the
        // pool.
        transform.parent = null;
        PoolManager.Pools["PrefabPool"].Despawn(transform);
    }

    /// <summary>
    /// The flag is set before the Effect null checks, so a missing Effect still counts as applied.
    /// For the keeper kind, a missing Effect only skips the particle, and the dance and wall still
    /// happen.
    /// </summary>
    public void ApplyEffect()
    {
        // One effect per powerup.
        if (_effectApplied)
            return;
        _effectApplied = true;

        switch (StatToChange)
        {
            case ToModifyStat.RunSpeed20Percent:
                if (Effect == null)
                    return;
                // One particle per team unit, each despawned after EffectTime.
                foreach (var player in _actorTeam.Units)
                {
                    _particleEntry.Spawn(Effect, player.transform, Rotation, Offset, EffectTime);
                }
                break;

            case ToModifyStat.Shooting25Percent:
                if (Effect == null)
                    return;
                foreach (var player in _actorTeam.Units)
                {
                    _particleEntry.Spawn(Effect, player.transform, Rotation, Offset, EffectTime);
                }
                break;

            case ToModifyStat.Defense20Percent:
                if (Effect == null)
                    return;
                foreach (var player in _actorTeam.Units)
                {
                    _particleEntry.Spawn(Effect, player.transform, Rotation, Offset, EffectTime);
                }
                break;

            case ToModifyStat.Attack20Percent:
                if (Effect == null)
                    return;
                foreach (var player in _actorTeam.Units)
                {
                    _particleEntry.Spawn(Effect, player.transform, Rotation, Offset, EffectTime);
                    Debug.Log("Spawn " + player);
                }
                break;

            case ToModifyStat.KeeperSaving100Percent:
                if (Effect != null)
                    _keeperEffect = _particleEntry.Spawn(Effect, _actorTeam.GoalKeeper.transform);

                FieldSetup fieldSetup = FindObjectOfType(typeof(FieldSetup)) as FieldSetup;
                var Keeper = _soccerActor.Team.GetSpecificUnit(BallGame.Engine.Game.Enum.UnitType.Keeper);
                Keeper.Idle = true;
                Keeper.Animator.Animator.SetBool("Dance", true);

                // A Home team gets the right wall and any other side gets the left.
                if (Keeper.Team.CurrentSide == BallGame.Engine.Game.Enum.TeamSide.Home)
                    fieldSetup.TheWallRight.SetActive(true);
                else
                    fieldSetup.TheWallLeft.SetActive(true);

                break;

            default:
                break;
        }
    }
}
