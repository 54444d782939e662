/*
 * Holds the scene's engine instance and its shared factories, published through the static
 * Instance field set in Awake. Awake stores the instance first, then calls the DoAwake hook, then
 * the OnManagerReady callback, so both can already reach Instance. Each Update ticks the Timer
 * before calling the DoUpdate hook that subclasses override.
 */
using System;
using Assets.Code.Engine.Game;
using Engine.Managers;
using UnityEngine;

namespace BallGame.Engine.Game
{
    public class GameEngine : MonoBehaviour
    {
        public GameCamera Camera;
        public static GameEngine Instance;
        public BallGame.Engine.Database.Level GameLevel;
        public AbilityFactory AbilityFactory;
        public FSMFactory FSMFactory;
        public FormulaFactory FormulaFactory;
        public AudioManager AudioManager;
        public Action OnManagerReady{ get; set; }

        public Timer Timer { get; private set; }

        public GameEngine()
        {
            // The Timer is created in the constructor, so it exists before Awake or the first
            // Update runs.
            Timer = new Timer();
        }

        protected void Awake()
        {
            Instance = this;
            DoAwake();
            if (OnManagerReady != null)
            {
                OnManagerReady();
            }
        }

        protected virtual void DoAwake()
        {
        }
        
        public virtual void StartGame()
        {
        }

        protected void Update()
        {
            if (Timer != null)
            {
                Timer.Update();
            }
            DoUpdate();
        }

        protected virtual void DoUpdate()
        {
        }
    }
}
