/*
 * Disables its Button and requests a rewarded video; when the reward fires it unlocks a song and
 * starts loading the next video.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class buttonReward : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void showVideo()
    {
        gameObject.GetComponent<Button>().enabled = false;
        SuperAds.Instance.rewardShow(onRewarded);
    }

    void onRewarded(object sender, EventArgs e)
    {
        GameController.Instance.UnlockSong();
        SuperAds.Instance.rewardLoad();
    }
}
