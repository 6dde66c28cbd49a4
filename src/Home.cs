/*
 * Shows or hides its own object through Setup, which other scripts reach through the static
 * Instance.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
    public static Home Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Setup(bool isShow)
    {
        gameObject.SetActive(isShow);
    }
}
