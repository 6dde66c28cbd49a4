/*
 * Shows or hides the pause panel, pausing audio when shown, and routes its buttons to resume,
 * replay or home through static singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    public static PauseScreen Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Setup(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow)
        {
            AudioController.Instance.Pause();
        }
    }

    public void OnResume()
    {
        GameView.Instance.OnPause(false);

    }
    public void OnRestart()
    {
        gameObject.SetActive(false);
        GameView.Instance.Replay();
    }
    public void OnHome()
    {
        gameObject.SetActive(false);
        Home.Instance.Setup(true);
    }

}
