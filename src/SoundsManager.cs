/*
 * Plays six fixed game sounds, indexed 0 to 5 in sounds, by cycling through a pool of
 * AudioSources.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {

    public AudioSource[] audioSource;

    public AudioClip[] sounds;
    int audioSourceIndex;

	void Update () {
	}

    public void Start_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[0];
        PlaySound();
    }

    public void Point_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[1];
        PlaySound();
    }

    public void Menu_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[2];
        PlaySound();
    }

    public void Death_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[3];
        PlaySound();
    }

    public void ColorFade_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[4];
        PlaySound();
    }
    
    public void Jump_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[5];
        PlaySound();
    }

    void PlaySound()
    {
        audioSource[audioSourceIndex].Play();
        // Each call moves to the next source, so a new sound does not cut off the one just
        // started; with 3 sources a fourth call reuses source 0, restarting it with the new clip.
        audioSourceIndex++;
        if(audioSourceIndex >= audioSource.Length)
        {
            audioSourceIndex = 0;
        }
    }
}
