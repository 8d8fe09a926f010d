/*
 * Plays the video file stored at nameContainer.videoName, with Cardboard VR mode turned on or off
 * by nameContainer.isCardboard. The scene returns to the portrait menuMat scene on the Cardboard
 * back button, at the end of the video, or on two Escape presses less than two seconds apart.
 */
using UnityEngine;

public class extractName : MonoBehaviour {

	public MediaPlayerCtrl mediaCtrl;
	private bool played;
	private string fileUrl;
	private bool hasStarted;
	private float time;
    public Cardboard cardBoard;

	void Start () {

    Cardboard.SDK.OnBackButton += SDK_OnBackButton;

    fileUrl = "file://" + nameContainer.videoName;
    Debug.Log("THIS WHERE THE VIDEO IS" + fileUrl);
    mediaCtrl.Load(fileUrl);
    cardBoard.VRModeEnabled = nameContainer.isCardboard;

    mediaCtrl.OnReady += OnReady;
    mediaCtrl.OnEnd += goBack;
	}

  void SDK_OnBackButton()
  {
    Screen.orientation = ScreenOrientation.Portrait;
        Application.LoadLevel("menuMat");
  }

    void Update () {
  if (Input.GetKeyUp(KeyCode.Escape))
  {
    Debug.Log(Time.time - time);

    // For example, presses at 10.0 and 11.5 give 1.5 and leave the scene; presses at 10.0 and 13.0
    // give 3.0 and only record the second press.
    if (Time.time - time < 2f) {
      Screen.orientation = ScreenOrientation.Portrait;
          Application.LoadLevel("menuMat");
    }
    // Stores this press so that the next press can be compared with it.
    time = Time.time;
  }
	}

	private void OnReady()
	{
			Debug.Log("here");
			mediaCtrl.Play();
	}

  public void goBack () {
    Screen.orientation = ScreenOrientation.Portrait;
        Application.LoadLevel("menuMat");
  }
}
