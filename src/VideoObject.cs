/*
 * Fills a video card's text fields from its public strings and fetches its two images by URL.
 * Create should be called after those strings are set: the texts appear at once, and each image
 * appears whenever its own request finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VideoObject : MonoBehaviour {

    public RawImage videoImage, profilePic;
    public Button playButton;
    public Text title, info, authorName;

    public string videoImageURL, titleText, authorNameText, infoText, profilePicURL;
    // Use this for initialization
    void Start () {
    
    }

	// Update is called once per frame
	void Update () {
        
	}
    public void Create() {
        // The two downloads run as separate coroutines, so either image may arrive first.
        StartCoroutine(DownloadVideoImage(videoImageURL));
        StartCoroutine(DownloadProfilePic(profilePicURL));
        title.text = titleText;
        info.text = infoText;
        authorName.text = authorNameText;
    }
    public IEnumerator DownloadVideoImage(string url)
    {
        WWW www = new WWW(url);
        // Yielding the request suspends the coroutine until the download completes.
        yield return www;
        videoImage.texture = www.texture;
        www.Dispose();
        www = null;
    }
    public IEnumerator DownloadProfilePic(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        profilePic.texture = www.texture;
        www.Dispose();
        www = null;
    }
}
