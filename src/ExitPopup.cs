using UnityEngine;
using UnityEngine.UI;

public class ExitPopup : MonoBehaviour {

	private float tmpTime;
	private float showDelayTime = 1.2f;

	// Update is called once per frame
	void Update () {
		tmpTime += Time.deltaTime;
		if(tmpTime >= showDelayTime) {
			// Reset before hiding so the next showing gets the full delay.
			tmpTime = 0;
			this.gameObject.SetActive(false);
		}
	}
}
