/*
 * Chooses headset or handheld viewing: each handler stores the choice in
 * nameContainer.isCardboard, forces landscape, then loads the videoPlay scene.
 */
using UnityEngine;

public class nextSceneLoader : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}

	public void onCardboard()
	{
		nameContainer.isCardboard = true;

		Screen.orientation = ScreenOrientation.Landscape;

		Application.LoadLevel ("videoPlay");
	}

	public void onSmartPhone()
	{
		nameContainer.isCardboard = false;

		Screen.orientation = ScreenOrientation.Landscape;

		Application.LoadLevel ("videoPlay");
	}
}
