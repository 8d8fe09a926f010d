// Plain stand-in of the video player plug-in (a renderer): it reads the file:// address it is given,
// is ready on the next frame, and plays for a time set by the file's length, then ends.
using System;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour {

	public const int bytesPerSecond = 1024;

	public Action OnReady, OnEnd;

	public string file;
	public string state = "NOT_READY";
	byte[] video;
	float endTime;

	public void Load (string url) {
		file = new Uri (url).LocalPath;
		video = File.Exists (file) ? File.ReadAllBytes (file) : null;
	}

	public void Play () {
		state = "PLAYING";
		endTime = Time.time + (float)video.Length / bytesPerSecond;
	}

	void Update () {
		if (state == "NOT_READY" && video != null) {
			state = "READY";
			if (OnReady != null) OnReady ();
		} else if (state == "PLAYING" && Time.time >= endTime) {
			state = "END";
			if (OnEnd != null) OnEnd ();
		}
	}
}
