using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Drives one card's button through DOWNLOAD, CANCEL and PLAY. downloadStatusText doubles as the
/// state, so its exact strings are compared in callDownload.
/// </summary>
public class VideoDownloader : MonoBehaviour {

  private string videoURL; //Local path of the video

  public Text text; //Button Text (DOWNLOAD, CANCEL, PLAY)

  private bool downloaded = false; //To determine whether the video is downloaded or not

  public GameObject videoObject;
  public Image downloadSpin; //Download Spinner
  private float progressNum = 0f; //Download Progress

  public Texture2D playTexture; //Texture for the play button
  public RawImage downloadButton; //Button that changes it's picture between "play" and "download"
  public Texture2D downloadTexture; //Texture for the download button picture

  public GameObject delete;

  public Texture2D cancelTexture; //Texture for the download button when downloading

  private WWW www; //Active download request

  public GameObject connectText; //Show the text HOWTO_CONNECT if there's no connection
  public GameObject dontLeaveText; //Show the text DONT_LEAVE when downloading

  private string progress = string.Empty;
  private string url = "http://videos.example/sample/vid.mp4"; //URL(location) of the file online

  private string downloadStatusText = "DOWNLOAD \n 113Mb"; //Text value of the button

  /// <summary>
  /// -1 means no download has been started yet.
  /// </summary>
  public static int currentDownloadIndex = -1;//current downloadindex in download meny

  void Start () {
    // Keeps the screen on so a long download is not stopped by the device sleeping.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    // The local file name is built from currentPlayButtonIndex. downloadVideo and
    // setDownloadStatus build the same path, so all three must stay in step.
    videoURL = Application.persistentDataPath + "/360video_" + menuButtonController.currentPlayButtonIndex.ToString() + ".mp4";
    nameContainer.videoName = videoURL;

  }

  void Awake() {

  }

  void Update () {

    // Rewritten every frame, so change downloadStatusText rather than text.text.
    text.text = downloadStatusText;

    downloadSpin.fillAmount = progressNum;
  }

  IEnumerator downloadVideo () {

    currentDownloadIndex = menuButtonController.video_id;
    url = "http://media.example/videos/" + menuButtonController.video_id + ".mp4";
  www = new WWW (url);

  Debug.Log("AP");
    while (!www.isDone) {
      progressNum = www.progress;

      // Set on every frame of the transfer. Once the label reads CANCEL, the next tap in
      // callDownload cancels instead of starting a second coroutine.
      dontLeaveText.SetActive(true);

      downloadButton.texture = cancelTexture;
      downloadStatusText = "CANCEL";
      yield return null;
    }

    // On failure the button goes back to DOWNLOAD and nothing is written to disk.
    if (!string.IsNullOrEmpty(www.error)) {
      dontLeaveText.SetActive(false);
      downloadStatusText = "DOWNLOAD";
      downloadButton.texture = downloadTexture;
      progressNum = 0f;
      www.Dispose();
      www = null;
      yield break;
    }

    string fullPath = Application.persistentDataPath + "/360video_" + menuButtonController.currentPlayButtonIndex.ToString() + ".mp4";
    File.WriteAllBytes (fullPath, www.bytes);

    dontLeaveText.SetActive(false);

    videoURL = Application.persistentDataPath + "/360video_" + menuButtonController.currentPlayButtonIndex.ToString() + ".mp4";
    nameContainer.videoName = videoURL;
    downloaded = true;
    Debug.Log(url);
    downloadSpin.enabled = false;
    downloadButton.texture = playTexture;
    downloadStatusText = "PLAY";
    delete.SetActive(true);
  }

  public void callDownload () {
    if(!downloaded && downloadStatusText != "CANCEL" && Application.internetReachability != NetworkReachability.NotReachable) {
      StartCoroutine("downloadVideo");
      connectText.SetActive(false);
    }
    else if(!downloaded && downloadStatusText != "CANCEL") {
      connectText.SetActive(true);
    }
    else if(downloaded) {
      Application.LoadLevel("misc");
    }
    else if(downloadStatusText == "CANCEL") {
      cancelDownload();
    }
  }

  public void cancelDownload () {
    if(www != null) {
      dontLeaveText.SetActive(false);
      downloadStatusText = "DOWNLOAD";
      downloadButton.texture = downloadTexture;
      progressNum = 0f;
      // Stopping by name only works because the coroutine was started by its string name.
      StopCoroutine("downloadVideo");
      www.Dispose();
      www = null;
    }
  }

  /// <summary>
  /// Whether the file exists on disk decides the state, so a file saved in an earlier session shows
  /// PLAY.
  /// </summary>
  public void setDownloadStatus (int id) {
    videoURL = Application.persistentDataPath + "/360video_" + id.ToString() + ".mp4";
    nameContainer.videoName = videoURL;
    nameContainer.pageNum = id;

    if (File.Exists (nameContainer.videoName)) {
      downloaded = true;
      downloadSpin.enabled = false;
      downloadButton.texture = playTexture;
      downloadStatusText = "PLAY";
      delete.SetActive(true);//button
    }
    else {
      downloaded = false;
      downloadSpin.enabled = true;
      progressNum = 0f;
      downloadButton.texture = downloadTexture;
      downloadStatusText = "DOWNLOAD";
      delete.SetActive(false);//button
    }
  }

}
