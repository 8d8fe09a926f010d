// One test a job, through the host's scenes and the stand-in engine's frames, with the stub server on a
// free loopback port and a new persistentDataPath for each test. The engine is static: one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor sets up and Dispose tears down
/// around every test.
/// </summary>
public class JobTests : IDisposable {

	static readonly string data = Path.Combine (AppContext.BaseDirectory, "data");
	/// <summary>
	/// A static initializer, so one server serves all the tests of the class.
	/// </summary>
	static readonly int port = startServer ();
	readonly string dir = Directory.CreateTempSubdirectory ().FullName;

	static int startServer () {
		// Port 0 lets the system pick a free port; the probe is stopped so the server can bind to
		// that port.
		var probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int free = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		// Old form records are removed, so the forms test finds no record before its first post.
		foreach (string f in Directory.GetFiles (data, "*.jsonl")) File.Delete (f);
		Server.start (free, 8192, data);
		return free;
	}

	public JobTests () {
		// WWW sends every request to the stub server, and PlayerPrefs and the downloaded videos go
		// to this test's own folder.
		Environment.SetEnvironmentVariable ("WWW_BASE_URL", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", dir);
		// The engine and the scripts' static fields outlive a test, so they are reset before the
		// menu scene is built.
		Engine.objects.Clear ();
		nameContainer.pageNum = -1;
		menuButtonController.currentPlayButtonIndex = menuButtonController.video_id = VideoDownloader.currentDownloadIndex = -1;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Program.start ();
	}

	/// <summary>
	/// Deleting the folder removes the prefs too, so each test begins as a first start with the
	/// tutorial shown.
	/// </summary>
	public void Dispose () { Directory.Delete (dir, true); }

	static void act (params string[] lines) {
		// Program.act returns "" on success, so an error or an unknown action fails the test.
		foreach (string line in lines) Assert.Equal ("", Program.act (line));
	}

	static GameObject find (string name) { return Program.find (name); }
	static string state { get { return find ("menuAnim").GetComponent<Animator> ().state; } }
	static string button { get { return find ("text").GetComponent<Text> ().text; } }
	static Transform panel { get { return find ("videoPanel").transform; } }
	string video (int id) { return Path.Combine (dir, "360video_" + id + ".mp4"); }

	[Fact]
	public void firstStartSwipesThroughTheTutorialUntilClosed () {
		Assert.True (find ("startUp").activeSelf && find ("bulletPoints").activeSelf);
		Assert.False (find ("menuList").activeSelf);
		// Each pair is the swipe's start and end x and the state it should play. The state is
		// cleared first so that a swipe that plays nothing leaves null, as the 300-wide swipe and
		// a left swipe on the third page do.
		var swipes = new[] { ("800 400", "swipeTo2"), ("800 500", null), ("800 400", "swipeTo3"), ("800 400", null), ("400 800", "swipeBackTo2"), ("400 800", "swipeBackTo1"), ("400 800", null) };
		foreach (var (swipe, expected) in swipes) {
			find ("menuAnim").GetComponent<Animator> ().state = null;
			act ("swipe " + swipe);
			Assert.Equal (expected, state);
		}
		act ("tap closeStartUp");
		Assert.False (find ("startUp").activeSelf || find ("bulletPoints").activeSelf);
		Assert.True (find ("menuList").activeSelf && PlayerPrefs.HasKey ("isFirstStartUp"));
		// A second start with the same prefs skips the tutorial, since isFirstStartUp is now set.
		Program.start ();
		Assert.False (find ("startUp").activeSelf);
		Assert.True (find ("menuList").activeSelf);
	}

	[Fact]
	public void sideMenuAndInfoPagesPlayTheirStates () {
		// Each pair is a tapped method and the Animator state it leaves; closing the contact page
		// plays openAboutUs.
		var taps = new[] { ("openMenu", "openMenuAnim"), ("closeMenu", "closeMenuAnim"), ("openAboutUs", "openAboutUs"), ("closeAboutUs", "closeAboutUs"), ("openFaq", "openFaq"), ("closeFaq", "closeFaq"), ("openSupport", "openSupport"), ("closeSupport", "closeSupport"), ("openSubmit", "openSubmit"), ("closeSubmit", "closeSubmit"), ("openSubmitFromMenu", "openSubmitFromMenu"), ("openContact", "openContact"), ("closeContact", "openAboutUs") };
		foreach (var (tap, expected) in taps) {
			act ("tap " + tap);
			Assert.Equal (expected, state);
		}
	}

	[Fact]
	public void backKeyClosesSubpagesAndQuitsOnASecondPressWithinASecond () {
		act ("tap closeStartUp", "tap openVideo 0", "key escape");
		Assert.Equal ("closeVideoAnim", state);
		act ("tap openMenu", "key escape");
		Assert.Equal ("closeMenuAnim", state);
		Text toast = find ("toastText").GetComponent<Text> ();
		// The escape after 1.1 s only shows the toast. After 2.1 s more, the toast has hidden
		// itself. The next escape shows it again, and the one right after it quits.
		act ("wait 1.1", "key escape");
		Assert.True (toast.enabled);
		Assert.Equal ("Press again to exit", toast.text);
		act ("wait 2.1");
		Assert.False (toast.enabled);
		act ("key escape");
		Assert.True (toast.enabled && Engine.running);
		act ("key escape");
		Assert.False (Engine.running);
	}

	[Fact]
	public void menuLoadsTheFirstPageOfVideosIntoCards () {
		// One second lets the page request and the thumbnails arrive; the stub server pages by
		// two, so there are two cards, named by their index.
		act ("tap closeStartUp", "wait 1");
		Transform list = find ("scrollContent").transform;
		Assert.Equal (2, list.childCount);
		string[] titles = { "MEET ARAM FROM HATSIK [ENG]", "THIS IS HOW WE LIVE IN BAGHANIS [ARM]" };
		for (int i = 0; i < 2; i++) {
			VideoObject card = list.GetChild (i).GetComponent<VideoObject> ();
			Assert.Equal (i.ToString (), card.gameObject.name);
			Assert.Equal (titles [i], card.title.text);
			Assert.Equal (File.ReadAllBytes (Path.Combine (data, "thumbs", i + ".png")), card.videoImage.texture.bytes);
		}
	}

	[Fact]
	public void videoPageShowsItsVideoAndWhetherItIsDownloaded () {
		// A one-byte file is enough for video 1 to count as downloaded.
		File.WriteAllBytes (video (1), new byte[1]);
		// Each row holds the video id, the panel image's texture name, the title and the button
		// label; delete shows only with PLAY.
		var pages = new[] { (0, "levon", "MEET ARAM FROM HATSIK [ENG]", "DOWNLOAD"), (1, "baghnis", "THIS IS HOW WE LIVE IN BAGHANIS [ARM]", "PLAY"), (5, "baghnis", "THIS IS HOW WE LIVE IN BAGHANIS [ENG]", "DOWNLOAD") };
		foreach (var (id, texture, title, label) in pages) {
			act ("tap openVideo " + id);
			Assert.Equal (texture, panel.GetChild (0).GetComponent<RawImage> ().texture.name);
			Assert.Equal (title, panel.GetChild (2).GetComponent<Text> ().text);
			Assert.Equal (label, button);
			Assert.Equal (label == "PLAY", find ("delete").activeSelf);
		}
	}

	[Fact]
	public void downloadCanBeCancelledFailsWithoutAFileAndNeedsTheNetwork () {
		// While the download runs, the button reads CANCEL; at 8192 bytes a second the test
		// expects it finished within 1.5 s.
		act ("tap openVideo 1", "tap callDownload");
		Assert.Equal ("CANCEL", button);
		Assert.True (find ("dontLeaveText").activeSelf);
		act ("wait 1.5");
		Assert.Equal ("PLAY", button);
		Assert.True (find ("delete").activeSelf && !find ("dontLeaveText").activeSelf);
		Assert.Equal (File.ReadAllBytes (Path.Combine (data, "videos", "1.mp4")), File.ReadAllBytes (video (1)));

		// The second tap cancels, and no partial file is left.
		act ("tap openVideo 0", "tap callDownload", "tap callDownload", "wait 1");
		Assert.Equal ("DOWNLOAD", button);
		Assert.False (File.Exists (video (0)));

		string lacked = Path.Combine (data, "videos", "2.mp4");
		// With the file moved away, the server answers 404; finally puts the file back even when
		// an action fails.
		File.Move (lacked, lacked + ".away");
		try {
			act ("tap openVideo 2", "tap callDownload", "wait 0.5");
		} finally {
			File.Move (lacked + ".away", lacked);
		}
		Assert.Equal ("DOWNLOAD", button);
		Assert.False (File.Exists (video (2)));

		act ("offline", "tap openVideo 0", "tap callDownload", "wait 1");
		Assert.True (find ("connectText").activeSelf);
		Assert.Equal ("DOWNLOAD", button);
		Assert.False (File.Exists (video (0)));

		// Going offline mid-download and tapping again cancels without showing the connect text.
		act ("online", "tap callDownload", "offline", "tap callDownload", "wait 1");
		Assert.False (find ("connectText").activeSelf);
		Assert.Equal ("DOWNLOAD", button);
		Assert.False (File.Exists (video (0)));
		// Video 1 is on disk from the first part, so the tap plays it and loads the misc scene.
		act ("tap openVideo 1", "tap callDownload");
		Assert.Equal ("misc", Engine.scene);
	}

	void play (string choice) {
		// In the stub player, 2048 bytes play for 2048 / 1024 = 2 s, which the "wait 2.5" way out
		// outlasts.
		File.WriteAllBytes (video (0), new byte[2048]);
		act ("tap openVideo 0", "tap callDownload");
		Assert.Equal ("misc", Engine.scene);
		act ("tap " + choice);
	}

	[Fact]
	public void playLoadsTheDownloadedFileInTheChosenMode () {
		foreach (var (choice, cardboard) in new[] { ("onCardboard", true), ("onSmartPhone", false) }) {
			Program.start ();
			play (choice);
			Assert.Equal ("videoPlay", Engine.scene);
			Assert.Equal (ScreenOrientation.Landscape, Screen.orientation);
			MediaPlayerCtrl player = find ("mediaCtrl").GetComponent<MediaPlayerCtrl> ();
			Assert.Equal (video (0), player.file);
			Assert.Equal ("PLAYING", player.state);
			Assert.Equal (cardboard, find ("cardBoard").GetComponent<Cardboard> ().VRModeEnabled);
		}
	}

	[Fact]
	public void leavingThePlayerReturnsToTheVideosPage () {
		// Three ways out: play to the end, press the viewer's back button, or press escape twice,
		// where the first escape stays in the player.
		var ways = new Action[] {
			() => act ("wait 2.5"),
			() => act ("back"),
			() => {
				act ("key escape");
				Assert.Equal ("videoPlay", Engine.scene);
				act ("key escape");
			}
		};
		foreach (Action leave in ways) {
			play ("onSmartPhone");
			leave ();
			Assert.Equal ("menuMat", Engine.scene);
			Assert.Equal (ScreenOrientation.Portrait, Screen.orientation);
			// The menu comes back on the played video's page, showing PLAY.
			Assert.Equal ("openPage", state);
			Assert.Equal ("MEET ARAM FROM HATSIK [ENG]", panel.GetChild (2).GetComponent<Text> ().text);
			Assert.Equal ("PLAY", button);
		}
	}

	[Fact]
	public void deleteRemovesTheFile () {
		File.WriteAllBytes (video (0), new byte[1]);
		act ("tap openVideo 0", "tap deleteVideo");
		Assert.False (File.Exists (video (0)));
		Assert.Equal ("DOWNLOAD", button);
		Assert.False (find ("delete").activeSelf);
	}

	[Fact]
	public void formsRefuseAnEmptyFieldThenPostAndResetOnClose () {
		// Each row holds the send method, the canvas prefix, the server's record kind and the
		// posted keys in input order.
		var forms = new[] {
			("sendStory", "story", "submits", new[] { "name_submit", "surname_submit", "contact_me_submit", "my_story_submit" }),
			("sendContact", "contact", "contacts", new[] { "name", "surname", "email", "message_contact" }),
			("sendSupport", "support", "supports", new[] { "name", "surname", "country", "city", "delivery_address", "zip_code" })
		};
		foreach (var (send, form, kind, keys) in forms) {
			GameObject canvas = find (form + "Canvas");
			InputField[] inputs = canvas.GetComponentsInChildren<InputField> ();
			string records = Path.Combine (data, kind + ".jsonl");
			// All fields but the last are filled, so the send must show the error Text at child 2
			// and post nothing.
			for (int i = 0; i < keys.Length - 1; i++) act ("type " + inputs [i].gameObject.name + " " + keys [i] + " typed");
			act ("tap " + send + " " + form + "Canvas", "wait 0.5");
			Assert.True (canvas.transform.GetChild (2).GetComponent<Text> ().enabled);
			Assert.False (File.Exists (records));

			act ("type " + inputs [keys.Length - 1].gameObject.name + " " + keys [keys.Length - 1] + " typed", "tap " + send + " " + form + "Canvas", "wait 0.5");
			// There is a single record, since the file was emptied when the server started and
			// only this test posts.
			var record = JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllLines (records).Single ());
			Assert.Equal (keys.ToDictionary (k => k, k => k + " typed"), record);
			Assert.True (find (form + "Thanks").activeSelf && !canvas.activeSelf);

			// closeMenu resets the form: the canvas is shown again, the thanks object is hidden
			// and the fields are empty.
			act ("tap closeMenu");
			Assert.True (canvas.activeSelf && !find (form + "Thanks").activeSelf);
			Assert.All (inputs, input => Assert.Equal ("", input.text));
		}
		act ("type storyName Ann", "tap CancelButton storyCanvas");
		Assert.Equal ("", find ("storyName").GetComponent<InputField> ().text);
		Assert.Equal ("closeMenuAnim", state);
	}

	[Fact]
	public void facebookPageOpensAndTextBoxesClearAndShow () {
		var output = new StringWriter ();
		TextWriter console = Console.Out;
		// Application.OpenURL writes "open " and the address to Console.Out, which is captured
		// here and restored before the assert.
		Console.SetOut (output);
		act ("tap openFB");
		Console.SetOut (console);
		Assert.Contains ("https://www.facebook.com/example-page", output.ToString ());

		Text text = find ("connectText").GetComponent<Text> ();
		// disableText hides and empties the Text; enableText shows it again.
		act ("tap disableText connectText");
		Assert.False (text.enabled);
		Assert.Equal ("", text.text);
		act ("tap enableText connectText");
		Assert.True (text.enabled);
	}
}
