/*
 * Plays background music through two child AudioSources named "0" and "1", with one of them
 * leading at a time. Clips load from Resources under "Music/" plus the MusicType name, e.g.
 * "Music/MainMenu". The fields are static so other code can call PlayMusic and ChangeVolume, which
 * work only after Awake has filled the source array.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Music : MonoBehaviour
    {
        public enum MusicType
        {
            MainMenu,
            Gameplay1
        }

        private const float MusicVolumeMultiplier = 0.5f;
        private const string MusicNamePrefix = "Music/";

        private static AudioSource[] _audioSource;

        private static MusicType _currentMusic;
        private static int _leadingChannel;

        private void Awake()
        {
            _leadingChannel = 0;

            _audioSource = new AudioSource[2];
            _audioSource[0] = transform.Find("0").GetComponent<AudioSource>();
            _audioSource[1] = transform.Find("1").GetComponent<AudioSource>();

            // Both sources start silent, and Start then applies the player's volume.
            _audioSource[0].volume = 0;
            _audioSource[1].volume = 0;
        }

        private void Start()
        {
            ChangeVolume();
        }

        private void Update()
        {
            LoopMusic();
        }

        private void LoopMusic()
        {
            //NOTE Looped music that stopped (the audio output was reset) starts again on the other channel.
            if (_audioSource[_leadingChannel].loop && !_audioSource[_leadingChannel].isPlaying)
            {
                // The channel is switched first so that the replay starts on the other source.
                ChangeLeadingChannel();
                PlayMusic(_currentMusic, true);
            }
        }

        private void ChangeLeadingChannel()
        {
            if (_leadingChannel == 0)
            {
                _leadingChannel = 1;
            }
            else
            {
                _leadingChannel = 0;
            }
        }

        public static void ChangeVolume()
        {
            // With music enabled and MusicVolume 0.8, volume is 0.8 × 0.5 = 0.4. With music
            // disabled it is 0 whatever the slider says.
            var volume = (Main.PlayerState.MusicEnabled ? 1f : 0f) * Main.PlayerState.MusicVolume * MusicVolumeMultiplier;
            _audioSource[0].volume = volume;
            _audioSource[1].volume = volume;
        }

        public static void PlayMusic(MusicType musicType, bool loop)
        {
            _currentMusic = musicType;
            _audioSource[_leadingChannel].clip = Resources.Load(MusicNamePrefix + _currentMusic) as AudioClip;
            _audioSource[_leadingChannel].loop = loop;
            _audioSource[_leadingChannel].Play();
        }
    }
}
