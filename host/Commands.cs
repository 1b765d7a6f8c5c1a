/*
 * Reads commands from a text stream one line at a time and turns each into engine work, advancing
 * the engine by one frame after most actions so their effects land before the next line. Run loops
 * until the input ends, a `quit` arrives or the engine has quit, then makes sure the engine quits.
 * Execute splits a line into words and handles the built-in commands itself; any other word goes
 * to Control, and only if that declines is it reported as unknown. Call finds a type by
 * reflection, picks the Nth live component of that type and invokes a public method on it,
 * converting the text arguments to the parameter types.
 */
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
    /// The player's taps, one a line: `call Type[#N].Method [args]`, `wait SECONDS`, `scene NAME`, `show`, `quit`, and
    /// the battle's controls (Commands.Controls.cs).
    /// </summary>
    public partial class Commands
    {
        /// <summary>
        /// Every wait and every post-command tick advances the engine by this step, so Wait(1)
        /// gives about thirty ticks.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        private readonly TextWriter _out;

        public Commands(TextWriter output)
        {
            _out = output;
        }

        public void Run(TextReader input)
        {
            string line;
            // The quit check also catches a quit set off by a called method, so no further lines
            // are read after it.
            while (!Engine.HasQuit && (line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    break;
                }
            }

            // The guard keeps a quit that is already done from running a second time.
            if (!Engine.HasQuit)
            {
                Engine.Quit();
            }
        }

        /// <summary>Runs one command; false when it was `quit`.</summary>
        public bool Execute(string line)
        {
            // Runs of spaces count as one separator, so "  call  A.B " gives ["call", "A.B"];
            // blank lines and lines starting with # are skipped.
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
                    // This tick lets the loaded scene start up before the next command runs.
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
            // A zero or negative time gives no tick; the loop also stops early once the engine
            // quits.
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

        /// <summary>
        /// `Type#N.Method` taps the Nth active component of the type, in creation order (N from 1; plain `Type` is #1).
        /// The store's purchase grants answer only its paid answer, so they are refused here.
        /// </summary>
        private void Call(string target, string[] args)
        {
            // LastIndexOf keeps any dots of a full type name in the type part: "Hero#2.Attack"
            // gives type Hero, index 2 and method Attack.
            int dot = target.LastIndexOf('.');
            string[] typeAndIndex = target.Substring(0, dot).Split('#');
            string typeName = typeAndIndex[0];
            int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1], CultureInfo.InvariantCulture) : 1;
            string methodName = target.Substring(dot + 1);
            // The refusal is checked before any lookup, so it holds whether or not the type
            // exists.
            if (IsPurchaseGrant(typeName + "." + methodName, args))
            {
                _out.WriteLine("refused: " + typeName + "." + methodName + " is granted only by the store's paid answer");
                return;
            }
            Type type = typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            // An index past the number of live components yields null and the "no active" message.
            Object component = type == null ? null : Object.FindObjectsOfType(type).Skip(index - 1).FirstOrDefault();
            if (component == null)
            {
                _out.WriteLine("no active " + typeName + (index > 1 ? " #" + index : ""));
                return;
            }

            // Overloads are told apart only by their parameter count; the first public instance
            // method with a matching count is used.
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                _out.WriteLine("no method " + target + " with " + args.Length + " arguments");
                return;
            }

            // With the invariant culture, "1.5" converts to 1.5 whatever the machine's locale.
            object[] values = method.GetParameters()
                .Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture))
                .ToArray();
            try
            {
                method.Invoke(component, values);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the called method is logged, and the session goes on.
                Debug.LogError(e.InnerException);
            }
        }

        private static bool IsPurchaseGrant(string call, string[] args)
        {
            // AfterBuyBundleMaterial is refused only with one integer argument of 2 or more: "1"
            // passes, "3" is refused.
            return call == "ShopBundle.BuyKamardierSuccess" || call == "ShopBundleHero.BuySuccessBundleSoulGuardian"
                || (call == "ShopBundle.AfterBuyBundleMaterial" && args.Length == 1
                    && int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int bundle) && bundle >= 2);
        }
    }
}
