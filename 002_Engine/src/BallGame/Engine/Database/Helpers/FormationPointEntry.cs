/*
 * Serializable pairing of a SoccerActor with a Vector3 point, so both can be edited together in
 * the Unity inspector.
 */
using System;
using Engine.Game.Soccer.Actors;
using UnityEngine;

namespace BallGame.Engine.Database.Helpers
{
    [Serializable]
    public class FormationPointEntry
    {
        [SerializeField]
        public SoccerActor SoccerActor;

        [SerializeField]
        public Vector3 Point;
    }
}
