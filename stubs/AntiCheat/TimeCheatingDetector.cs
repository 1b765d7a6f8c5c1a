// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.Detectors): the time-cheat check against this machine's clock.
using System;
using System.Collections;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector
    {
        public enum ErrorKind
        {
            NoError,
            CheatDetected
        }

        /// <summary>
        /// How far the game's clock (the device time a cheater changes) runs from this machine's
        /// clock (DateTime.UtcNow, the trusted time). Zero unless a test fakes a changed device time.
        /// </summary>
        public static TimeSpan GameClockOffset = TimeSpan.Zero;

        private static readonly TimeSpan Threshold = TimeSpan.FromMinutes(1);

        public static TimeCheatingDetector Instance { get; } = new TimeCheatingDetector();

        public bool IsCheckingForCheat { get; private set; }

        public ErrorKind LastError { get; private set; }

        public IEnumerator ForceCheckEnumerator()
        {
            IsCheckingForCheat = true;
            yield return null;
            LastError = GameClockOffset.Duration() > Threshold ? ErrorKind.CheatDetected : ErrorKind.NoError;
            IsCheckingForCheat = false;
        }
    }
}
