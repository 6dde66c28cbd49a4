/*
 * Keeps the current song name in a static field, and UnlockSong stores 1 under that name in
 * PlayerPrefs.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public static string SONG_NAME;

    private void Awake()
    {
        Instance = this;
    }

    public void UnlockSong()
    {
        PlayerPrefs.SetInt(SONG_NAME, 1);
    }
}
