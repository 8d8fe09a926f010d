using UnityEngine;

public class nameContainer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Static fields outlive scene loads, which carries choices between the menu and the player
	/// scene. -1 means no page to reopen.
	/// </summary>
	public static int pageNum = -1; 

	public static string videoName;

	public static bool isCardboard;

	// Update is called once per frame
	void Update () {
		
	}
}
