// Stand-in for UnityEngine's AudioSource and AudioClip: playing a clip prints its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Engine.Print("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Engine.Print("sound: " + clip.name + " at " + volumeScale.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
