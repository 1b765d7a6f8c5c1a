// Stand-in for the Unity engine (UnityEngine): audio source (no sound; a clip "plays" for its length)
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip _clip;

        [SerializeField]
        private bool _loop;

        [SerializeField]
        private bool _mute;

        [SerializeField]
        private bool _playOnAwake = true;

        [SerializeField]
        private float _volume = 1f;

        private float _playingUntil = float.NegativeInfinity;

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public bool loop { get { return _loop; } set { _loop = value; } }
        public bool mute { get { return _mute; } set { _mute = value; } }
        public bool playOnAwake { get { return _playOnAwake; } set { _playOnAwake = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

        public bool isPlaying
        {
            get { return _clip != null && (_loop ? _playingUntil > float.NegativeInfinity : Time.time < _playingUntil); }
        }

        public void Play()
        {
            _playingUntil = _clip != null ? Time.time + _clip.length : float.NegativeInfinity;
        }

        /// <summary>
        /// Does nothing here, and isPlaying ignores it, whereas Unity plays the clip once alongside
        /// the source.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
