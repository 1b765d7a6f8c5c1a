using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start: does the engine's part for the game's scripts. It registers the scenes, loads the first one,
    /// then reads the player's taps from standard input, one command a line (see Commands).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            SceneManager.LoadScene(Scenes.First);
            Engine.Tick(Commands.FrameTime);
            new Commands(Console.Out).Run(Console.In);
            return 0;
        }
    }
}
