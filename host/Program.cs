// Host program: does the engine's and the phone's part for the scripts in src/. It builds the three
// scenes in code, as their scene files would, runs the stand-in engine's frames, and takes a person's
// actions from standard input, one a line (see the README).
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Reads one action a line until input ends or Engine.running turns false, which
	/// Application.Quit does; act's reply already carries its own newline, so Write adds none.
	/// </summary>
	public static void Main () {
		start ();
		for (string line; Engine.running && (line = Console.ReadLine ()) != null;) {
			Console.Write (act (line));
		}
	}

	/// <summary>
	/// Application.LoadLevel only records the scene name, so the first of the three frames runs
	/// whatever objects are left and ends by calling the registered builder; the next two frames
	/// run the new scene's Awake, Start and Update. register overwrites by name, so start can be
	/// called again.
	/// </summary>
	public static void start () {
		Engine.running = true;
		Engine.register ("menuMat", menuMat);
		Engine.register ("misc", () => new GameObject ("misc").AddComponent<nextSceneLoader> ());
		Engine.register ("videoPlay", videoPlay);
		Application.LoadLevel ("menuMat");
		frames (3);
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.objects, so find, tap and show can
	/// reach it; the frames skip an inactive one until it is activated.
	/// </summary>
	static GameObject make (string name, GameObject parent, bool active = true) {
		var g = new GameObject (name);
		g.transform.SetParent (parent == null ? null : parent.transform);
		g.SetActive (active);
		return g;
	}

	static T add<T> (string name, GameObject parent) where T : Component, new() {
		return make (name, parent).AddComponent<T> ();
	}

	static GameObject text (string name, GameObject parent, string words, bool active) {
		GameObject g = make (name, parent, active);
		g.AddComponent<Text> ().text = words;
		return g;
	}

	/// <summary>
	/// A form as the scripts read it: the error Text at child 2 and the InputFields at 4, 6, 8...
	/// </summary>
	static GameObject form (string name, GameObject parent, params string[] fields) {
		GameObject g = make (name, parent);
		make ("title", g);
		make ("label", g);
		// The error Text starts disabled; the forms test expects it enabled after a send with an
		// empty field.
		add<Text> ("error", g).enabled = false;
		foreach (string field in fields) {
			make ("label", g);
			add<InputField> (field, g);
		}
		return g;
	}

	static void menuMat () {
		GameObject canvas = make ("mainCanvas", null);
		var menu = canvas.AddComponent<menuButtonController> ();
		menu.mainCanvas = canvas;
		menu.menuAnim = add<Animator> ("menuAnim", canvas);
		menu.topImage = add<Image> ("topImage", canvas);
		menu.startUp = make ("startUp", canvas, false);
		menu.bulletPoints = make ("bulletPoints", canvas, false);
		menu.menuList = make ("menuList", canvas);
		menu.scrollContent = make ("scrollContent", menu.menuList);

		GameObject card = make ("videoObjectPrefab", null);
		var video = card.AddComponent<VideoObject> ();
		video.videoImage = add<RawImage> ("videoImage", card);
		video.profilePic = add<RawImage> ("profilePic", card);
		video.title = add<Text> ("title", card);
		video.info = add<Text> ("info", card);
		video.authorName = add<Text> ("authorName", card);
		// Taking the card's objects out of Engine.objects makes it a prefab: the frames never wake
		// or update it, and find, tap and show never see it. Each Instantiate makes new
		// GameObjects, and those register themselves.
		foreach (Transform t in card.GetComponentsInChildren<Transform> ()) Engine.objects.Remove (t.gameObject);
		menu.videoObjectPrefab = card;

		menu.videoPanel = make ("videoPanel", canvas);
		// The panel's children are read by position: videoImage at 0, vid at 1, videoTitle at 2
		// and videoDescription at 3, which the tests read as GetChild (0) and GetChild (2).
		add<RawImage> ("videoImage", menu.videoPanel);
		var vid = menu.vid = add<VideoDownloader> ("vid", menu.videoPanel);
		add<Text> ("videoTitle", menu.videoPanel);
		add<Text> ("videoDescription", menu.videoPanel);
		vid.downloadButton = add<RawImage> ("downloadButton", vid.gameObject);
		vid.text = add<Text> ("text", vid.downloadButton.gameObject);
		vid.downloadSpin = add<Image> ("downloadSpin", vid.gameObject);
		vid.delete = make ("delete", vid.gameObject, false);
		vid.connectText = text ("connectText", vid.gameObject, "HOWTO_CONNECT", false);
		vid.dontLeaveText = text ("dontLeaveText", vid.gameObject, "DONT_LEAVE", false);
		// Each texture has only a name, so show and the tests can tell which one a RawImage holds.
		vid.playTexture = new Texture2D { name = "play" };
		vid.downloadTexture = new Texture2D { name = "download" };
		vid.cancelTexture = new Texture2D { name = "cancel" };
		menu.levon = new Texture2D { name = "levon" };
		menu.baghnis = new Texture2D { name = "baghnis" };

		menu.storyCanvas = form ("storyCanvas", canvas, "storyName", "storySurname", "storyContact", "storyText");
		menu.storyThanks = make ("storyThanks", canvas, false);
		menu.contactCanvas = form ("contactCanvas", canvas, "contactName", "contactSurname", "contactEmail", "contactMessage");
		menu.contactThanks = make ("contactThanks", canvas, false);
		menu.supportCanvas = form ("supportCanvas", canvas, "supportName", "supportSurname", "supportCountry", "supportCity", "supportAddress", "supportZip");
		menu.supportThanks = make ("supportThanks", canvas, false);

		add<textBoxController> ("textBox", canvas);
		menu.toast = add<ShowToast> ("toast", canvas);
		menu.toast.text = add<Text> ("toastText", menu.toast.gameObject);
		menu.toast.text.enabled = false;
	}

	static void videoPlay () {
		var player = add<extractName> ("player", null);
		player.mediaCtrl = add<MediaPlayerCtrl> ("mediaCtrl", player.gameObject);
		player.cardBoard = add<Cardboard> ("cardBoard", player.gameObject);
	}

	static void frames (int count) {
		for (int i = 0; i < count && Engine.running; i++) Engine.frame ();
	}

	/// <summary>
	/// Takes the first match in creation order, inactive objects included; when several objects
	/// share a name, such as the forms' title and label children, the earliest one wins.
	/// </summary>
	public static GameObject find (string name) {
		GameObject g = Engine.objects.FirstOrDefault (o => o.name == name);
		if (g == null) throw new ArgumentException ("no object " + name);
		return g;
	}

	/// <summary>
	/// One action a line, as the touch screen and the buttons would give it; a few frames follow.
	/// </summary>
	public static string act (string line) {
		// A limit of three keeps the rest of the line as one word: "type storyName Ann Lee" gives
		// type, storyName and "Ann Lee".
		string[] words = line.Trim ().Split (' ', 3);
		try {
			switch (words [0]) {
			case "tap": tap (words); break;
			case "type": find (words [1]).GetComponent<InputField> ().text = words.Length > 2 ? words [2] : ""; break;
			// A press at the first x gets one frame so the scripts see it at that position, and
			// Input.clear then drops it; the release at the second x is seen by the frames after
			// the switch. "swipe 800 400" moves 400 to the left.
			case "swipe":
				Input.buttonDown = true;
				Input.mousePosition = new Vector3 (float.Parse (words [1]), 0, 0);
				Engine.frame ();
				Input.buttonUp = true;
				Input.mousePosition = new Vector3 (float.Parse (words [2]), 0, 0);
				break;
			// Parsed ignoring case, so "key escape" gives KeyCode.Escape; an unknown name throws,
			// and the catch returns its message.
			case "key": Input.keyUp = Enum.Parse<KeyCode> (words [1], true); break;
			// Outside the videoPlay scene there is no Cardboard, so First throws and the reply is
			// its message.
			case "back": Engine.objects.SelectMany (g => g.GetComponents<Cardboard> ()).First ().pressBack (); break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			// Seconds become frames of Engine.step: "wait 0.5" runs 10 frames, plus the three
			// after the switch.
			case "wait": frames ((int)(float.Parse (words [1]) / Engine.step)); break;
			case "show": return show ();
			default: return "actions: tap, type, swipe, key, back, offline, online, wait, show\n";
			}
		} catch (Exception e) {
			// A method invoked by reflection wraps the script's exception in a
			// TargetInvocationException, so the inner message is returned; any reply other than ""
			// means the action failed.
			return (e.InnerException ?? e).Message + "\n";
		}
		// Three frames after each action let Update, started coroutines and any scene load the
		// action asked for take effect.
		frames (3);
		return "";
	}

	/// <summary>
	/// A button wired to a public method of a script in the scene, with an int, a GameObject or its Text.
	/// </summary>
	static void tap (string[] words) {
		// The first behaviour in creation order, on an active or inactive object, that has a
		// public method of that name takes the tap. The array is a snapshot because the method may
		// create objects.
		foreach (MonoBehaviour b in Engine.objects.SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToArray ()) {
			MethodInfo m = b.GetType ().GetMethod (words [1]);
			if (m == null) continue;
			Type type = m.GetParameters ().Select (p => p.ParameterType).FirstOrDefault ();
			// The first parameter's type picks the argument. An int parses the third word ("tap
			// openVideo 0"). A Text takes the named object's Text ("tap disableText connectText").
			// No parameter passes nothing, and any other type gets the named GameObject ("tap
			// sendStory storyCanvas").
			object arg = type == typeof(int) ? int.Parse (words [2]) : type == typeof(Text) ? find (words [2]).GetComponent<Text> () : type == null ? null : find (words [2]);
			m.Invoke (b, type == null ? null : new[] { arg });
			return;
		}
		throw new ArgumentException ("no button for " + words [1]);
	}

	static string show () {
		var s = new StringBuilder ("scene " + Engine.scene + ", " + Screen.orientation + "\n");
		foreach (GameObject g in Engine.objects.Where (o => o.transform.parent == null)) tree (g, "", s);
		return s.ToString ();
	}

	static void tree (GameObject g, string indent, StringBuilder s) {
		// An inactive object is left out together with all its children.
		if (!g.activeSelf) return;
		s.Append (indent + g.name);
		foreach (Component c in g.GetComponents<Component> ()) {
			// A disabled Text or Image adds nothing; a RawImage without a texture prints an empty
			// name.
			s.Append (c switch {
				Text t when t.enabled => " \"" + t.text.Replace ("\n", " ") + "\"",
				Animator a => " state " + a.state,
				RawImage r => " texture " + r.texture?.name,
				Image i when i.enabled => " fill " + i.fillAmount.ToString ("0.00"),
				InputField f => " input \"" + f.text + "\"",
				MediaPlayerCtrl m => " playing " + m.file + " " + m.state,
				Cardboard v => " VR " + v.VRModeEnabled,
				_ => ""
			});
		}
		s.Append ("\n");
		for (int i = 0; i < g.transform.childCount; i++) tree (g.transform.GetChild (i).gameObject, indent + "  ", s);
	}
}
