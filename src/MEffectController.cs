/*
 * Shows its GameObject for duration seconds per Play call: Awake hides it at start, and Update
 * adds frame time and hides it again once past duration.
 */
using UnityEngine;

public class MEffectController : MonoBehaviour {
	public float duration;
	private float timePlayed;
	private bool shouldPlay;
	
	public void Awake() {
		this.gameObject.SetActive(false);
	}
	
	public void Play() {
		timePlayed = 0;
		shouldPlay = true;
		this.gameObject.SetActive(true);
	}
	
	public void Update () {
		if (shouldPlay) {
			timePlayed += Time.deltaTime;
			if (timePlayed > duration) {
				shouldPlay = false;
				this.gameObject.SetActive(false); //完成一次特效的播放，之后隐藏该特效
			}
		}
	}
}
