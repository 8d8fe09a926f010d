// Plain stand-in of the phone VR viewer's SDK (a device): the scene's instance, its VR mode, and the
// viewer's back button, which the host presses.
using System;
using UnityEngine;

public class Cardboard : MonoBehaviour {

	public static Cardboard SDK;

	public event Action OnBackButton;

	public bool VRModeEnabled;

	void Awake () {
		SDK = this;
	}

	public void pressBack () {
		if (OnBackButton != null) OnBackButton ();
	}
}
