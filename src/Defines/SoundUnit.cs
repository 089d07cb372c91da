using UnityEngine;

namespace Defines
{
    /// <summary>
    /// One entry of a scene's sound table: the effect and the source that plays it.
    /// </summary>
    [System.Serializable]
    public class SoundUnit
    {
        public SND_TYPE type;
        public SoundSource sound;
    }

    [System.Serializable]
    public class SoundSource
    {
        public AudioSource source;

        // Plays at the source's own volume.
        public void Play()
        {
            source.Play();
        }

        public void Play(float volume)
        {
            source.PlayOneShot(source.clip, volume);
        }
    }
}
