/*
 * Turns the base Actor into a soccer player. Initialize resolves the attack, defence and kickoff
 * zones for the team's current side, then instantiates AI behaviour prefabs from the match
 * database as children of this actor. Every frame, UpdateAIBehaviour picks one behaviour to
 * Execute, based on match status, control state, team state, unit type and whether the player is
 * receiving a pass. _currentBehaviour is shared by all these paths, so a behaviour is Reset and
 * active abilities are stopped only when the choice changes. DoFixedUpdate can hand a loose ball
 * to a nearby player, and SetBall and LoseBall record the pickup and loss times.
 */
using System.Collections.Generic;
using BallGame.Engine;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Controllers;
using BallGame.Engine.Game.Enum;
using Engine.Behaviors;
using Engine.Database;
using UnityEngine;
using Engine.Database.Helpers;
using Engine.Game.Soccer.Components.Triggers;
using Engine.Game.Soccer.Engine.Database;
using Engine.Game.Soccer.Engine.Enum;
using BallGame.Engine.Game;

namespace Engine.Game.Soccer.Actors
{
    public class SoccerActor : Actor
    {
        public bool DefinitionsFoldout;
        public Transform IndicatorAttachment;
        public float CurrentDistanceFromBall;
        /// <summary>
        /// Written by LoseBall with Time.time and read back through LastBallLostTime.
        /// </summary>
        private float _ballLostTime;
        public bool BallInHands;
        public TeamData.SpawnPlayerDescriptor Spawner;
        public float ThreatValue;
        /// <summary>
        /// Set through ReceiveBall(bool). While true, a non-keeper runs RecieveBallBehaviour from
        /// both UpdateAIBehaviour and DoFixedUpdate. DoRecieveBall clears it once the ball no
        /// longer has a target player.
        /// </summary>
        private bool _receivingBall;
        public GameObject FeetTriggerZone;
        public GameObject RightTriggerZone;
        public GameObject FrontTriggerZone;
        public GameObject BackTriggerZone;
        public GameObject RightBallHandBone;
        public GameObject LeftBallHandBone;

        public bool TackleImmunity;

        /// <summary>
        /// When true, SetSpeedAndDirection doubles the input speed and clamps it to the range 0 to
        /// 4 instead of applying the with-ball slowdown.
        /// </summary>
        public bool UseModifiedSpeed = false;
        public float ModifiedSpeed;
        public bool UsingPowerup;

        public AIBehaviour AIAttackBehaviour;
        public AIBehaviour AIDefendBehaviour;
        public AIBehaviour RecieveBallBehaviour;
        public AIBehaviour ControlledBehaviour;
        public bool WasTackledByKeeper;

        public List<GameObject> BodyZones = new List<GameObject>();

        /// <summary>
        /// While false, UpdateAIBehaviour only zeroes keeper animator parameters, and DoFixedUpdate
        /// skips the receive step; the ball pickup check still runs.
        /// </summary>
        private bool _fsmEnabled;
        private bool _isInAbility;
        /// <summary>
        /// Last behaviour executed. Comparing against it is how the update paths detect a switch
        /// and know to Reset the new behaviour and stop abilities.
        /// </summary>
        private AIBehaviour _currentBehaviour;
        private float _lastMoveTime;

        /// <summary>
        /// Gates the automatic loose-ball pickup check in DoFixedUpdate.
        /// </summary>
        public bool PickUpInSpecialMoves = true;

        // Attack Zone is where the player's team tries to put the ball
        public ZoneEntry AttackZone { get; private set; }

        // Defence Zone is the area the player has to protect from the ball
        public ZoneEntry DefenceZone { get; private set; }

        public ZoneEntry KickOffZone { get; private set; }

        public VisionController VisionController { get; private set; }
        

        public bool IsLeftTackleTrigger { get; private set; }

        public bool IsRightTackleTrigger { get; private set; }

        public bool IsFrontTackleTrigger { get; private set; }

        public bool IsBackTackleTrigger { get; private set; }

        public float LastBallPickupTime { get; private set; }

        public bool IsChargingShot { get; set; }

        /// <summary>
        /// Side 1 uses ZoneGroupHome and any other side value uses ZoneGroupAway. The cloned group
        /// has its points computed for the field size and side before its three zones are copied
        /// into the properties.
        /// </summary>
        public void UpdateState()
        {
            if (Team.CurrentSide == 1)
            {
                var zoneGroup = this.Data.ZoneGroupHome.Clone();

                zoneGroup.CalculateRelativePoints(this.Team.Field.Size, this.Team.CurrentSide);

                this.AttackZone = zoneGroup.AttackZone;
                this.DefenceZone = zoneGroup.DefenceZone;
                this.KickOffZone = zoneGroup.KickoffZone;
            }
            else
            {
                var zoneGroup = this.Data.ZoneGroupAway.Clone();

                zoneGroup.CalculateRelativePoints(this.Team.Field.Size, this.Team.CurrentSide);

                this.AttackZone = zoneGroup.AttackZone;
                this.DefenceZone = zoneGroup.DefenceZone;
                this.KickOffZone = zoneGroup.KickoffZone;
            }
        }


        /// <summary>
        /// Zones are resolved first, right after the base setup. Each behaviour prefab is
        /// instantiated and parented to this actor's transform. If the matching Data entry is null,
        /// the public field keeps whatever was assigned to it in the inspector.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.UpdateState();
            
            // grab a reference to the AI Behaviors
            if (this.Data.AttackAIBehaviour != null)
            {
                GameObject go = Instantiate(Match.Database.GetAIBehaviourGameObject(this.Data.AttackAIBehaviour)) as GameObject;

                if (go != null)
                {
                    go.transform.parent = this.transform;
                    this.AIAttackBehaviour = go.GetComponent<AIBehaviour>();
                }
            }

            if (this.Data.DefenceAIBehaviour != null)
            {
                GameObject go = Instantiate(Match.Database.GetAIBehaviourGameObject(this.Data.DefenceAIBehaviour)) as GameObject;

                if (go != null)
                {
                    go.transform.parent = this.transform;
                    this.AIDefendBehaviour = go.GetComponent<AIBehaviour>();
                }
            }
            
            // For the receive and controlled behaviours, the database lookup is also checked for
            // null before Instantiate is called.
            if (this.Data.RecieveBallBehaviour != null && Match.Database.GetAIBehaviourGameObject(this.Data.RecieveBallBehaviour) != null)
            {
                GameObject go = Instantiate(Match.Database.GetAIBehaviourGameObject(this.Data.RecieveBallBehaviour)) as GameObject; 

                if (go != null)
                {
                    go.transform.parent = this.transform;
                    this.RecieveBallBehaviour = go.GetComponent<AIBehaviour>();
                }
            }

            if (this.Data.ControlledBehaviour != null && Match.Database.GetAIBehaviourGameObject(this.Data.ControlledBehaviour) != null)
            {
                GameObject go = Instantiate(Match.Database.GetAIBehaviourGameObject(this.Data.ControlledBehaviour)) as GameObject; 

                if (go != null)
                {
                    go.transform.parent = this.transform;
                    this.ControlledBehaviour = go.GetComponent<AIBehaviour>();
                }
            }

            VisionController = new VisionController(this);

            // Body zones are appended to BodyZones, and the list is not cleared here.
            PlayerBodyZone[] zones = GetComponentsInChildren<PlayerBodyZone>();

            for (int i = 0; i < zones.Length; i++)
            {
                BodyZones.Add(zones[i].transform.gameObject);
            }
        }

        #region AI

        /// <summary>
        /// Priority order: nothing runs unless the match is running. With the FSM disabled, the
        /// method returns early. For non-keepers, a pending pass reception wins over AI control,
        /// which wins over player control. Keepers are handled only by the block at the end.
        /// </summary>
        protected override void UpdateAIBehaviour()
        {
            if (Match.MatchStatus != MatchStatus.Running) {
                return;
                
            }
            
     
            if (!IsFSMEnabled())
            {
                // A keeper with the FSM disabled has its ball, sideways and speed animator values
                // zeroed, so it is shown standing without the ball.
                if (Data.UnitType == UnitType.Keeper)
                { 
                    Animator.Animator.SetBool("Ball In Hands", false);
                    Animator.Animator.SetFloat("Sideways", 0);
                    Animator.Animator.SetFloat("Speed", 0);
                }

                return;
            }

            if (_receivingBall && Data.UnitType != UnitType.Keeper)
            {
                DoRecieveBall();
            }
            else if (ControlState == UnitControlState.AIControl && Data.UnitType != UnitType.Keeper)
            {   
                if (Match.MatchStatus == MatchStatus.Running)
                {
                    switch (Team.CurrentState)
                    {
                        case TeamState.Attacking:
                            
                            // While the actor is running an ability, the behaviour is not
                            // executed, so the ability keeps control of movement for that frame.
                            _isInAbility = Engine.AbilityFactory.IsActorUsingAbility(Id);

                            if (!_isInAbility)
                            {
                                // The Reset and the ability cancel happen only on the first frame
                                // after switching to attack; later frames only Execute.
                                if (_currentBehaviour != AIAttackBehaviour)
                                {
                                    //cancel any current special moves
                                    Engine.AbilityFactory.StopActorAbilities(this);
                                    AIAttackBehaviour.Reset();
                                }

                                // update SPEED and Direction
                                AIAttackBehaviour.Execute(this);

                                _currentBehaviour = AIAttackBehaviour;
                            }

                            break;

                        case TeamState.Defending:

                            _isInAbility = Engine.AbilityFactory.IsActorUsingAbility(Id);


                            if (!_isInAbility)
                            {
                                if (_currentBehaviour != AIDefendBehaviour)
                                {
                                    Engine.AbilityFactory.StopActorAbilities(this);
                                    AIDefendBehaviour.Reset();
                                }

                                // update SPEED and Direction
                                AIDefendBehaviour.Execute(this);

                                _currentBehaviour = AIDefendBehaviour;
                            }

                            break;

                        // Any other team state cancels abilities if a behaviour was active, resets
                        // both behaviours, forgets the current one and stops the actor. The next
                        // attacking or defending frame then counts as a switch.
                        default:


                            _isInAbility = Engine.AbilityFactory.IsActorUsingAbility(Id);

                            if (!_isInAbility)
                            {
                                if (_currentBehaviour != null && !_isInAbility)
                                {
                                    Engine.AbilityFactory.StopActorAbilities(this);
                                }

                                AIAttackBehaviour.Reset();
                                AIDefendBehaviour.Reset();


                                _currentBehaviour = null;
                                this.Stop();
                            }
                            break;
                    }
                }
            }
            else if (ControlState == UnitControlState.PlayerControl && Data.UnitType != UnitType.Keeper && Match.MatchStatus == MatchStatus.Running)
            {
                // Under player control, ControlledBehaviour executes every frame, even during an
                // ability. The Reset on switching happens only when no ability is active.
                _isInAbility = Engine.AbilityFactory.IsActorUsingAbility(Id);

                if (_currentBehaviour != ControlledBehaviour && !_isInAbility)
                {
                    _currentBehaviour = ControlledBehaviour;
                    ControlledBehaviour.Reset();
                }
 
                ControlledBehaviour.Execute(this);
            }
            
            // Keeper AI
            if (Data.UnitType == UnitType.Keeper && Match.MatchStatus == MatchStatus.Running)
            {
                
                // The non-keeper branches above never run for a keeper, so this check reads the
                // last stored value of _isInAbility, for example one set through
                // ToggleIsInAbility. A keeper holding the ball runs the attack behaviour;
                // otherwise it runs the defend behaviour unless an ability is active.
                if (GetBall() != null && !_isInAbility)
                {
                    if (_currentBehaviour != AIAttackBehaviour)
                    {
                            //cancel any current special moves
                            Engine.AbilityFactory.StopActorAbilities(this);
                            AIAttackBehaviour.Reset(); 
                            
                        
                    }

                    // update SPEED and Direction
                    AIAttackBehaviour.Execute(this);

                    _currentBehaviour = AIAttackBehaviour;
                }                
                else
                {
                    if (!Engine.AbilityFactory.IsActorUsingAbility(Id))
                    {
                        if (_currentBehaviour != AIDefendBehaviour)
                        {
                            Engine.AbilityFactory.StopActorAbilities(this);
                            AIDefendBehaviour.Reset(); 
                        

                        }
                        
                        AIDefendBehaviour.Execute(this);
                        _currentBehaviour = AIDefendBehaviour;
                    }
                    
                }
            }
            
   
            
        }

        /// <summary>
        /// If the ball no longer has a target player, reception ends without executing anything.
        /// Otherwise the receive behaviour runs, with a Reset and an ability cancel the first time
        /// it takes over.
        /// </summary>
        private void DoRecieveBall()
        {
            if (_receivingBall && Engine.Ball.TargetPlayer == null)
            {
                _receivingBall = false;
                return;
            }
            
            if (_currentBehaviour != RecieveBallBehaviour)
            {
                Engine.AbilityFactory.StopActorAbilities(this);
                RecieveBallBehaviour.Reset();
            }

            RecieveBallBehaviour.Execute(this);
            _currentBehaviour = RecieveBallBehaviour;
        }


        /// <summary>
        /// Non-keeper AI paths overwrite this flag every frame from AbilityFactory, so a value set
        /// here lasts longest for keepers.
        /// </summary>
        public void ToggleIsInAbility(bool value)
        {
            _isInAbility = value;
        }

        public void FSMEnabled(bool toggle)
        {
            _fsmEnabled = toggle;
        }

        /// <summary>
        /// Is the FSM enabled?
        /// </summary>
        /// <returns></returns>
        public bool IsFSMEnabled()
        {
            return _fsmEnabled;
        }

        /// <summary>
        /// Passing true runs the first reception step immediately rather than waiting for the next
        /// update.
        /// </summary>
        public void ReceiveBall(bool receive)
        {
            _receivingBall = receive;

            if (receive)
            {
                DoRecieveBall();
            }
        }

        protected override void DoUpdate()
        {
            base.DoUpdate();

            // The threat value is read from Info before Info is refreshed, so it holds the value
            // from the previous refresh.
            ThreatValue = Info.CurrentThreat;

            if (Info != null)
            {
                Info.Update();
            }

            // The rest applies only to a player-controlled unit on a non-AI team.
            if (Team.AI) return;

            if (ControlState == UnitControlState.AIControl) return;

            // A shot charge is dropped as soon as the unit no longer holds a ball.
            if (IsChargingShot && GetBall() == null)
            {
                IsChargingShot = false;
            }

            // IsChasing is cleared when the unit is not the team's closest to the ball, or when it
            // is closest while the team attacks. Otherwise it is left unchanged.
            if(!this.IsClosestTeamMemberToBall()) {
                this.IsChasing = false;
            }
            else if (Team.CurrentState == TeamState.Attacking)
            {
                this.IsChasing = false;

            }

            // While the ball is held in hands, the move target is cleared with zero speed.
            if (Engine.Ball.IsInHands())
            {
                SetTarget(null, SpeedExtension.Speed.None);
            }
        }

        protected override void TargetPositionChanged()
        {
        }

        protected override void DoFixedUpdate()
        {
            base.DoFixedUpdate();

            if (Animator == null || Animator.Animator == null) return;

            // check here for ball collision

            if (PickUpInSpecialMoves)
            {
                // Pickup requires all of the following: the ball is aimed at nobody or at this
                // actor, nobody holds it, this actor is not a keeper, the match is running, the
                // ball is closer than 0.6 units and the ball allows pickup.
                if (Engine.Ball.TargetPlayer == null || Engine.Ball.TargetPlayer == this)
                {
                    if (Engine.Ball.GetPlayer() == null && Data.UnitType != UnitType.Keeper &&
                        Match.MatchStatus == MatchStatus.Running)
                    {
                        if (Vector3.Distance(Engine.Ball.Pos(), Pos()) < 0.6f && Engine.Ball.CanPickup)
                        {
                            // Because && binds tighter than ||, this reads as "no ability active"
                            // OR "non-AI team AND the actor has the ability with this specific
                            // id". For example, a human-team player in the middle of that ability
                            // can still collect the ball.
                            if
                            (
                                !Engine.AbilityFactory.IsActorUsingAbility(Id) ||
                                !Team.AI && Engine.AbilityFactory.GetActorAbility(this, "2090852d-6de9-4e36-a725-f88a8eab92f0") != null &&
                                   Engine.AbilityFactory.GetActorAbility(this, "2090852d-6de9-4e36-a725-f88a8eab92f0").Id ==
                                   "2090852d-6de9-4e36-a725-f88a8eab92f0")
                            {
                                Engine.Ball.SetPlayer(this);
                            }
                                
                        }
                    }   
                }
            }
            

            if (!IsFSMEnabled())
            {
                return;
            }
            
            // The receive step runs on physics ticks here as well as from UpdateAIBehaviour.
            if (_receivingBall && Data.UnitType != UnitType.Keeper)
            {
                DoRecieveBall();
            }
        }

        #endregion

        #region Triggers

        public void OnTriggerEnter(Collider other)
        {

        }

        public void OnTriggerExit(Collider other)
        {

        }

        /// <summary>
        /// This is the only place in this class that writes the four tackle-trigger flags.
        /// </summary>
        public void ResetTriggers()
        {
            IsLeftTackleTrigger = false;
            IsRightTackleTrigger = false;
            IsFrontTackleTrigger = false;
            IsBackTackleTrigger = false;
        }

        #endregion

        #region Unit Peristance

        /// <summary>
        /// The threshold is 1.0 units, looser than the 0.7 units of BallWithinPickupRange and the
        /// 0.6 units used by the automatic pickup in DoFixedUpdate.
        /// </summary>
        public bool BallWithinReceivingRange()
        {
            return Vector3.Distance(Pos(), Engine.Ball.Pos()) < 1.0f;
        }

        public bool BallWithinPickupRange()
        {
            return Vector3.Distance(Pos(), Engine.Ball.Pos()) < 0.7f;
        }

        /// <summary>
        /// Get the Closest Opposing Player to this player
        /// </summary>
        /// <returns>Player</returns>
        public SoccerActor GetClosestOpposingPlayer()
        {
            SoccerActor player = null;
            var dist = float.MaxValue;
            Team opposing = Engine.GetOpposingTeam(Team);

            for (int i = 0; i < opposing.Units.Count; i++)
            {
                var unit = opposing.Units[i];

                if (unit == this) continue;

                var d = Vector3.Distance(transform.position, unit.transform.position);

                if (d > dist) continue;

                player = unit;
                dist = d;
            }

            return player;

        }
        

        /// <summary>
        /// The first other teammate seeds the result. Because the test is `&lt;=`, a later teammate
        /// at an equal distance replaces it. Returns null if this actor is the team's only unit.
        /// </summary>
        public SoccerActor GetClosestTeamPlayer()
        {
            SoccerActor player = null;

            for (var i = 0; i < Team.Units.Count; i++)
            {
                var unit = Team.Units[i];

                if (unit == this) continue;

                if (player == null) player = unit;

                if (Vector3.Distance(Trans.position, unit.Trans.position) <= Vector3.Distance(Trans.position, player.Trans.position))
                {
                    player = unit;
                }
            }

            return player;
        }
        
        // Returns the closest opposing team player
        public SoccerActor GetClosestOpposingTeamPlayer()
        {
            SoccerActor player = null;
            
            // represents current closest player to this player
            var currentMinimumDistance = float.MaxValue;
            var opposing = Engine.GetOpposingTeam(this.Team).Units;

           

            for (var i = 0; i < opposing.Count; i++)
            {
                var unit = opposing[i];

                if (unit == this) continue;

                var currentDistance = Vector3.Distance(unit.Pos(), Pos());

                // If closer than previous distance, set as control target for this player


                if (!(currentDistance < currentMinimumDistance)) continue;

                player = unit;
                currentMinimumDistance = currentDistance;
            }

            
            return player;
        }

        /// <summary>
        /// Units beyond maxDistance are skipped, and equal distances let the later unit win. For
        /// example, with opponents at 3 and 6 units and a maxDistance of 5, the one at 3 is
        /// returned; with a maxDistance of 2, the result is null.
        /// </summary>
        public SoccerActor GetClosestOpposingTeamPlayer(float maxDistance)
        {
            SoccerActor player = null;

            // represents current closest player to this player
            var currentMinimumDistance = float.MaxValue;
            var opposing = Engine.GetOpposingTeam(this.Team).Units;

            for (var i = 0; i < opposing.Count; i++)
            {
                var unit = opposing[i];

                if (unit == this) continue;

                var currentDistance = Vector3.Distance(unit.Pos(), Pos());

                if (currentDistance > currentMinimumDistance) continue;

                if (currentDistance > maxDistance) continue;

                player = unit;
                currentMinimumDistance = currentDistance;
            }

            return player;
        }

        /// <summary>
        /// Same as the closest-opponent search but over teammates. The strict less-than test keeps
        /// the earliest unit on ties.
        /// </summary>
        public SoccerActor GetClosestTeamPlayer(float minDistance)
        {
            SoccerActor player = null;

            var shortestDistance = float.MaxValue;

            for (var i = 0; i < Team.Units.Count; i++)
            {
                var unit = Team.Units[i];

                if (unit == this) continue;

                var distance = Vector3.Distance(unit.Trans.position, Trans.position);

                if (distance >= shortestDistance) continue;

                player = unit;
                shortestDistance = distance;
            }

            return player;
        }

        public float ComputeSpeed()
        {
            return 0.0f;
        }

        #endregion

        #region Units Ball controls

        /// <summary>
        /// A Unit loses its ball
        /// </summary>
        internal virtual void LoseBall()
        {
            if (Ball != null)
            {
                Ball.SetPlayer(null);
            }
            else
            {
                Debug.LogWarning(this.name + " Something went wrong, I dont have a ball to loose!");
            }
            
            // Record the time at which the Unit loses the ball
            _ballLostTime = Time.time;
            BallInHands = false;
        }

        /// <summary>
        /// Sets the ball for a Unit. called from ball when Ball is given to A Unit
        /// </summary>
        /// <param name="ball"></param>
        /// <param name="inHands"></param>
        internal virtual void SetBall(Ball ball, bool inHands)
        {
            Ball = ball;
            BallInHands = inHands;

            if (Match.ControlledTeam == null) {
                Engine.Camera.Target = gameObject;
            }

            if (ball != null && Data.UnitType != UnitType.Keeper)
            {
                // Tell the ball where it needs to go
                ball.SetShootData(null);

                LastBallPickupTime = Time.time;
            }

            // A non-keeper on a non-AI team becomes the camera target even when the ball argument
            // is null.
            if (!Team.AI && Data.UnitType != UnitType.Keeper)
            {
                Engine.Camera.Target = gameObject;
            }

        }

        public Ball GetBall()
        {
            return Ball;
        }

        public float LastBallLostTime()
        {
            return _ballLostTime;
        }

        /// <summary>
        /// The reference point is the goal line the team attacks, at x = -CurrentSide * length / 2.
        /// For example, side 1 on a 100-unit field gives (-50, 0, 0), and the method returns true
        /// when this actor is nearer that point than Team.BallPlayer, which must be non-null.
        /// </summary>
        public bool IsAheadOfBallPlayer()
        {
            float fieldLength = Match.Field.Size.FieldLength;

            Vector3 fwdPitch = new Vector3(-Team.CurrentSide * fieldLength / 2.0f, 0, 0);

            float ballPlayerDistance = Vector3.Distance(Team.BallPlayer.Pos(), fwdPitch);
            float myDistance = Vector3.Distance(Pos(), fwdPitch);

            return (myDistance < ballPlayerDistance);
        }

        #endregion


        #region Control Unit

        /// <summary>
        /// Releases control of the unit back to the AI
        /// </summary>
        public void ReleasePlayerControl()
        {
            ControlState = UnitControlState.AIControl;
        }

        /// <summary>
        /// Enables Control of this Unit
        /// </summary>
        public void GivePlayerControl()
        {
            ControlState = UnitControlState.PlayerControl;
        }
        

        /// <summary>
        /// Sets the position this Unit will move towards
        /// </summary>
        /// <param name="position">position to set the unit to move twards</param>
        /// <param name="speed">speed to move at</param>
        /// <param name="debug"></param>
        public override void SetTarget(Vector3? position, SpeedExtension.Speed speed = SpeedExtension.Speed.Run, bool debug = false)
        {
            // Ignored for player-controlled units, whose movement comes from SetSpeedAndDirection.
            // Otherwise the animator speed is taken from Info, and the hook is notified after the
            // target is stored.
            if (ControlState != UnitControlState.PlayerControl)
            {
                _lastMoveTime = Time.time;

                Animator.Speed = Info.GetMovementSpeed();

                MoveToPosition = position;



                TargetPositionChanged();
            }
        }

        /// <summary>
        /// Sets the Speed and Direction for a unit
        /// </summary>
        /// <param name="speed">speed to move at</param>
        /// <param name="direction">direction to move to</param>
        public override void SetSpeedAndDirection(float speed, Vector3 direction)
        {
            // Applies only under player control. For example, an input of 3 with modified speed
            // becomes 6, clamped to 4. Without modified speed, the same input gives 2.4 while
            // holding the ball and stays 3 without it.
            if (ControlState == UnitControlState.PlayerControl)
            {
                float movementSpeed;

                if (UseModifiedSpeed)
                {
                    movementSpeed = Mathf.Clamp(speed * 2.0f, 0.0f, 4.0f);
                }
                else
                {
                    // slower run while having the ball
                movementSpeed = (GetBall() != null ) ? speed * 0.8f : speed;
                }

                Animator.Speed = movementSpeed;

                MoveDirection = direction;
            }
        }
        #endregion


        public virtual bool PassToMe(SoccerActor receiver)
        {
            return false;
        }

        public virtual void ReceiveBall(SoccerActor sender, Vector3 pos)
        {
            this.SetTarget(pos, SpeedExtension.Speed.Run);
        }


        /// <summary>
        /// Tries to find a suitable space to support the attack, can only be called by a teams ball player
        /// </summary>
        public virtual void FindSupport()
        {
        }

        /// <summary>
        /// The argument is written straight into StopThreat on every child ThreatTriggerZone, so
        /// passing true sets StopThreat on all of them.
        /// </summary>
        public void ToggleThreat(bool enable)
        {
            foreach (var zone in GetComponentsInChildren<ThreatTriggerZone>())
            {
                zone.StopThreat = enable;
            }
        
        }

        #region My Zone Stuff

        /// <summary>
        /// Attempts to have the player play in the specified zone
        /// </summary>
        /// <param name="zone"></param>
        /// <param name="edge"></param>
        public void MoveToZone(ZoneEntry zone, bool edge = false)
        {
            if (!edge)
            {
                this.SetTarget(zone.GetRandomPosition(this), SpeedExtension.Speed.Run);
            }

            else
            {
                this.SetTarget(zone.GetRandomPosition(this, true), SpeedExtension.Speed.Run);
            }
        }
        

        public bool IsInKickoffRegion()
        {
            // The player counts as in the kickoff region when within 0.5 units of the kickoff zone
            // centre.
            return Vector3.Distance(Pos(), this.GetKickoffZone()) <= 0.5f;
        }

        public Vector3 GetKickoffZone()
        {
            return this.KickOffZone.Center;
        }

        /// <summary>
        /// Is this player a member of the team in question?
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsTeamOrNeutral(Team other)
        {
            // Only reference equality with this player's team is checked, so any other team yields
            // false.
            return Team == other;
        }

        /// <summary>
        /// Is This player the one closest to the ball, is only a boolean check
        /// </summary>
        /// <returns></returns>
        public bool IsClosestTeamMemberToBall()
        {
            return Team.ClosestPlayerToBall == this;
        }
        #endregion

        /// <summary>
        /// Starts the ability with this actor passed as both arguments, with SpecialMoveComplete as
        /// the callback. The id is added to PlayerOneStats whichever team this actor belongs to.
        /// </summary>
        public void UseSpecialMove(string abillityId)
        {
            Engine.AbilityFactory.UseAbility(abillityId, this, this, SpecialMoveComplete);

            Engine.MatchController.Match.MatchResult.PlayerOneStats.SpecialMovesUsed.Add(abillityId);
        }

        private void SpecialMoveComplete(BallGame.Engine.Database.Ability obj)
        {
            
        }


        public void Button1Actions()
        {

        }

        public void Button2Actions()
        {

        }

        public void ResetControlledBehaviour()
        {

        }

    }
}
