using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The player's taps, one a line: `call Type.Method [args]`, `wait SECONDS`, `scene NAME`, `show`, `quit`, and the
    /// battle's controls (Commands.Controls.cs).
    /// </summary>
    public partial class Commands
    {
        public const float FrameTime = 1f / 30f;

        private readonly TextWriter _out;

        public Commands(TextWriter output)
        {
            _out = output;
        }

        public void Run(TextReader input)
        {
            string line;
            while (!Engine.HasQuit && (line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    break;
                }
            }

            if (!Engine.HasQuit)
            {
                Engine.Quit();
            }
        }

        /// <summary>Runs one command; false when it was `quit`.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }

            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    Engine.Tick(FrameTime);
                    break;
                case "show":
                    Show();
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    Engine.Tick(FrameTime);
                    break;
                default:
                    if (!Control(words))
                    {
                        _out.WriteLine("unknown command: " + words[0]);
                    }
                    break;
            }

            return true;
        }

        public static void Wait(float seconds)
        {
            for (float t = 0f; t < seconds && !Engine.HasQuit; t += FrameTime)
            {
                Engine.Tick(FrameTime);
            }
        }

        private void Show()
        {
            _out.WriteLine("scene " + SceneManager.GetActiveScene().name);
            foreach (Text text in Object.FindObjectsOfType<Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    _out.WriteLine("  " + text.gameObject.name + ": " + text.text.Replace("\n", " "));
                }
            }
        }

        private void Call(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            Type type = typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            Object component = type == null ? null : Object.FindObjectOfType(type);
            if (component == null)
            {
                _out.WriteLine("no active " + typeName);
                return;
            }

            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                _out.WriteLine("no method " + target + " with " + args.Length + " arguments");
                return;
            }

            object[] values = method.GetParameters()
                .Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture))
                .ToArray();
            try
            {
                method.Invoke(component, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
