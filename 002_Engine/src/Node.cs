/*
 * An output slot on a graph state that links to other states. ConnectTo records the state that
 * owns the target node. GetDefaultTarget returns the first linked state, which states and
 * transitions use to pick where to go next.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Engine.Editor.Project.Core.Graph;

[Serializable]
public class Node
{
    public Node(string name, AbstractState owner)
    {
        Name = name;
        Owner = owner;
    }

    private const float NodeSize = 10;
    [UnityEngine.SerializeField]
    public string Name;

    [UnityEngine.SerializeField]
    public bool InitializeInEditor
    {
        get
        {
            return Initialized;
        }
        // Only a true value on an uninitialized node has an effect. Setting false never clears
        // Initialized.
        set
        {
            if (value && !Initialized)
            {
                Initialize();
            }
        }
    }
    public bool SingleLinkMode;
    public AbstractState Owner;

    public bool Initialized;

    public List<AbstractState> TargetList = new List<AbstractState>();
    public Vector2 PositionTopLeft;
    public Vector2 PositionTopRight;
    public Vector2 PositionLeft;
    public Vector2 PositionRight;
    public Vector2 PositionBottomLeft;
    public Vector2 PositionBottomRight;

    public GUID Id;

    public virtual void Upgrade()
    {
        
    }

    /// <summary>
    /// Returns the first linked state, or null when the list is empty or that entry is null.
    /// </summary>
    public AbstractState GetDefaultTarget()
    {
        if (TargetList.Count > 0)
        {
            var state = TargetList[0];
            if (state == null)
            {
                return null;
            }
            return state;
        }
        return null;
    }

    public virtual void Initialize()
    {
        Initialized = true;
        Id = GUID.Create(Id);
    }


    public void ConnectTo(Node target)
    {
        // A state that is already linked is skipped, so repeated connects add no duplicates.
        if (TargetList.Contains(target.Owner)) return;
        // In single-link mode a new link replaces the first entry instead of adding a second one.
        if (!SingleLinkMode || TargetList.Count == 0)
        {
            TargetList.Add(target.Owner);
        }
        else if(SingleLinkMode && TargetList.Count > 0)
        {
            TargetList[0] = target.Owner;
        }
    }
}
