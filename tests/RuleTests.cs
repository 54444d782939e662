using BallGame.Engine.Database;
using BallGame.Engine.Game;
using Engine.Database;
using Engine.Editor.Project.Core.Graph;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Rules of the project's own classes that the match jobs rest on.
    public class RuleTests
    {
        // Graph ids are looked up by value: a copy of a graph keeps an equal, not the same, id.
        [Fact]
        public void GraphIdsCompareByValue()
        {
            EngineLoop.Reset();
            GameObject graph = null;
            Database database = null;
            EngineLoop.Build(() =>
            {
                graph = new GameObject("graph");
                graph.AddComponent<AIBehaviour>().Id = GUID.Create(null);
                database = new GameObject("database").AddComponent<Database>();
                database.AIBehavioursPrefabs.Add(graph);
            });
            GUID copied = ((GameObject)Object.Instantiate(graph)).GetComponent<AIBehaviour>().Id;

            Assert.NotSame(graph.GetComponent<AIBehaviour>().Id, copied);
            Assert.Same(graph.GetComponent<AIBehaviour>(), database.GetAIBehaviour(copied));
            Assert.Equal(0, database.GetAIBehaviourIndex(copied));
            Assert.Equal(-1, database.GetAIBehaviourIndex(GUID.Create(null)));
            Assert.True(new GUID() == null);
            EngineLoop.Reset();
        }

        // GameEngine's timer: a callback fires once after its delay, or every delay when it repeats.
        [Fact]
        public void TimerFiresOnceOrRepeats()
        {
            EngineLoop.Reset();
            var timer = new Timer();
            int once = 0, repeated = 0;
            timer.SetTimer(() => once++, 0.25f);
            timer.SetTimer(() => repeated++, 0.25f, true);
            for (int i = 0; i < 8; i++)
            {
                EngineLoop.Tick(0.125f);
                timer.Update();
            }
            Assert.Equal(1, once);
            Assert.Equal(4, repeated);
        }
    }
}
