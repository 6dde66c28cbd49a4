/*
 * Wraps the AudioSource on its own object and publishes itself as a static Instance on Awake, so
 * other scripts can pause, resume or restart the song without holding a reference.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Pause()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void Resume()
    {
        GetComponent<AudioSource>().UnPause();
    }

    public void Play()
    {
        GetComponent<AudioSource>().Play();
    }
}
