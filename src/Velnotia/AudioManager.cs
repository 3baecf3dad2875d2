/*
 * Looks sounds up by key among the AudioSources on this object and its children, matching the key
 * against each source's object name, and plays, stops or queries the first match. GetInstance
 * returns the first active AudioManager in the scene. For an unknown key, getSound returns null,
 * so the three public calls then throw a NullReferenceException.
 */
using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// The scene's sounds: the AudioSources on its child objects, each under its object's name.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager GetInstance()
        {
            return FindObjectOfType<AudioManager>();
        }
        public bool isSoundPlaying(string key)
        {
            return getSound(key).isPlaying;
        }
        public void playSoundByKey(string key)
        {
            getSound(key).Play();
        }
        public void stopSoundByKey(string key)
        {
            getSound(key).Stop();
        }
        AudioSource getSound(string key)
        {
            foreach (AudioSource sound in GetComponentsInChildren<AudioSource>())
            {
                if (sound.name == key)
                {
                    return sound;
                }
            }
            return null;
        }
    }
}
