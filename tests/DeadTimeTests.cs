/*
 * Builds one effect object with a two-second dead time, then runs the loop in two steps to check
 * that the object still exists after one second and is gone soon after two.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // DeadTime (J38): an effect object removes itself after its dead time.
    public class DeadTimeTests
    {
        [Fact]
        public void ObjectIsGoneAfterItsDeadTime()
        {
            EngineLoop.Reset();
            GameObject effect = null;
            EngineLoop.Build(() =>
            {
                effect = new GameObject("effect");
                effect.AddComponent<DeadTime>().deadTime = 2f;
            });
            EngineLoop.Run(1f);
            Assert.True(effect != null);
            // One second plus 1.1 seconds makes 2.1 seconds in all, just past the 2-second dead
            // time, so the object must be gone by then.
            EngineLoop.Run(1.1f);
            Assert.True(effect == null);
        }
    }
}
