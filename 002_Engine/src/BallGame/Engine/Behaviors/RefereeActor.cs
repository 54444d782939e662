/*
 * Gives a referee behaviour an AI object, created in Initialize and advanced once per FixedUpdate;
 * the tick is skipped until Initialize has run.
 */
using BallGame.Engine.AI;

namespace BallGame.Engine.Behaviors
{
    public class RefereeActor : Behaviour
    {
        public RefereeAI AI { get; private set; }

        public int Prejudice;

        public override void Initialize()
        {
            AI = new RefereeAI(this);
        }

        public void FixedUpdate()
        {
            if (AI != null) { AI.Update(); }
        }

    }
}
