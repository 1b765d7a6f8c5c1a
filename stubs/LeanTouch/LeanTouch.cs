// Stand-in for Lean Touch (Lean.Touch): the finger tap event; no touches are read.
using System;

namespace Lean.Touch
{
    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerTap;
    }

    public class LeanFinger
    {
    }
}
