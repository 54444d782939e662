/*
 * Base for every state and transition in the behaviour graph, a component on the graph. Each
 * one holds Node outputs that point at further states, plus an editor position and size, and a
 * link to the Behaviour that runs it. Subclasses override the Execute overloads, and Upgrade
 * passes down to every node.
 */
using System;
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using UnityEngine;

namespace Engine.Editor.Project.Core.Graph
{
    public partial class AbstractState
    {
        [SerializeField]
        [HideInInspector]
        public List<Node> Nodes;
        public Vector2 Position;
        public Vector2 Size;
        [SerializeField]
        [HideInInspector]
        public bool Initialized;

        protected AbstractState()
        {
            // New states start at 195 by 195.
            Size = new Vector2(195, 195);
            Nodes = new List<Node>();
        }

        public BaseGraph Graph { get; set; }

        public virtual void OnGUI()
        {
        }

        [SerializeField]
        [NonSerialized]
        public bool InitializeInEditor;

        public virtual void Initialize()
        {
            Initialized = true;
            // Marks the state initialized and derives Id from its current value through
            // GUID.Create.
            Id = GUID.Create(Id);
        }

        public virtual void Upgrade()
        {
            foreach (var node in Nodes)
            {
                node.Upgrade();
            }   
        }
    }

    // The graph a state is drawn in by the editor; nothing reads it at run time.
    public class BaseGraph
    {
    }
}
