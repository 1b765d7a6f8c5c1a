// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.Detectors): the time-cheat check. In place of the toolkit's online
// time it keeps the latest time the game has seen (in PlayerPrefs) and judges this machine's clock against it.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector
    {
        public enum ErrorKind
        {
            NoError,
            CheatDetected
        }

        private const string LatestSeenKey = "ACTk.TimeCheatingDetector.LatestSeen";

        private static readonly TimeSpan Threshold = TimeSpan.FromMinutes(1);

        /// <summary>This machine's clock; a test sets it back as faketime does for a run.</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;

        public static TimeCheatingDetector Instance { get; } = new TimeCheatingDetector();

        public bool IsCheckingForCheat { get; private set; }

        public ErrorKind LastError { get; private set; }

        /// <summary>A clock behind the latest time seen is a cheat; a clock ahead of it becomes the latest time seen.</summary>
        public IEnumerator ForceCheckEnumerator()
        {
            IsCheckingForCheat = true;
            yield return null;
            DateTime now = Clock();
            string kept = PlayerPrefs.GetString(LatestSeenKey);
            DateTime latest = kept.Length == 0 ? now : DateTime.FromBinary(long.Parse(kept, CultureInfo.InvariantCulture));
            LastError = now < latest - Threshold ? ErrorKind.CheatDetected : ErrorKind.NoError;
            if (now >= latest)
            {
                PlayerPrefs.SetString(LatestSeenKey, now.ToBinary().ToString(CultureInfo.InvariantCulture));
            }
            IsCheckingForCheat = false;
        }
    }
}
