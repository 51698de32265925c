using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Audio
{
    /// <summary>
    /// Plays the game's sounds through one audio source.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        [Serializable]
        public class Sound
        {
            public TypesOfSound type;
            public List<AudioClip> clips = new List<AudioClip>();
        }

        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private List<Sound> sounds = new List<Sound>();

        /// <summary>
        /// Plays the clip with the given index among the sound's clips; -1 picks one at random. A
        /// sound without clips plays nothing.
        /// </summary>
        public void Play(TypesOfSound type, int clipIndex = -1)
        {
            Sound sound = sounds.Find(s => s.type == type);
            if (sound == null || sound.clips.Count == 0)
            {
                return;
            }

            if (clipIndex < 0 || clipIndex >= sound.clips.Count)
            {
                clipIndex = UnityEngine.Random.Range(0, sound.clips.Count);
            }

            source.PlayOneShot(sound.clips[clipIndex]);
        }
    }
}
