// Stand-in for DOTween: the enums and the completion callback type the game passes to tweens.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InBack,
        OutBack,
        OutBounce,
        OutQuad,
        InOutSine
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Rotations go straight from the start angles to the end angles, beyond 360 if asked.
    /// </summary>
    public enum RotateMode
    {
        FastBeyond360
    }

    public enum PathType
    {
        CatmullRom
    }

    /// <summary>
    /// Only matters for orientation along a path, which no caller asks for.
    /// </summary>
    public enum PathMode
    {
        TopDown2D
    }
}
