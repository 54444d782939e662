/*
 * Runs one team's AI each frame: the constructor takes the engine and ball from the team, Update
 * binds the team, the opposing team and the match and makes the first unit active, and the Step
 * methods forward to a state machine. Initialize must run before any Step call, because it creates
 * the state machine they all use, and Update must run before StepFrame, because choosing an active
 * player notifies the match. StepFrame makes the non-keeper who holds the ball the active player.
 * StepFixed releases player control on every unit once when a kickoff begins.
 */
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;

namespace Assets.Code.Engine.AI
{
    public class TeamAI
    {
        public TeamAI(Team team)
        {
            this.Team = team;
            this.Manager = team.Engine;
            // The ball is read from Manager, so Manager has to be assigned first.
            this.Ball = Manager.Ball;
        }

        public SoccerActor SoccerActor { get; internal set; }
        public SoccerActor Data { get; internal set; }
        public Team Team { get; internal set; }
        public Ball Ball { get; internal set; }
        public SoccerEngine Manager { get; internal set; }
        private Match _match;

        public SoccerActor ActivePlayer { get; private set; }
        public FSMState CurrentState { get; private set; }
        public Team OpposingTeam { get; private set; }

        public readonly List<SoccerActor> UnitsClosesToBall = new List<SoccerActor>();

        private FiniteStateMachine _fsm;

        /// <summary>
        /// Remembers the phase the team is handling, so the kickoff release in StepFixed runs once
        /// per kickoff rather than every fixed step.
        /// </summary>
        private Operation _operation = Operation.None;
        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            _fsm = new FiniteStateMachine();
        }

        /// <summary>
        /// Stores the player and tells the match, so the match must already be set.
        /// </summary>
        private void SetActivePlayer(SoccerActor SoccerActor)
        {
            this.ActivePlayer = SoccerActor;
            _match.ActivePlayerChanged(SoccerActor);
        }

        public void Update(Team team, Team opposingTeam, Match match)
        {
            // Checks the team given to the constructor, before it is replaced by the team
            // parameter.
            if (this.Team.Units.Count == 0)
            {
                UnityEngine.Debug.LogError("No players have been configured.");
                return;
            }

            this.Team = team;
            this.OpposingTeam = opposingTeam;
            this._match = match;
            this.SetActivePlayer(this.Team.Units[0]);
        }

        public void StepFrame()
        {
            var player = this.Team.GetBallPlayer();
            // A keeper holding the ball never becomes active, so the previous active player stays.
            if (player != null && player.Data.UnitType != UnitType.Keeper)
            {
                SetActivePlayer(player);
            }
            _fsm.Update();
        }

        public void StepLate()
        {
            _fsm.LateUpdate();
        }

        public void StepFixed()
        {
            if (this.Team == null)
            {
                UnityEngine.Debug.LogError("Missing Team");
                return;
            }

            if (_match == null)
                return;

            var matchStatus = _match.MatchStatus;
            var units = this.Team.Units;

            // Example: the status turns KickOffTime with _operation None, so it becomes KickOff
            // and every unit is released; later steps skip this block. Going straight from
            // KickOffTime to KickOffGoal does not release them again. Any other status resets to
            // None, so the next kickoff releases again.
            if (matchStatus == MatchStatus.KickOffTime && _operation != Operation.KickOff ||
                matchStatus == MatchStatus.KickOffGoal && _operation != Operation.KickOff)
            {
                _operation = Operation.KickOff;

                foreach (var teamUnit in this.Team.Units)
                {
                    teamUnit.ReleasePlayerControl();
                }
            }
            else if (matchStatus != MatchStatus.KickOffTime && matchStatus != MatchStatus.KickOffGoal)
            {
                _operation = Operation.None;
            }
            _fsm.FixedUpdate();
        }

        /// <summary>
        /// Only None and KickOff are assigned in this class.
        /// </summary>
        private enum Operation
        {
            None,
            KickOff,
            Defense,
            Attack,
            GoalKick,
            GoalEmotions,
            HalfTime,
            FinalWhistle,
            GoalSave,
        }
    }
}
