using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the program as the host does, on a fresh data folder (or the one given, for a second run).</summary>
    public static class Harness
    {
        public static string Start(string dataPath = null)
        {
            Engine.Reset();
            if (dataPath == null)
            {
                // A new player's first-run values, as a new process has them; other tests move these on.
                GameManager.Tutorial = 0;
                GameManager.TutorialNoSave = 0;
                GameManager.stage = -1;
                GameManager.isAuto = false;
                GameManager.heroesBattle = new[] { 0, -1, -1 };
                GameManager.levelHero = new[] { 1, 1, 1, 0, 0, 0, 0, 0 };
                GameManager.key_stageEasy = 0;
                GameManager.key_UnlockMap = 0;
                GameManager.indexPickStage = -1;
                GameManager._saveSupportStartGame = 0;
                GameManager.totalPointTeam = 1;
                GameManager.levelTeam = 1;
                GameManager.expTeam = 0;
                GameManager.languageSave = "English";
            }
            dataPath = dataPath ?? Directory.CreateTempSubdirectory("game-test").FullName;
            Engine.DataPath = dataPath;
            Scenes.Register();
            SceneManager.LoadScene(Scenes.First);
            Engine.Tick(Commands.FrameTime);
            return dataPath;
        }

        /// <summary>The first active T, as `call` finds it.</summary>
        public static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        /// <summary>Runs the player's commands, one a line, as the host reads them.</summary>
        public static void Run(params string[] lines)
        {
            Commands commands = new Commands(TextWriter.Null);
            foreach (string line in lines)
            {
                commands.Execute(line);
            }
        }
    }
}
