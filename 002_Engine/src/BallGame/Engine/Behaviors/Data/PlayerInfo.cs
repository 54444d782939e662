/*
 * Per-actor stats: charge power, a threat meter capped at 100, and movement speed. Initialize must
 * run before Update, because it fetches the FormulaFactory and computes the threat tick interval
 * once. Update then advances the meter from the actor's threat list and ball ownership. Fill and
 * loss rates come from formulas on the unit data, evaluated through the engine's FormulaFactory.
 */
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Game.Soccer.Actors;
using Engine.Managers;
using UnityEngine;
using TeamData = Engine.Game.Soccer.Engine.Database.TeamData;

namespace BallGame.Engine.Behaviors.Data
{
    public class PlayerInfo
    {
        
        private readonly SoccerActor _actor;
        private BallGame.Engine.Database.Unit _data;

        private FormulaFactory _formulaFactory;

        public float ChargePower;
        public float LastChargePower;

        private float _threatTickTime;
        private float _lastThreatGainTickTime;
        private float _lastThreatLossTickTime;

        public PlayerInfo(BallGame.Engine.Behaviors.Actor actor)
        {
            // The cast requires the actor to be a SoccerActor; any other Actor throws here.
            _actor = (SoccerActor) actor;
        }

        public void Initialize (Database.Unit data)
        {
            _data = data;
            _formulaFactory = _actor.Engine.FormulaFactory;
            _threatTickTime = _formulaFactory.Calculate(_data.ThreatTickTime, 0, _actor, null);
        }

        public void Update()
        {
            if(_actor == null)
            {
                return;
            }

            UpdateThreat();
        }

        public void AddCharge(float value)
        {
            ChargePower += value;
            // LastChargePower mirrors the running total after each addition.
            LastChargePower = ChargePower;
        }
        public float CurrentThreat { get; private set; }

        public void ResetThreat()
        {
            CurrentThreat = 0;
        }

        public float GetThreatFillRatePerTick()
        {
            return _formulaFactory.Calculate(_actor.Data.ThreatFillRatePerTick, 0, _actor, null);
        }

        public float GetThreatLossRatePerTick()
        {
            return _formulaFactory.Calculate(_actor.Data.ThreatLossRatePerTick, 0, _actor, null);
        }

        public void SetThreat(float threatValue)
        {
            CurrentThreat = threatValue;
        }

        void UpdateThreat()
        {
            // The meter rises only while the actor both holds the ball and is threatened; losing
            // either condition resets it to 0.
            if (_actor.IsThreatened() && _actor.Engine.Ball.GetPlayer() == _actor)
            {
                if (!_actor.IsIdle)
                {
                    // A moving holder gains the fill rate once per tick, capped at 100. With a 0.5
                    // s tick and a rate of 20, the meter goes from 0 to 100 in 2.5 s.
                    if (Time.time - _lastThreatGainTickTime > _threatTickTime)
                    {
                        _lastThreatGainTickTime = Time.time;
                        CurrentThreat += GetThreatFillRatePerTick();
                        if (CurrentThreat > 100f)
                        {
                            CurrentThreat = 100f;
                        }
                    }
                }else 
                {
                    // Standing still under threat fills the meter at once for a player-controlled
                    // actor; an idle AI actor keeps its current value.
                    if (_actor.ControlState == UnitControlState.PlayerControl)
                    {
                        CurrentThreat = 100f;
                    }
                }
            }
            else
            {
                CurrentThreat = 0;
            }
        }

        public float GetMaxShootTime()
        {
            return 1;
        }

        public float GetMinShootTime()
        {
            return 0.3f;
        }

        public void ReduceThreat()
        {
            
        }

        public float GetMovementSpeed()
        {
            float speed = 1.0f;

            // AI total is (BaseLevel + BaseMovement) times the squared modifier plus
            // BaseMovementPercent, and speed is 1 + total/10. For example, 3 + 2 with a modifier
            // of 1 gives 1.5.
            if (_actor.Team.AI)
            {
                TeamData teamData = _actor.Team.Data;
                float modValue = _actor.Team.Database.GetModifier("16eae04c-ff05-4282-b7be-434ca3825b2d").Value;
                float total = (teamData.BaseLevel + teamData.BaseMovement) * modValue * modValue + teamData.BaseMovementPercent;
                speed = (1 + (total * 2 / 20)) ;
            }
            else
            {
                // Human speed scales the user's calculated movement stat the same way, then adds
                // BaseMovementPercent after the scaling.
                float total = _actor.Team.Database.User.UserStatsProto.MovementCalculated;
                speed = (1 + (total* 2/20));
                speed += _actor.Team.Data.BaseMovementPercent;
            }

            // These override the computed speed: 3 with MaxSpeedToggle, otherwise keepers get 6
            // with SpeedOverride or 2.5 without it.
            if(_actor.MaxSpeedToggle)
            {
                speed = 3.0f;
            }else if(_actor.Data.UnitType == UnitType.Keeper)
            {
                if(_actor.Data.SpeedOverride)
                {
                    speed = 6;
                }else
                {
                    speed = 2.5f;
                }
            }

            // Carrying the ball costs 6 percent, so 2.5 becomes 2.35.
            return (_actor.GetBall() != null) ? speed*0.94f : speed;
        }
    }
}
