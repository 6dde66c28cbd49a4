/*
 * Pauses and unpauses the game. OnPause sets the time scale to 0 or 1, shows or hides the pause
 * screen, and resumes the song only when unpausing; Replay sets time back to 1 and plays the song
 * again.
 */
using UnityEngine;

public class GameView : MonoBehaviour
{
    public static GameView Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void OnPause(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
        PauseScreen.Instance.Setup(isPause);
        if (!isPause)
        {
            AudioController.Instance.Resume();
        }
    }

    public void Replay()
    {
        Time.timeScale = 1;
        AudioController.Instance.Play();
    }
}
