/*
 * Rolls a bell-shaped integer from 0 to 10 by picking a random slot in a table where each value
 * repeats by weight. Value 5 fills 20 of the 82 slots, while 0 and 10 get one each.
 */
using System.Linq;
using UnityEngine;

namespace BallGame.Engine.Game
{
    public class NormalDistribution
    {
        private static readonly int[] Normality =
        {
            0,1,1,2,2,2,2,
            3,3,3,3,3,3,3,3,
            4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,
            5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,
            6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,
            7,7,7,7,7,7,7,7,
            8,8,8,8,
            9,9,
            10
        };

        public static int Random10()
        {
            return Normality[Random.Range(0, Normality.Count())];
        }
    }
}
