/*
 * An empty serializable class with no fields or members.
 */
using System;

namespace Engine.Game.Soccer.Field
{
	[Serializable]
    public class TeamSize
    {
    }
}
