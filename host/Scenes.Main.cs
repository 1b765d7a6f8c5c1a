using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterMain()
        {
            Engine.RegisterScene("Main", () => Add<MainController>());
        }
    }
}
