/*
 * Shows a frame rate on the attached GUIText. It averages per-frame rates over each updateInterval
 * seconds, and it disables itself when there is no GUIText.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FPSCounter : MonoBehaviour {
	public FPSCounter() {
		updateInterval = 0.5f;
	}

	public float updateInterval;
	private float accum = 0;
	private int frames = 0;
	private float timeleft;

	public virtual void Start() {
		if (!this.guiText) {
			print("FramesPerSecond needs a GUIText component!");
			this.enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	public virtual void Update() {
		timeleft -= Time.deltaTime;
		// Sums per-frame rates scaled by timeScale; dividing by frames gives their mean, not
		// frames over elapsed time.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		if (timeleft <= 0.0f) {
			this.guiText.text = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}

	public virtual void Main() {
	}
}
