/*
 * Serializable caps: attack, defence and stamina default to 100 each, and defence gain and loss to
 * 10 each.
 */
using System;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class StatLimits
    {
        public int MaxAttack = 100;
        public int MaxDefence = 100;
        public int MaxStamina = 100;

        public int MaxDefenceGain = 10;

        public int MaxDefenceLoss = 10;
    }
}
