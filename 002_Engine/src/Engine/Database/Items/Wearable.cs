/*
 * Item subtype adding a texture name and, for each of movement, defence, passing and shooting, an
 * integer flat value and an integer percentage value.
 */
using System;
using UnityEngine;

namespace Engine.Database.Items
{
    [Serializable]
    public class Wearable : ItemBase
    {
        public string Texture;
        public int Movement;
        public int Defence;
        public int Passing;
        public int Shooting;

        public int MovementPercentage;
        public int DefencePercentage;
        public int PassingPercentage;
        public int ShootingPercentage;
    }

}
