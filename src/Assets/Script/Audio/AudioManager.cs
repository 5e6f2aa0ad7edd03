/*
 * Plays sound effects and sets the background music volume through two child AudioSources. Each
 * clip is loaded from Resources the first time it is requested and then cached by its enum value.
 * Volume comes from the "Sound" and "Music" player preferences, which default to 1, and is then
 * scaled per clip.
 */
using UnityEngine;
using System.Collections.Generic;
public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Only the first AudioManager to wake sets this; any later one leaves it unchanged.
    /// </summary>
    public static AudioManager instance;
    AudioSource soundSource;
    Dictionary<SoundName, AudioClip> soundClip;
    AudioSource musicSource;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        soundClip = new Dictionary<SoundName, AudioClip>();
        ChangeBGMVolume();
    }
    public void PlaySound(SoundName soundName)
    {
        if (soundSource == null)
        {
            // The first child holds the effects source, which is looked up on the first play
            // rather than in Awake.
            soundSource = transform.GetChild(0).GetComponent<AudioSource>();
        }
        if (!soundClip.ContainsKey(soundName))
        {
            // The resource path is built from the enum value's name, so SoundName.Knife loads
            // "Sound/Knife".
            string path = "Sound/" + soundName;
            soundClip.Add(soundName, Resources.Load<AudioClip>(path));
        }
        // Some clips get a multiplier on top of the stored volume. With a stored value of 0.4,
        // star and level-next clips play at 1.0, PassScore at 0.1 and Knife at 4.
        if (soundName == SoundName.PassStar1 || soundName == SoundName.PassStar2 || soundName == SoundName.PassStar3 || soundName == SoundName.LevelNext)
        {
            soundSource.PlayOneShot(soundClip[soundName], PlayerPrefs.GetFloat("Sound",1) * 2.5f);
        }
        else if (soundName == SoundName.PassScore)
        {
            soundSource.PlayOneShot(soundClip[soundName], PlayerPrefs.GetFloat("Sound", 1) * 0.25f);
        }
        else if (soundName == SoundName.Knife)
        {
            soundSource.PlayOneShot(soundClip[soundName], PlayerPrefs.GetFloat("Sound", 1) * 10);
        }
        else
        {
            soundSource.PlayOneShot(soundClip[soundName], PlayerPrefs.GetFloat("Sound", 1));
        }
    }
    public void ChangeBGMVolume()
    {
        if (musicSource == null)
        {
            // The second child holds the music source.
            musicSource = transform.GetChild(1).GetComponent<AudioSource>();
        }
        musicSource.volume = PlayerPrefs.GetFloat("Music",1) * 5;
    }
}
