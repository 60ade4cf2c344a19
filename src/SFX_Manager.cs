/*
 * Keeps one audio player alive across scenes. The surviving instance starts the theme when it
 * wakes, and later copies destroy themselves. Callers play one-shot effects by index and switch
 * the music between a lowered and a normal volume.
 */
using UnityEngine;

public class SFX_Manager : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private AudioSource soundAudioSource;
    [SerializeField] private AudioSource musicAudioSource;
    [Header("Parameters")]
    [SerializeField][Range(0,1)] private float[] soundVolumeList;
    [SerializeField] private float lowerThemeSongVolume;
    [SerializeField] private float normalThemeSongVolume;
    [Header("Sounds")]
    [SerializeField] private AudioClip[] audioList;
    public static SFX_Manager instance;

    private void Awake()
    {
        // The count includes this object, so if a copy already exists this one is destroyed before
        // it can replace instance or restart the theme.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            PlayThemeSong();
        }
    }

    public void PlaySound(int soundIndex)
    {
        if (soundIndex >= 0 && soundIndex < audioList.Length)
        {
            // Only audioList is bounds-checked, so soundVolumeList needs at least as many entries.
            // The volume applies to this one shot only.
            soundAudioSource.PlayOneShot(audioList[soundIndex], soundVolumeList[soundIndex]);
        }
        else
        {
            Debug.LogWarning("Wrong sound index");
        }
    }

    public void PlayThemeSong()
    {
        musicAudioSource.Play();
    }

    public void LowerThemeSongVolume()
    {
        musicAudioSource.volume = lowerThemeSongVolume;
    }

    public void NormalThemeSongVolume()
    {
        musicAudioSource.volume = normalThemeSongVolume;
    }

    public void StopThemeSong()
    {
        musicAudioSource.Stop();
    }

    public AudioSource GetSoundAudioSource()
    {
        return soundAudioSource;
    }

    public AudioSource GetMusicAudioSource()
    {
        return musicAudioSource;
    }
}
