/*
 * Targetable asset holding a goalkeeper's unit type, name and radius, which defaults to 0.5.
 */
using BallGame.Engine.Game.Enum;
using UnityEngine;

namespace BallGame.Engine.Database
{

    class GoalKeeper : Targetable
    {
        public UnitType UnitType;
        public string Name;
        [SerializeField]
        public float Radius = 0.5f;
    }
}
