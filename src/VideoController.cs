/*
 * Tracks playback by the clock. Load reads the duration in milliseconds from the file's metadata
 * with TagLib, Play starts only when that duration is positive, and Update advances the position
 * by frame time, clamped to the duration. The free edition without a valid license stops at
 * FREE_TIME_LIMIT seconds and raises the limit warning. updateVideoType sizes the screen and picks
 * each eye's part of the texture.
 */
using System;
using UnityEngine;
// Keeps the playing video's position and the screen's shape; decoding and drawing the frames is the renderer's.
public class VideoController : MonoBehaviour {
	public Renderer leftEyeScreen;
	public Renderer rightEyeScreen;

	int duration;
	float position;
	bool playing;

	void Start() {
		updateVideoType();
	}

	void Update() {
		if (!playing)
			return;
		// The position is kept in milliseconds, so a 1/60 s frame adds about 16.7.
		position = Mathf.Clamp(position + Time.deltaTime * 1000, 0, duration);
		if (Settings.edition == Settings.FREE_VERSION && !Settings.licenseValid && position >= Settings.FREE_TIME_LIMIT * 1000) {
			position = Settings.FREE_TIME_LIMIT * 1000;
			playing = false;
			Settings.limitWarningEnabled = true;
		}
		if (position >= duration)
			playing = false;
	}

	public void Load(string path) {
		// Stopping first resets the position to 0 before the new file's duration replaces the old
		// one.
		Stop();
		duration = 0;
		try {
			using (var file = TagLib.File.Create(path))
				duration = (int)file.Properties.Duration.TotalMilliseconds;
		} catch (Exception e) {
			// Any failure leaves duration 0, so the following Play does not start.
			Debug.Log("Can't play " + path + ": " + e.Message);
		}
	}

	public void Play() {
		playing = duration > 0;
	}

	public void Pause() {
		playing = false;
	}

	public void Stop() {
		playing = false;
		position = 0;
	}

	public void SeekTo(int ms) {
		// For example, SeekTo(-5) gives 0, and a time past the end gives the duration.
		position = Mathf.Clamp(ms, 0, duration);
	}

	public int GetSeekPosition() {
		return (int)position;
	}

	public int GetDuration() {
		return duration;
	}

	public void updateVideoType() {
		// An F-SBS frame holds two full-width pictures side by side, so the screen takes half its width.
		float width = Settings.videoSizeInitialX * Settings.resizeParameter;
		if (Settings.videoType == Settings.FSBS_3D)
			width /= 2;
		transform.localScale = new Vector3(width, Settings.videoSizeInitialY * Settings.resizeParameter, transform.localScale.z);

		bool sideBySide = Settings.videoType == Settings.HSBS_3D || Settings.videoType == Settings.FSBS_3D;
		// For both side-by-side types, each eye samples half the frame's width: the left eye the
		// half from 0 to 0.5, the right eye the half from 0.5 on. Other types show the whole frame
		// to both eyes.
		leftEyeScreen.material.mainTextureScale = rightEyeScreen.material.mainTextureScale = new Vector2(sideBySide ? 0.5f : 1, 1);
		leftEyeScreen.material.mainTextureOffset = Vector2.zero;
		rightEyeScreen.material.mainTextureOffset = new Vector2(sideBySide ? 0.5f : 0, 0);
	}
}
