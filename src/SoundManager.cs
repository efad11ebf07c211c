/*
 * Plays the game's audio through two sources: the six tool sounds each put their clip on
 * inGameLoopSource and loop it, and the popup and two button sounds put theirs on effectsSource
 * and play it once. Starting a sound replaces whatever its source was playing, so at most one loop
 * and one effect sound at a time.
 */
using UnityEngine;

/// <summary>
/// The tools' sounds loop on inGameLoopSource until StopInGameLoop; the popup and button sounds
/// play once on effectsSource.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource inGameLoopSource;
    public AudioSource effectsSource;
    public AudioClip soapSound;
    public AudioClip showerSound;
    public AudioClip towelSound;
    public AudioClip maskSound;
    public AudioClip massageSound;
    public AudioClip waxingSound;
    public AudioClip popupSound;
    public AudioClip button1Sound;
    public AudioClip button2Sound;

    public void PlaySoapSound()
    {
        PlayInGameLoop(soapSound);
    }

    public void PlayShowerSound()
    {
        PlayInGameLoop(showerSound);
    }

    public void PlayTowelSound()
    {
        PlayInGameLoop(towelSound);
    }

    public void PlayMaskSound()
    {
        PlayInGameLoop(maskSound);
    }

    public void PlayMassageSound()
    {
        PlayInGameLoop(massageSound);
    }

    public void PlayWaxingSound()
    {
        PlayInGameLoop(waxingSound);
    }

    public void StopInGameLoop()
    {
        // Stops only the loop source; an effect already playing carries on.
        inGameLoopSource.Stop();
    }

    public void PlaypopupSound()
    {
        PlayOnce(popupSound);
    }

    public void PlayButton1Sound()
    {
        PlayOnce(button1Sound);
    }

    public void PlayButton2Sound()
    {
        PlayOnce(button2Sound);
    }

    /// <summary>
    /// Both sources must be assigned before any of these calls; SpaScene adds them right after the
    /// component.
    /// </summary>
    void PlayInGameLoop(AudioClip clip)
    {
        inGameLoopSource.clip = clip;
        inGameLoopSource.loop = true;
        inGameLoopSource.Play();
    }

    void PlayOnce(AudioClip clip)
    {
        effectsSource.clip = clip;
        effectsSource.loop = false;
        effectsSource.Play();
    }
}
