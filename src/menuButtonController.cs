/*
 * Runs the app's main menu screen: it turns back-key presses, horizontal swipes and button
 * callbacks into Animator states, tracks which page is showing, and fills a scroll list from a
 * paged JSON video request. The isOnMainPage and isOnVideoPage flags, set by the open and close
 * handlers, decide what Escape does in Update: step back from the current page, or on the main
 * page show a toast and quit on a second press within one second. Start uses a PlayerPrefs key to
 * choose between the first-run tutorial and the menu list, jumps to a page index carried over in
 * nameContainer.pageNum, and starts the first list request. Three form handlers check required
 * child InputFields, post them with WWWForm in coroutines, then swap the form for a thank-you
 * panel; closeMenu later clears the first sent form it finds and shows it again. Opening a video
 * stores its index in static fields that setVideo and deleteVideo use to fill the video panel and
 * find the cached file.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class menuButtonController : MonoBehaviour {

	/// <summary>
	/// Every open and close handler plays its page transition on this Animator by state name, so
	/// the state names here must match the controller.
	/// </summary>
	public Animator menuAnim;
	float mousePos;
	/// <summary>
	/// Pointer x at the Fire1 press, compared with the x at release to classify a swipe.
	/// </summary>
	float lastPos;
	bool menuOpened = false;
	public Scrollbar scrollBar;
	public Image topImage;
	/// <summary>
	/// topImage's colour with alpha set to zero, built in Start.
	/// </summary>
	Vector4 targetColor;
	bool isMouseDown;
	public GameObject videoMenu;
	bool openedVideo = false;

	Vector3 finalPosOpen;
	Vector3 finalPosClose;
	bool closedVideo = false;
	public GameObject mainCanvas;


	public GameObject videoObjectPrefab;
	public GameObject scrollContent;
	bool allInstantiated = false;

	float lowerThreshold = 0.2f;
	float upperThreshold = 0.8f;

	/// <summary>
	/// Page number appended to the list query; Update compares page + 1 with lastPage.
	/// </summary>
	int page = 1;
	float anotherThreshold = 0.2f;
	/// <summary>
	/// Kept large until the first response replaces it with last_page, so Update cannot set
	/// stopLoading before any list has arrived.
	/// </summary>
	int lastPage = 100000;
	float newThreshold = 0.3f;

	/// <summary>
	/// Set when the response's next_page_url is null or the literal text "null".
	/// </summary>
	bool isLastPage = false;

	public GameObject firstList;
	public GameObject secondList;
	public GameObject thirdList;
	bool isDone = false;
	bool stopLoading = false;

	public VideoDownloader vid;

	/// <summary>
	/// Index of the last video opened through openVideo; -1 before any has been opened.
	/// </summary>
	public static int currentPlayButtonIndex = -1;


    public GameObject menuList;
	/// <summary>
	/// True only while the PlayerPrefs key is absent and closeStartUp has not run; while true,
	/// swipes page the tutorial instead of the menu.
	/// </summary>
	bool isFirstStartUp = false;
	public GameObject startUp;
	/// <summary>
	/// Tutorial page, kept between 1 and 3 by the swipe handling in Update.
	/// </summary>
	int startUpPage = 1;

    public Dropdown countryDropDown;
    /// <summary>
    /// Country names, each followed by its two-letter code in parentheses.
    /// </summary>
    public string[] countries = {"Afghanistan (AF)","Åland Islands (AX)","Albania (AL)","Algeria (DZ)","American Samoa (AS)","Andorra (AD)","Angola (AO)","Anguilla (AI)","Antarctica (AQ)","Antigua & Barbuda (AG)","Argentina (AR)","Armenia (AM)","Aruba (AW)","Ascension Island (AC)","Australia (AU)","Austria (AT)","Azerbaijan (AZ)","Bahamas (BS)","Bahrain (BH)","Bangladesh (BD)","Barbados (BB)","Belarus (BY)","Belgium (BE)","Belize (BZ)","Benin (BJ)","Bermuda (BM)","Bhutan (BT)","Bolivia (BO)","Bosnia & Herzegovina (BA)","Botswana (BW)","Brazil (BR)","British Indian Ocean Territory (IO)","British Virgin Islands (VG)","Brunei (BN)","Bulgaria (BG)","Burkina Faso (BF)","Burundi (BI)","Cambodia (KH)","Cameroon (CM)","Canada (CA)","Canary Islands (IC)","Cape Verde (CV)","Caribbean Netherlands (BQ)","Cayman Islands (KY)","Central African Republic (CF)","Ceuta & Melilla (EA)","Chad (TD)","Chile (CL)","China (CN)","Christmas Island (CX)","Cocos (Keeling) Islands (CC)","Colombia (CO)","Comoros (KM)","Congo - Brazzaville (CG)","Congo - Kinshasa (CD)","Cook Islands (CK)","Costa Rica (CR)","Côte d’Ivoire (CI)","Croatia (HR)","Cuba (CU)","Curaçao (CW)","Cyprus (CY)","Czech Republic (CZ)","Denmark (DK)","Diego Garcia (DG)","Djibouti (DJ)","Dominica (DM)","Dominican Republic (DO)","Ecuador (EC)","Egypt (EG)","El Salvador (SV)","Equatorial Guinea (GQ)","Eritrea (ER)","Estonia (EE)","Ethiopia (ET)","Falkland Islands (FK)","Faroe Islands (FO)","Fiji (FJ)","Finland (FI)","France (FR)","French Guiana (GF)","French Polynesia (PF)","French Southern Territories (TF)","Gabon (GA)","Gambia (GM)","Georgia (GE)","Germany (DE)","Ghana (GH)","Gibraltar (GI)","Greece (GR)","Greenland (GL)","Grenada (GD)","Guadeloupe (GP)","Guam (GU)","Guatemala (GT)","Guernsey (GG)","Guinea (GN)","Guinea-Bissau (GW)","Guyana (GY)","Haiti (HT)","Honduras (HN)","Hong Kong SAR China (HK)","Hungary (HU)","Iceland (IS)","India (IN)","Indonesia (ID)","Iran (IR)","Iraq (IQ)","Ireland (IE)","Isle of Man (IM)","Israel (IL)","Italy (IT)","Jamaica (JM)","Japan (JP)","Jersey (JE)","Jordan (JO)","Kazakhstan (KZ)","Kenya (KE)","Kiribati (KI)","Kosovo (XK)","Kuwait (KW)","Kyrgyzstan (KG)","Laos (LA)","Latvia (LV)","Lebanon (LB)","Lesotho (LS)","Liberia (LR)","Libya (LY)","Liechtenstein (LI)","Lithuania (LT)","Luxembourg (LU)","Macau SAR China (MO)","Macedonia (MK)","Madagascar (MG)","Malawi (MW)","Malaysia (MY)","Maldives (MV)","Mali (ML)","Malta (MT)","Marshall Islands (MH)","Martinique (MQ)","Mauritania (MR)","Mauritius (MU)","Mayotte (YT)","Mexico (MX)","Micronesia (FM)","Moldova (MD)","Monaco (MC)","Mongolia (MN)","Montenegro (ME)","Montserrat (MS)","Morocco (MA)","Mozambique (MZ)","Myanmar (Burma) (MM)","Namibia (NA)","Nauru (NR)","Nepal (NP)","Netherlands (NL)","New Caledonia (NC)","New Zealand (NZ)","Nicaragua (NI)","Niger (NE)","Nigeria (NG)","Niue (NU)","Norfolk Island (NF)","North Korea (KP)","Northern Mariana Islands (MP)","Norway (NO)","Oman (OM)","Pakistan (PK)","Palau (PW)","Palestinian Territories (PS)","Panama (PA)","Papua New Guinea (PG)","Paraguay (PY)","Peru (PE)","Philippines (PH)","Pitcairn Islands (PN)","Poland (PL)","Portugal (PT)","Puerto Rico (PR)","Qatar (QA)","Réunion (RE)","Romania (RO)","Russia (RU)","Rwanda (RW)","Samoa (WS)","San Marino (SM)","São Tomé & Príncipe (ST)","Saudi Arabia (SA)","Senegal (SN)","Serbia (RS)","Seychelles (SC)","Sierra Leone (SL)","Singapore (SG)","Sint Maarten (SX)","Slovakia (SK)","Slovenia (SI)","Solomon Islands (SB)","Somalia (SO)","South Africa (ZA)","South Georgia & South Sandwich Islands (GS)","South Korea (KR)","South Sudan (SS)","Spain (ES)","Sri Lanka (LK)","St. Barthélemy (BL)","St. Helena (SH)","St. Kitts & Nevis (KN)","St. Lucia (LC)","St. Martin (MF)","St. Pierre & Miquelon (PM)","St. Vincent & Grenadines (VC)","Sudan (SD)","Suriname (SR)","Svalbard & Jan Mayen (SJ)","Swaziland (SZ)","Sweden (SE)","Switzerland (CH)","Syria (SY)","Taiwan (TW)","Tajikistan (TJ)","Tanzania (TZ)","Thailand (TH)","Timor-Leste (TL)","Togo (TG)","Tokelau (TK)","Tonga (TO)","Trinidad & Tobago (TT)","Tristan da Cunha (TA)","Tunisia (TN)","Turkey (TR)","Turkmenistan (TM)","Turks & Caicos Islands (TC)","Tuvalu (TV)","U.S. Outlying Islands (UM)","U.S. Virgin Islands (VI)","Uganda (UG)","Ukraine (UA)","United Arab Emirates (AE)","United Kingdom (GB)","United States (US)","Uruguay (UY)","Uzbekistan (UZ)","Vanuatu (VU)","Vatican City (VA)","Venezuela (VE)","Vietnam (VN)","Wallis & Futuna (WF)","Western Sahara (EH)","Yemen (YE)","Zambia (ZM)","Zimbabwe (ZW)"};
    public GameObject toDestroy;

	public GameObject bulletPoints;

    //control which page you are currently on
    bool isOnMainPage = true;

    public ShowToast toast;
    /// <summary>
    /// Time.time of the last "press again" toast; Update quits only if Escape comes again within
    /// one second of it.
    /// </summary>
    float exitTimer = 0f;
    bool isOnVideoPage = false;

    //controll web links
    public GameObject contactCanvas;
    public GameObject supportCanvas;
    public GameObject storyCanvas;

    public GameObject contactThanks;
    public GameObject supportThanks;
    public GameObject storyThanks;

    /// <summary>
    /// Set by the submit coroutines once their request completes and cleared by closeMenu after it
    /// resets that form.
    /// </summary>
    bool sentContact = false;
    bool sentSupport = false;
    bool sentStory = false;

    public Texture2D levon;
    public Texture2D baghnis;

    /// <summary>
    /// setVideo expects child 0 to hold a RawImage, child 2 the title Text and child 3 the
    /// description Text.
    /// </summary>
    public GameObject videoPanel;
 
	// Use this for initialization
void Start () {

        // The menu list shows at once when the tutorial was dismissed before; else closeStartUp turns it on.
        menuList.SetActive(PlayerPrefs.HasKey("isFirstStartUp"));

		// Copies the current RGB of topImage but sets alpha to zero.
		targetColor = new Vector4 (topImage.color.r,topImage.color.g,topImage.color.b,0f);
			


		finalPosOpen = new Vector3 (0, 0, 0);
		finalPosClose = new Vector3 (1080, 0, 0);

		foreach (CanvasRenderer c in mainCanvas.GetComponentsInChildren<CanvasRenderer> ()) {
		}


		// A missing key means the tutorial has never been dismissed, since closeStartUp is what
		// writes it.
		if (!PlayerPrefs.HasKey ("isFirstStartUp")) {
			isFirstStartUp = true;
		}

		
		// pageNum stays -1 unless something has set it, so this opens a video page straight away
		// only when an index was carried over.
		if (nameContainer.pageNum != -1) {
			openPageNumber (nameContainer.pageNum);
		}

		// Starts the first list request; the coroutine fills the scroll list when the response
		// arrives.
		StartCoroutine (getVideoList ("https://storyportal.example/api/videos?page=" + page));



}
	

	// Update is called once per frame
	void Update () {

		//check exit
		if (Input.GetKeyUp(KeyCode.Escape)  && !isOnMainPage) {

			// Escape off the main page goes back one level: from a video page to the list,
			// otherwise out of the menu.
			if (isOnVideoPage) {
				closeVideo ();
			} else {

				closeMenu ();

			}
			return;
		} else if (Input.GetKeyUp (KeyCode.Escape)) {

				// Example: Escape at 10.0 s shows the toast and stores 10.0; Escape at 10.6 gives
				// 0.6, not above 1, so the app quits; Escape at 11.5 instead would give 1.5 and
				// show the toast again.
				if (Time.time - exitTimer > 1) {
					toast.dispToast ("Press again to exit");
					exitTimer = Time.time;
				} else {
					Application.Quit ();
				}

		}

		// Reactivated on every frame while the tutorial is pending, so it stays visible until
		// closeStartUp clears the flag.
		if (isFirstStartUp) {
			bulletPoints.SetActive (true);
			startUp.SetActive (true);
		}
		
		// The press only records the start x and returns; the swipe is judged on a later frame
		// when Fire1 is released.
		if (Input.GetButtonDown ("Fire1")) {
			isMouseDown = true;
			lastPos = Input.mousePosition.x;
			return;
		} else if (Input.GetButtonUp ("Fire1")) {
			int direction = getScrollDirection (lastPos, Input.mousePosition.x);
			isMouseDown = false;



			if (isFirstStartUp) {
				direction = getScrollDirection (lastPos, Input.mousePosition.x);

				// Direction 1 means the pointer moved left by more than 300 pixels; for example, a
				// press at 800 and release at 400 gives 400, so page 1 plays swipeTo2 and becomes
				// page 2.
				if (direction == 1) {

					if (startUpPage == 1) {
						menuAnim.Play ("swipeTo2");
					} else if (startUpPage == 2) {
						menuAnim.Play ("swipeTo3");
					}

					// Clamps at 3 so extra forward swipes on the last tutorial page do nothing.
					if (startUpPage < 3) {
						startUpPage++;
					}

				} else if (direction == -1){

					if (startUpPage == 2) {
						menuAnim.Play ("swipeBackTo1");
					} else if (startUpPage == 3) {
						menuAnim.Play ("swipeBackTo2");
					}

					// Clamps at 1 so backward swipes on the first page do nothing.
					if (startUpPage > 1) {
						startUpPage--;
					}
				}
				// Skips the page-limit check on frames where a tutorial swipe was handled.
				return;
			}
		}
		// With page 1 and a last_page of 1, 2 > 1 sets stopLoading.
		if (page + 1 > lastPage) {
			stopLoading = true;
		}

	}
	
	public void openMenu() {

        isOnMainPage = false;
		menuOpened = true;
        
		menuAnim.Play("openMenuAnim");
	}

	/// <summary>
	/// Returns to the main page and, because of the else-if chain, resets only the first of the
	/// contact, support and story forms whose sent flag is set.
	/// </summary>
	public void closeMenu() {

        isOnMainPage = true;
		menuOpened = false;
		menuAnim.Play ("closeMenuAnim");

        if(sentContact)
        {
            // Empties every InputField under the form so it reopens blank, then shows the form and
            // hides its thank-you panel.
            InputField[] inputs = contactCanvas.GetComponentsInChildren<InputField>();

            foreach(InputField input in inputs)
            {
                input.text = string.Empty;
            }

            sentContact = false;
            contactCanvas.SetActive(true);
            contactThanks.SetActive(false);

        }
        else if(sentSupport)
        {
            InputField[] inputs = supportCanvas.GetComponentsInChildren<InputField>();

            foreach (InputField input in inputs)
            {
                input.text = string.Empty;
            }

            sentSupport = false;
            supportCanvas.SetActive(true);
            supportThanks.SetActive(false);
        }
        else if(sentStory)
        {
            isOnMainPage = true;


            InputField[] inputs = storyCanvas.GetComponentsInChildren<InputField>();

			foreach (InputField input in inputs)
            {
                input.text = string.Empty;
            }

            sentStory = false;
            storyCanvas.SetActive(true);
            storyThanks.SetActive(false);
        }

        
	}

    /// <summary>
    /// Called with a list index: refreshes the downloader's state for that index, records it as the
    /// current play button, plays the video page animation and fills the panel through setVideo.
    /// </summary>
    public void openVideo(int id)
    {
        isOnVideoPage = true;
        isOnMainPage = false;
        vid.setDownloadStatus(id);

		currentPlayButtonIndex = id;

        menuAnim.Play("openVideoAnim");
        openedVideo = true;

		StartCoroutine (setVideo (id));
    }

	/// <summary>
	/// Cancels any download running for another index, clears the downloader's current index, waits
	/// one frame end, then writes the chosen video's texture and texts into videoPanel.
	/// </summary>
	IEnumerator setVideo (int id) {

		//stop the current coroutine
		if (VideoDownloader.currentDownloadIndex != id) {
			// Only a download for a different index is cancelled; reopening the same index leaves
			// it running.
			vid.cancelDownload();
		}

		VideoDownloader.currentDownloadIndex = -1;
		yield return new WaitForEndOfFrame();

		// Index 0 and 1 get their own content; any other value, including negatives, falls to the
		// last branch with video_id 2, so id 5 shows the third entry.
		if (id == 0) {

			video_id = 0;
			videoPanel.transform.GetChild(0).GetComponent<RawImage>().texture = levon;
			videoPanel.transform.GetChild(2).GetComponent<Text>().text = "MEET ARAM FROM HATSIK [ENG]";
			videoPanel.transform.GetChild(3).GetComponent<Text>().text = "In many parts of the world children are deprived of education and development opportunities and survive in an environment unfit for living. Like here in Hatsik, Armenia… Meet Aram - he lives with his brother and grandmother with lack of electricity, drinking water and heat.";
		} else if (id == 1) {

			video_id = 1;
			videoPanel.transform.GetChild(0).GetComponent<RawImage>().texture = baghnis;
			videoPanel.transform.GetChild(2).GetComponent<Text>().text = "THIS IS HOW WE LIVE IN BAGHANIS [ARM]";
			videoPanel.transform.GetChild(3).GetComponent<Text>().text = "The story of a man from Baghanis, one of the most dangerous border villages in Tavush Region, Armenia. Despite these conditions, his advice is never leave your homeland";
		} else {
			
			video_id = 2;
			videoPanel.transform.GetChild(0).GetComponent<RawImage>().texture = baghnis;
			videoPanel.transform.GetChild(2).GetComponent<Text>().text = "THIS IS HOW WE LIVE IN BAGHANIS [ENG]";
			videoPanel.transform.GetChild(3).GetComponent<Text>().text = "The story of a man from Baghanis, one of the most dangerous border villages in Tavush Region, Armenia. Despite these conditions, his advice is never leave your homeland";
		}

	}


    /// <summary>
    /// Leaves the video page; the next Escape on the main page arms the quit toast.
    /// </summary>
    public void closeVideo()
    {
        isOnVideoPage = false;
        isOnMainPage = true;
        closedVideo = true;
        menuAnim.Play("closeVideoAnim");
    }

    public void openSubmitFromMenu()
    {
        isOnMainPage = false;
        menuAnim.Play("openSubmitFromMenu");
    }

    /// <summary>
    /// Ends the tutorial: hides it, shows the menu list and writes the PlayerPrefs key so Start
    /// skips the tutorial on later launches.
    /// </summary>
    public void closeStartUp()
    {
        isOnMainPage = true;
        startUp.SetActive(false);
        menuList.SetActive(true);
        isFirstStartUp = false;
        PlayerPrefs.SetInt("isFirstStartUp", 1);
		bulletPoints.SetActive (false);
    }

    public void openAboutUs()
    {
        isOnMainPage = false;
        menuAnim.Play("openAboutUs");
    }

    public void closeAboutUs()
    {
        isOnMainPage = true;
        menuAnim.Play("closeAboutUs");
    }

    public void openFaq()
    {
        isOnMainPage = false;
        menuAnim.Play("openFaq");
    }

    public void closeFaq()
    {
        isOnMainPage = true;
        menuAnim.Play("closeFaq");
    }

    public void openSupport()
    {
        isOnMainPage = false;
        menuAnim.Play("openSupport");
    }

    public void closeSupport()
    {
        isOnMainPage = true;
        menuAnim.Play("closeSupport");
    }

    public void openSubmit()
    {
        isOnMainPage = false;
        menuAnim.Play("openSubmit");
    }

    public void closeSubmit()
    {
        isOnMainPage = true;
        menuAnim.Play("closeSubmit");
    }

    public void openContact()
    {
        isOnMainPage = false;
        menuAnim.Play("openContact");
    }
    public void closeContact()
    {
        isOnMainPage = true;
        menuAnim.Play("openAboutUs");
    }

    /// <summary>
    /// Empties every InputField under the given form, returns to the main page and plays the
    /// menu-close animation.
    /// </summary>
    public void CancelButton(GameObject g)
    {
        isOnMainPage = true;

        InputField[] inputs = g.GetComponentsInChildren<InputField>();

        foreach (InputField input in inputs)
        {
            input.text = string.Empty;
        }

        menuAnim.Play("closeMenuAnim");
    }

	/// <summary>
	/// Same steps as openVideo but with the openPage animation, and without updating
	/// currentPlayButtonIndex or openedVideo; Start calls it for a carried-over index.
	/// </summary>
	public void openPageNumber(int num)
	{
		isOnVideoPage = true;
		isOnMainPage = false;
		vid.setDownloadStatus(num);
		menuAnim.Play("openPage");
		StartCoroutine (setVideo (num));
	}

    /// <summary>
    /// Expects the form's children at indices 4, 6, 8 and 10 to be InputFields and child 2 a Text
    /// used as the error line; if any field is empty it shows that line and sends nothing.
    /// </summary>
    public void sendStory(GameObject g)
    {
        string name = string.Empty;
        string lastName;
        string contact;
        string story;

        if (g.transform.GetChild(4).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(6).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(8).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(10).GetComponent<InputField>().text == string.Empty)
        {
            g.transform.GetChild(2).GetComponent<Text>().enabled = true;
            return;
        }
        else
        {
            name = g.transform.GetChild(4).GetComponent<InputField>().text;
            lastName = g.transform.GetChild(6).GetComponent<InputField>().text;
            contact = g.transform.GetChild(8).GetComponent<InputField>().text;
            story = g.transform.GetChild(10).GetComponent<InputField>().text;

            g.transform.GetChild(2).GetComponent<Text>().enabled = false;
        }

        // Reached only when all four fields are filled; the error line has already been hidden.
        StartCoroutine(submitRequest(name, lastName, contact, story));
    }

    /// <summary>
    /// Same child layout and empty-field rule as sendStory, but posts to the contact endpoint.
    /// </summary>
    public void sendContact(GameObject g)
    {
        if (g.transform.GetChild(4).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(6).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(8).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(10).GetComponent<InputField>().text == string.Empty)
        {
            g.transform.GetChild(2).GetComponent<Text>().enabled = true;
            return;
        }

        string name = g.transform.GetChild(4).GetComponent<InputField>().text;
        string lastName = g.transform.GetChild(6).GetComponent<InputField>().text;
        string contact = g.transform.GetChild(8).GetComponent<InputField>().text;
        string story = g.transform.GetChild(10).GetComponent<InputField>().text;

        g.transform.GetChild(2).GetComponent<Text>().enabled = false;

        StartCoroutine(submitContact(name, lastName, contact, story));
    }

    /// <summary>
    /// Needs six filled InputFields at children 4, 6, 8, 10, 12 and 14; any empty one shows the
    /// error Text at child 2 and stops.
    /// </summary>
    public void sendSupport (GameObject g)
    {
        if (g.transform.GetChild(4).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(6).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(8).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(10).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(12).GetComponent<InputField>().text == string.Empty || g.transform.GetChild(14).GetComponent<InputField>().text == string.Empty)
        {
            g.transform.GetChild(2).GetComponent<Text>().enabled = true;
            return;
        }

        string name = g.transform.GetChild(4).GetComponent<InputField>().text;
        string lastName = g.transform.GetChild(6).GetComponent<InputField>().text;
        string country = g.transform.GetChild(8).GetComponent<InputField>().text;
        string city = g.transform.GetChild(10).GetComponent<InputField>().text;
        string address = g.transform.GetChild(12).GetComponent<InputField>().text;
        string zipcode = g.transform.GetChild(14).GetComponent<InputField>().text;

        g.transform.GetChild(2).GetComponent<Text>().enabled = false;

        StartCoroutine(submitSupport(name, lastName, country, city, address, zipcode));
    }


    /// <summary>
    /// Returns 1 when the pointer moved left by more than 300 pixels, -1 when it moved right by
    /// more than 300, else 0; a move of exactly 300 counts as 0.
    /// </summary>
    int getScrollDirection(float lastPos, float mousePos)
	{
		if (lastPos - mousePos > 300) {
			return 1;
		} else if (lastPos - mousePos < -300) {
				return -1;
		}

		return 0;
	}
		
	/// <summary>
	/// Yielding the WWW suspends the coroutine until the response arrives, then parses it into
	/// videoList and builds one list entry per video.
	/// </summary>
	IEnumerator getVideoList (string apiUrl)
	{
		WWW www = new WWW (apiUrl);

		yield return www;

		videoList listOfVideos = JsonUtility.FromJson<videoList>(www.text);

		// Stored for the page-limit check in Update.
		lastPage = listOfVideos.last_page;

		if (listOfVideos.next_page_url == null || listOfVideos.next_page_url == "null") {
			isLastPage = true;
		}

		int i = 0;


		// Each entry is a new prefab parented to scrollContent and named by its position in this
		// response (0, 1, 2, ...); the same thumb URL fills both image fields before Create is
		// called.
		foreach (Video v in listOfVideos.data) {
			GameObject tmp = Instantiate (videoObjectPrefab);
			tmp.transform.SetParent (scrollContent.transform);
			tmp.name = (i++).ToString();
			VideoObject tmpScript = tmp.GetComponent<VideoObject> ();
			tmpScript.videoImageURL = v.images.thumb;
			tmpScript.profilePicURL = v.images.thumb;
			tmpScript.titleText = v.title;
			tmpScript.infoText = "12:00 | 300";
			tmpScript.authorNameText = "Sample Author";
			tmpScript.Create ();
		}
	}

    /// <summary>
    /// Posts the four story fields under the server's form names; once the request completes, the
    /// form is hidden, its thank-you panel shown and sentStory set for closeMenu to undo.
    /// </summary>
    IEnumerator submitRequest(string name, string surname, string contact, string story)
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("name_submit", name);
        wForm.AddField("surname_submit", surname);
        wForm.AddField("contact_me_submit", contact);
        wForm.AddField("my_story_submit", story);

        WWW www = new WWW("https://storyportal.example/api/submits", wForm);

        yield return www;

        sentStory = true;
        storyCanvas.SetActive(false);
        storyThanks.SetActive(true);
    }

    /// <summary>
    /// Posts the contact fields, sending the contact value as email and the story text as
    /// message_contact, then swaps in the thank-you panel as submitRequest does.
    /// </summary>
    IEnumerator submitContact(string name, string surname, string contact, string story)
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("name", name);
        wForm.AddField("surname", surname);
        wForm.AddField("email", contact);
        wForm.AddField("message_contact", story);

        WWW www = new WWW("https://storyportal.example/api/contacts", wForm);

        yield return www;

        sentContact = true;
        contactCanvas.SetActive(false);
        contactThanks.SetActive(true);
    }

    /// <summary>
    /// Posts the six support fields, with the address under delivery_address and the zip code under
    /// zip_code, then swaps in the thank-you panel.
    /// </summary>
    IEnumerator submitSupport(string name, string surname, string country, string city, string address, string zipcode)
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("name", name);
        wForm.AddField("surname", surname);
        wForm.AddField("country", country);
        wForm.AddField("city", city);
        wForm.AddField("delivery_address", address);
        wForm.AddField("zip_code", zipcode);

        WWW www = new WWW("https://storyportal.example/api/supports", wForm);

        yield return www;

        sentSupport = true;
        supportCanvas.SetActive(false);
        supportThanks.SetActive(true);
    }

/// <summary>
/// Deletes the cached file named from the static video_id that setVideo last set, then lets the
/// downloader refresh its state for that index.
/// </summary>
public void deleteVideo(){
		File.Delete(Application.persistentDataPath+"/360video_" + video_id.ToString () + ".mp4");
		vid.setDownloadStatus (video_id);
	}

	/// <summary>
	/// Opens an external page in the system browser.
	/// </summary>
	public void openFB()
	{
		Application.OpenURL ("https://www.facebook.com/example-page");
	}

	/// <summary>
	/// Swaps the first and third children of scrollContent: with children A, B, C, moving A last
	/// gives B, C, A, and moving C first gives C, B, A.
	/// </summary>
	void swapLists()
	{
		Transform firstList = scrollContent.transform.GetChild (0);
		Transform thirdList = scrollContent.transform.GetChild (2);

		firstList.SetAsLastSibling ();
		thirdList.SetAsFirstSibling ();
	}

	/// <summary>
	/// -1 until setVideo assigns 0, 1 or 2; deleteVideo builds the file name from it.
	/// </summary>
	public static int video_id = -1;
}
