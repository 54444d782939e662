using System;

namespace Host
{
    // The start: plays the engine's part for the game.
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
