/*
 * Serializable MonoBehaviour base for graph states. It holds an id, an input node and a node list,
 * plus virtual Enter, Execute and Exit hooks for actor, match or team owners; Exit has no team
 * overload.
 */
using System.Collections.Generic;
using Engine.Database;
using UnityEngine;
using Engine.Game.Soccer.Engine;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;

namespace Engine.Editor.Project.Core.Graph
{
    [System.Serializable]
    public partial class AbstractState : MonoBehaviour
    {
        public enum ReturnType
        {
            Execute,
            Continue
        }

        [SerializeField]
        public GUID Id;
        [SerializeField]
        public Node Input;
        [SerializeField]
        public List<Node> NodeList = new List<Node>(0);
        
        public bool DebugMode = false;

        public string Title;
        public Database.AIBehaviour Behavour;

        public bool IsStartState = false;

        protected virtual void DoInternalInitialization()
        {
        }

        public virtual void Enter(Actor actor)
        {           
        }

        public virtual void Enter(Match match)
        {
        }

        public virtual void Enter(Team team)
        {            
        }
        
        public virtual void Exit(Actor actor)
        {            
        }

        public virtual void Exit(Match match)
        {
        }
        
        public virtual void Execute(Actor actor)
        {            
        }

        public virtual void Execute(Match match)
        {
        }

        public virtual void Execute(Team team)
        {           
        }

        public virtual void OnPaused()
        {           
        }

        /// <summary>
        /// Writes nothing unless the static AIBehaviour.StateDebug flag is on; the error flag
        /// chooses LogError over Log.
        /// </summary>
        public void Log(string message, bool error)
        {
            if (!error && Engine.Database.AIBehaviour.StateDebug)
            {
                Debug.Log(message);
            }else if(Engine.Database.AIBehaviour.StateDebug)
            {
                Debug.LogError(message);
            }
        }

        public int WantedHeight = 75;
        public string Description = "Description";

        public virtual void DrawGizmos()
        {
        }
    }
}
