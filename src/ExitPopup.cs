using UnityEngine;
using UnityEngine.UI;

public class ExitPopup : MonoBehaviour {

	private float shownTime;
	private float showDelayTime = 1.2f;

	// Update is called once per frame
	void Update () {
		shownTime += Time.deltaTime;
		if(shownTime >= showDelayTime) {
			// Reset before hiding so the next showing gets the full delay.
			shownTime = 0;
			this.gameObject.SetActive(false);
		}
	}
}
