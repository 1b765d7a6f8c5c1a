using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The wall curtain that Main and SelectMap open: two walls, open at either side, that close at x 0.</summary>
        internal static void RegisterFlash()
        {
            Engine.RegisterPrefab("SelectMap/LoadingFlash", () =>
            {
                LoadingFlashController flash = Add<LoadingFlashController>();
                flash.Wall = new[] { FlashWall(flash, 2000f), FlashWall(flash, -2000f) };
                return flash.gameObject;
            });
        }

        private static GameObject FlashWall(Component flash, float x)
        {
            GameObject wall = new GameObject("Wall");
            wall.transform.SetParent(flash.transform);
            wall.transform.localPosition = new Vector3(x, 0f, 0f);
            return wall;
        }
    }
}
