/*
 * Panel offering a rewarded ad to unlock a song: Setup stores the song name, OnYes shows the ad,
 * and the reward callback unlocks the song.
 */
using UnityEngine;
using UnityEngine.UI;

public class Unlock : MonoBehaviour
{
    public static Unlock Instance;
    private string songName;
    private RectTransform rect;
    private void Awake()
    {
        Instance = this;
        rect = GetComponent<RectTransform>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Centres the panel and hides it, and songName is still null unless Setup ran before
        // Start.
        rect.localPosition = Vector3.zero;
        Setup(false, songName);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Setup(bool isShow, string song)
    {
        gameObject.SetActive(isShow);
        songName = song;
    }
    public void OnYes()
    {
        Setup(false, songName);
        SuperAds.Instance.rewardShow(onRewarded);
        // Sets the global song name before the reward callback runs UnlockSong.
        GameController.SONG_NAME = songName;
    }

    void onRewarded(object sender, System.EventArgs e)
    {
        GameController.Instance.UnlockSong();
        // Requests another rewarded ad once this one has paid out.
        SuperAds.Instance.rewardLoad();
    }

    public void OnClose()
    {
        Setup(false, songName);
    }

    public void OnNo()
    {
        gameObject.SetActive(false);
    }
}
