using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The player's finger on the battle's own controls, whose listeners `call` cannot reach: `press NAME` taps the
    /// active object of that name (a finger down and up, then its button's click when it is interactable),
    /// `hold NAME SECONDS` keeps a finger on it that long, and `joystick X Y SECONDS` pushes the joystick that way.
    /// </summary>
    public partial class Commands
    {
        /// <summary>Runs a control command; false when the words name none.</summary>
        private bool Control(string[] words)
        {
            switch (words[0])
            {
                case "press":
                    Touch(words[1], 0f);
                    return true;
                case "hold":
                    Touch(words[1], Number(words[2]));
                    return true;
                case "joystick":
                    Push(new Vector2(Number(words[1]), Number(words[2])), Number(words[3]));
                    return true;
            }
            return false;
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        private void Touch(string name, float seconds)
        {
            GameObject target = Object.FindObjectsOfType<RectTransform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
            if (target == null)
            {
                _out.WriteLine("no active " + name);
                return;
            }

            PointerEventData finger = new PointerEventData(EventSystem.current);
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(finger);
            }
            Engine.Tick(FrameTime);
            Wait(seconds);
            foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
            {
                handler.OnPointerUp(finger);
            }
            Button button = seconds > 0f ? null : target.GetComponents<Button>().FirstOrDefault();
            if (button != null && button.interactable)
            {
                button.onClick.Invoke();
            }
            Engine.Tick(FrameTime);
        }

        private void Push(Vector2 direction, float seconds)
        {
            ETCJoystick joystick = Object.FindObjectOfType<ETCJoystick>();
            if (joystick == null)
            {
                _out.WriteLine("no active ETCJoystick");
                return;
            }

            joystick.onMoveStart.Invoke();
            for (float t = 0f; t < seconds && !Engine.HasQuit; t += FrameTime)
            {
                joystick.onMove.Invoke(direction);
                Engine.Tick(FrameTime);
            }
            joystick.onMoveEnd.Invoke();
            Engine.Tick(FrameTime);
        }
    }
}
