// Stand-in for Master Audio (DarkTonic.MasterAudio): no sound is played; volumes and the playing song are held.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static float MasterVolumeLevel { get; set; } = 1f;

        public static float PlaylistMasterVolume { get; set; } = 1f;

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, double? timeToSchedule = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
        }

        public static void FireCustomEvent(string customEventName, Transform originObject, bool logDupe = true)
        {
        }

        public static void TriggerPlaylistClip(string clipName)
        {
            PlaylistController.Instances[0].TriggerPlaylistClip(clipName);
        }

        /// <summary>
        /// The scene's one playlist, which knows the song it plays.
        /// </summary>
        public class PlaylistController
        {
            public static readonly List<PlaylistController> Instances = new List<PlaylistController> { new PlaylistController() };

            private string _song;

            public bool IsSongPlaying(string songName)
            {
                return _song == songName;
            }

            public void TriggerPlaylistClip(string clipName)
            {
                _song = clipName;
            }
        }
    }
}
