/*
 * Keeps the team it was built for plus formation-state flags; CanApplyFormation starts true and
 * any caller may change it.
 */
using BallGame.Engine.Behaviors;

namespace BallGame.Engine.Controllers
{
    public class FormationController : Controller
    {
        public bool IsMovingIntoFormation { get; private set; }
        public bool IsSnapping { get; internal set; }

        readonly Behaviors.Team _team;
        public bool CanApplyFormation = true;
        public FormationController(Team team)
        {
            _team = team;
        }
    }
}
