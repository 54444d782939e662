/*
 * Holds one shoot direction: a speed, a parameter string and an animation name stored as its
 * Animator hash. The parameterless constructor leaves all three at their defaults.
 */
using UnityEngine;

namespace Assets.Scenes.Keeper_Tests
{
    public class ShootDirectionItem
    {
        public ShootDirectionItem(string animation, int speed, string parameter)
        {
            Animation = Animator.StringToHash(animation);
            Speed = speed;
            Parameter = parameter;
        }
        public ShootDirectionItem()
        {
        }

        public int Speed { get; private set; }
        public int Animation { get; private set; }
        public string Parameter { get; private set; }
    }
}
