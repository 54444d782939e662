/*
 * A Node subclass that adds nothing and only passes the name and owning state to Node.
 */
using System;
using Engine.Editor.Project.Core.Graph;
using UnityEngine;

namespace Engine.Behaviors.Graph.Nodes
{
    [Serializable]
    public class TransitionNode : Node
    {
        public TransitionNode(string name, AbstractState owner)
            : base(name, owner)
        {
        }
    }
}
