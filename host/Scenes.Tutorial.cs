using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The tutorial's overlays that the battle, Main, SelectMap and their screens load: the pointing hand over a
        /// button (Tutorial), the hint box (TutorialSweetDream) and the character talk (TutorialTalking). The scene
        /// objects they point at (_Object, _windowStage, _main, _UIGamePlay) are set by the code that opens them.
        /// </summary>
        static partial void RegisterTutorial()
        {
            Engine.RegisterPrefab("Tutorial", () =>
            {
                TutorialController hand = Add<TutorialController>();
                hand.Image = Under<Image>(hand);
                hand.HandTutorial = Under<Image>(hand).gameObject;
                hand.HandTutorial2 = Under<Image>(hand).gameObject;
                hand.BgMO = Under<Image>(hand).gameObject;
                hand._Object = null;
                return hand.gameObject;
            });
            Engine.RegisterPrefab("TutorialSweetDream", () =>
            {
                TutorialText hint = Add<TutorialText>();
                hint.HideText = Under<Transform>(hint).gameObject;
                hint.textHT = Part<Text>(hint.HideText.transform, "textHT");
                hint.ImageSweatDream = Under<Image>(hint.HideText.transform);
                hint.btnOk = Under<Button>(hint.HideText.transform);
                hint.Condition = Under<Transform>(hint).gameObject;
                hint.ImageBGCondition = Under<Image>(hint.Condition.transform);
                hint.textTutorial = Part<Text>(hint.Condition.transform, "textTutorial");
                hint.btnBg = Under<Button>(hint);
                hint._Object = hint._windowStage = hint._main = null;
                return hint.gameObject;
            });
            Engine.RegisterPrefab("TutorialTalking", () =>
            {
                TutorialTalking talk = Add<TutorialTalking>();
                talk.ImageCharacterLeft = Under<Image>(talk);
                talk.ImageCharacterRight = Under<Image>(talk);
                talk.bgNameLeft = Under<Transform>(talk).gameObject;
                talk.textNameCharacterLeft = Part<Text>(talk.bgNameLeft.transform, "textNameCharacterLeft");
                talk.bgNameRight = Under<Transform>(talk).gameObject;
                talk.textNameCharacterRight = Part<Text>(talk.bgNameRight.transform, "textNameCharacterRight");
                talk.textTalking = Part<Text>(talk, "textTalking");
                talk.btnOk = Under<Button>(talk);
                talk._UIGamePlay = null;
                return talk.gameObject;
            });
        }

        /// <summary>A new object with a T under parent, named as the field that holds it (what `show` prints).</summary>
        private static T Part<T>(Component parent, string name) where T : Component
        {
            T part = Under<T>(parent);
            part.gameObject.name = name;
            return part;
        }
    }
}
