/*
 * Runs the main menu scene: a main screen, a truck picker and a paged level list, switched by
 * activating button groups and moving the main camera with iTween. Start routes every collider in
 * allColliders to processButtonsDown and processButtonsUp, and every popup collider to the popup
 * handlers, so all input arrives as ObserverCollider touch events matched by collider name or tag.
 * The chosen truck index lives in selectedCar and in the PlayerPrefs key selectedcar. The chosen
 * level goes into the static selectedLevel, which scripts in the loaded scene such as test read.
 * isLoading is set just before a level loads and cleared in Awake and at the end of showLevels;
 * while it is set, Update ignores Escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class menu: MonoBehaviour {

	/*Colliders*/
	public ObserverCollider[] allColliders;
	/// <summary>
	/// Touch sources for the exit popup only; allColliders are disabled while that popup is open so
	/// the menu buttons underneath cannot react.
	/// </summary>
	public ObserverCollider[] popupColliders;

	/// <summary>
	/// Camera targets for each truck, indexed by selectedCar; the Next and Prev handlers keep
	/// selectedCar between 0 and Length-1 of this array.
	/// </summary>
	public Transform[] truckPos;
	public GameObject objSound;
	public GameObject btnMenu;
	public GameObject btnTruckSel;
	public GameObject btnLevels;
	public GameObject popupLoading;
	public GameObject goLevelTitle;
	public GameObject popupExit;
	public Material soundOn;
	public Material soundOff;
	public AudioSource auClick;
	public AudioSource auWhoosh;
	private int selectedCar;
	public Transform mainCamPos;
	/// <summary>
	/// Static so it outlives the scene change; it is set from the tapped level tile's name and read
	/// after LoadLevel.
	/// </summary>
	public static int selectedLevel;

	public Camera camGUI;
	/// <summary>
	/// Page indices for the level list: nextPage is the page being shown, and currPage is the page
	/// that slides out on the last Next or Prev.
	/// </summary>
	private int currPage;
	private int nextPage;
	/// <summary>
	/// Horizontal spacing between level pages in local units; gotoLevels places the pages at 0, 30
	/// and 60, and the slide tweens move by multiples of it.
	/// </summary>
	private int pageMoveDist = 30;
	public GameObject[] levelPages;
	public GameObject[] levels;
	public Transform trbtnLevelsBack;
	public Transform trbtnLevelsNext;
	public Transform trbtnLevelsPrev;
	private bool blnSound;
	public static bool isLoading;

	void Awake() {
		// Resets the time scale in case the previous scene left the game paused, and the loading
		// flag that a level pick left set.
		Time.timeScale = 1;
		isLoading = false;
		// Read here and again in Start, which also supplies the default when the key is missing.
		selectedCar = PlayerPrefs.GetInt("selectedcar");
		// A missing entry for level 0 of truck 0 is taken as no saved data, so
		// Common.savePlayerData runs before getPlayerData loads it.
		if( !PlayerPrefs.HasKey("level0player0locked")) {
			Common.savePlayerData();
		}
		Common.getPlayerData();
	}

	// Use this for initialization
	void Start () {
		Common.showBannerAds();
		foreach(ObserverCollider o in allColliders) {
			o.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			o.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		foreach(ObserverCollider o in popupColliders) {
			o.TouchDown += new ObserverColliderTouchEventHandler(popupButtonsDown);
			o.TouchUp += new ObserverColliderTouchEventHandler(popupButtonsUp);
		}
		// When gameplay.isShowLevels is set, the menu opens straight on the level list instead of
		// the main screen.
		if( gameplay.isShowLevels ) {
			StartCoroutine("showLevels");
		}

		// On first launch sound defaults to on; the stored 1 or 0 drives both the listener volume
		// and the speaker icon material.
		if( !PlayerPrefs.HasKey("GameSound")) {
			PlayerPrefs.SetInt("GameSound",1);
		}

		blnSound = PlayerPrefs.GetInt("GameSound") == 1;
		if( blnSound ) {
			objSound.GetComponent<Renderer>().material = soundOn;
			AudioListener.volume = 1.0f;
		} else {
			objSound.GetComponent<Renderer>().material = soundOff;
			AudioListener.volume = 0.0f;
		}

		// When the key is missing, selectedcar is set to 0 and written back so later reads find
		// it.
		if( PlayerPrefs.HasKey("selectedcar") ) {
			selectedCar = PlayerPrefs.GetInt("selectedcar");
		} else {
			selectedCar = 0;
			PlayerPrefs.SetInt("selectedcar",0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( isLoading ) {
			return;
		}

		// Once per press, so the ad call and popup do not repeat while the key is held.
		if( Input.GetKeyDown(KeyCode.Escape)) {
			Common.showFullscreenAds("exit");
			popupExit.SetActive(true);
			// Menu buttons are switched off behind the popup; btnExitNo in popupButtonsUp switches
			// them back on.
			Common.EnableColliders(false,allColliders);
		}
	}

	public void popupButtonsDown(ObserverTouch source){
	}
	public void popupButtonsUp(ObserverTouch source){
		// Only btnExitNo and btnExitYes react; other popup colliders do nothing.
		var name = source.TouchCollider.name;

		if( name == "btnExitNo") {
			auClick.Play();
			popupExit.SetActive(false);
			Common.EnableColliders(true,allColliders);
		} else if( name == "btnExitYes" ) {
			auClick.Play();
			Application.Quit();
		}
	}

	public void processButtonsDown( ObserverTouch source ) {
		var name = source.TouchCollider.name;
		var tag = source.TouchCollider.tag;
		GameObject obj = source.TouchCollider.gameObject;

		// Press feedback: each control shrinks slightly and processButtonsUp restores a larger
		// scale, for example btnPlay goes to 0.75 by 0.55 on press and 0.8 by 0.6 on release. The
		// tag test sits outside the name chain, so a level tile is handled whatever its name.
		if( tag == "level" ) {
			auClick.Play();
			Common.scaleAnim(obj,new Vector3(5.5f, 3.5f,1.0f),0.0f);
		}
		if( name == "btnPlay") {
			auClick.Play();
			Common.scaleAnim(obj,new Vector3(0.75f, 0.55f,1.0f),0.0f);
		} else if( name == "btnGo") {
			auClick.Play();
			Common.scaleAnim(obj,new Vector3(0.75f, 0.55f,1.0f),0.0f);
		} else if( name == "btnNext" ) {
			Common.scaleAnim(obj,new Vector3(4.5f, 4.5f,1.0f),0.0f);
		} else if( name == "btnPrev" ) {
			Common.scaleAnim(obj,new Vector3(4.5f, 4.5f,1.0f),0.0f);
		} else if( name == "btnBack" ) {
			auClick.Play();
			Common.scaleAnim(obj,new Vector3(4.5f, 2.5f,1.0f),0.0f);
		} else if( name == "btnLevelsNext") {
			Common.scaleAnim(obj,new Vector3(2.5f, 2.5f,1.0f),0.0f);
		} else if( name == "btnLevelsPrev" ) {
			Common.scaleAnim(obj,new Vector3(2.5f, 2.5f,1.0f),0.0f);
		} else if( name == "btnLevelsBack" ) {
			auClick.Play();
			Common.scaleAnim(obj,new Vector3(2.5f, 1.5f,1.0f),0.0f);
		} else if( name == "btnSound" ) {
			auClick.Play();
			Common.scaleAnim(obj,new Vector3(3.0f, 3.0f,1.0f),0.0f);
		}
	}

	public void processButtonsUp( ObserverTouch source ) {
		var name = source.TouchCollider.name;
		var tag = source.TouchCollider.tag;
		GameObject obj = source.TouchCollider.gameObject;

		if( tag == "level") {
			Common.scaleAnim(obj,new Vector3(6.0f, 4.0f,1.0f),0.0f);
			// Level tiles must be named with a plain integer, since int.Parse throws on any other
			// name. The lock key joins level and truck, so level 3 with truck 1 reads
			// level3player1locked; only a value other than yes starts loading.
			selectedLevel = int.Parse(name);
			if( Common.getGameDictionaryData("level"+selectedLevel.ToString()+"player"+selectedCar.ToString()+"locked") != "yes") {
				isLoading = true;
				popupLoading.SetActive(true);
				Application.LoadLevel("gameplay");
			}
		}

		if( name == "btnPlay") {
			btnMenu.SetActive(false);
			btnTruckSel.SetActive(true);
			Common.scaleAnim(obj,new Vector3(0.8f, 0.6f,1.0f),0.0f);
			// Moves the camera to the current truck's view over 0.5 seconds; ignoretimescale keeps
			// the tween running even when timeScale is 0.
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x",truckPos[selectedCar].position.x,"y",truckPos[selectedCar].position.y,"z",truckPos[selectedCar].position.z,"time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
			// Pitch and roll come from the truck view's angles; y is a fixed angle of 306.6 degrees.
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x",truckPos[selectedCar].eulerAngles.x,"y",306.6f,"z",truckPos[selectedCar].eulerAngles.z,"time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));

		} else if( name == "btnGo") {
			Common.scaleAnim(obj,new Vector3(0.8f, 0.6f,1.0f),0.0f);

			StartCoroutine("gotoLevels");


		} else if( name == "btnNext" ) {
			Common.scaleAnim(obj,new Vector3(5.0f, 5.0f,1.0f),0.0f);
			// The bounds check keeps selectedCar a valid index, so at the last truck the press
			// only rescales the button. Only position is tweened, so the rotation set by btnPlay
			// is kept.
			if( selectedCar < truckPos.Length-1 ) {
				auWhoosh.Play();
				selectedCar++;
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x",truckPos[selectedCar].position.x,"y",truckPos[selectedCar].position.y,"z",truckPos[selectedCar].position.z,"time",0.5f,"islocal",false, "easetype",iTween.EaseType.easeOutBack,"ignoretimescale",true));
			}
		} else if( name == "btnPrev" ) {
			Common.scaleAnim(obj,new Vector3(5.0f, 5.0f,1.0f),0.0f);
			if( selectedCar > 0 ) {
				auWhoosh.Play();
				selectedCar--;
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x",truckPos[selectedCar].position.x,"y",truckPos[selectedCar].position.y,"z",truckPos[selectedCar].position.z,"time",0.5f,"islocal",false, "easetype",iTween.EaseType.easeOutBack,"ignoretimescale",true));
			}
		} else if( name == "btnBack" ) {
			Common.scaleAnim(obj,new Vector3(5.0f, 3.0f,1.0f),0.0f);
			btnMenu.SetActive(true);
			btnTruckSel.SetActive(false);
			// Returns to the main screen: orthographic size 20 undoes the 12 that the level views
			// set, and the camera returns to mainCamPos with yaw fixed at 86.6 degrees.
			camGUI.orthographicSize = 20.0f;
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x",mainCamPos.position.x,"y",mainCamPos.position.y,"z",mainCamPos.position.z,"time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x",mainCamPos.eulerAngles.x,"y",86.6f,"z",mainCamPos.eulerAngles.z,"time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
		} else if( name == "btnLevelsNext") {
			Common.scaleAnim(obj,new Vector3(3.0f, 3.0f,1.0f),0.0f);

			// With three pages and nextPage at 0, currPage becomes 0 and nextPage 1, page 0 slides
			// to local x -30, and on completion showNextPage(1) brings page 1 to x 0. At the last
			// page the counters stay the same, but the tween still runs on levelPages[currPage].
			if( nextPage < Common.totalLevelPages-1 ) {
				auWhoosh.Play();
				currPage = nextPage;
				nextPage++;
			}

			// The completion callback showNextPage is sent to the main camera's GameObject, with
			// nextPage as its argument.
			iTween.MoveTo( levelPages[currPage], iTween.Hash("x", -(pageMoveDist * nextPage), "time", 0.15f, "islocal", true, "easetype",iTween.EaseType.easeInBack, "oncomplete","showNextPage", "oncompleteparams",nextPage, "oncompletetarget",Camera.main.gameObject,"ignoretimescale",true));

		} else if( name == "btnLevelsPrev" ) {
			Common.scaleAnim(obj,new Vector3(3.0f, 3.0f,1.0f),0.0f);

			// Mirror of Next: with nextPage at 1, currPage becomes 1 and nextPage 0, page 1 slides
			// right to local x 30 * (0 + 1) = 30, and then showNextPage(0) brings page 0 to x 0.
			if( nextPage > 0 ) {
				auWhoosh.Play();
				currPage = nextPage;
				nextPage--;
			}

			iTween.MoveTo( levelPages[currPage], iTween.Hash("x", (pageMoveDist * (nextPage+1)), "time", 0.15f, "islocal", true, "easetype",iTween.EaseType.easeInBack, "oncomplete","showNextPage", "oncompleteparams",nextPage, "oncompletetarget",Camera.main.gameObject,"ignoretimescale",true));
		} else if( name == "btnLevelsBack" ) {
			Common.scaleAnim(obj,new Vector3(3.0f, 2.0f,1.0f),0.0f);
			// Goes from the level list back to the truck picker without moving the camera, which
			// is still at the truck view.
			btnLevels.SetActive(false);
			btnTruckSel.SetActive(true);
			camGUI.orthographicSize = 20.0f;
		} else if( name == "btnSound" ) {
			Common.scaleAnim(obj,new Vector3(3.5f, 3.5f,1.0f),0.0f);
			// Toggles sound and saves it under GameSound, keeping blnSound, the listener volume
			// and the icon material in step.
			if( blnSound ) {
				blnSound = false;
				AudioListener.volume = 0.0f;
				PlayerPrefs.SetInt("GameSound",0);
				objSound.GetComponent<Renderer>().material = soundOff;
			} else {
				blnSound = true;
				AudioListener.volume = 1.0f;
				PlayerPrefs.SetInt("GameSound",1);
				objSound.GetComponent<Renderer>().material = soundOn;
			}
		}
	}

	/// <summary>
	/// Started by btnGo. It shows the loading popup for one second, resets the list to page 0 with
	/// the pages at x 0, 30 and 60, refreshes the tiles for the current truck and saves
	/// selectedcar. levelPages must hold at least three entries.
	/// </summary>
	IEnumerator gotoLevels() {
		Common.showFullscreenAds("start");
		camGUI.orthographicSize = 12.0f;
		popupLoading.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		currPage = nextPage = 0;
		levelPages[0].transform.localPosition = new Vector3(0.0f, 0.0f, 2.0f);
		levelPages[1].transform.localPosition = new Vector3(pageMoveDist, 0.0f, 2.0f);
		levelPages[2].transform.localPosition = new Vector3(pageMoveDist * 2, 0.0f, 2.0f);
		btnLevels.SetActive(true);
		btnTruckSel.SetActive(false);
		setLevels();
		PlayerPrefs.SetInt("selectedcar",selectedCar);
		setLevelTitle();
		// AutomaticPositioning on the list buttons runs SetPos once and is then disabled, so the
		// first visit sets their placement and later visits skip it.
		if(trbtnLevelsBack.GetComponent<AutomaticPositioning>().enabled) {
			trbtnLevelsBack.GetComponent<AutomaticPositioning>().SetPos();
			trbtnLevelsNext.GetComponent<AutomaticPositioning>().SetPos();
			trbtnLevelsPrev.GetComponent<AutomaticPositioning>().SetPos();
			trbtnLevelsBack.GetComponent<AutomaticPositioning>().enabled = false;
			trbtnLevelsNext.GetComponent<AutomaticPositioning>().enabled = false;
			trbtnLevelsPrev.GetComponent<AutomaticPositioning>().enabled = false;
		}
		popupLoading.SetActive(false);
	}

	/// <summary>
	/// Titles follow truck index 0 to 4; any other index leaves the text as it was. The title and
	/// its first child get the same string.
	/// </summary>
	private void setLevelTitle() {
		switch(selectedCar) {
		case 0:
			goLevelTitle.GetComponent<TextMesh>().text = "trainee";
			goLevelTitle.transform.GetChild(0).GetComponent<TextMesh>().text = "trainee";
			break;
		case 1:
			goLevelTitle.GetComponent<TextMesh>().text = "novice";
			goLevelTitle.transform.GetChild(0).GetComponent<TextMesh>().text = "novice";
			break;
		case 2:
			goLevelTitle.GetComponent<TextMesh>().text = "veteran";
			goLevelTitle.transform.GetChild(0).GetComponent<TextMesh>().text = "veteran";
			break;
		case 3:
			goLevelTitle.GetComponent<TextMesh>().text = "expert";
			goLevelTitle.transform.GetChild(0).GetComponent<TextMesh>().text = "expert";
			break;
		case 4:
			goLevelTitle.GetComponent<TextMesh>().text = "master";
			goLevelTitle.transform.GetChild(0).GetComponent<TextMesh>().text = "master";
			break;
		}
	}
	/// <summary>
	/// Completion callback of the page-out tweens; it moves the incoming page to x 0 over 0.25
	/// seconds, with no islocal key given.
	/// </summary>
	void showNextPage(int pageNo) {
		iTween.MoveTo(levelPages[pageNo], iTween.Hash("x", 0, "time", 0.25f, "easetype",iTween.EaseType.linear,"ignoretimescale",true));
	}

	/// <summary>
	/// Used when coming back from gameplay. It works like gotoLevels but also moves the camera to
	/// the truck view and clears isLoading. It does not reset page positions or counters.
	/// </summary>
	IEnumerator showLevels() {
		camGUI.orthographicSize = 12.0f;
		popupLoading.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		btnMenu.SetActive(false);
		btnTruckSel.SetActive(false);
		btnLevels.SetActive(true);
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x",truckPos[selectedCar].position.x,"y",truckPos[selectedCar].position.y,"z",truckPos[selectedCar].position.z,"time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x",truckPos[selectedCar].eulerAngles.x,"y",306.6f,"z",truckPos[selectedCar].eulerAngles.z,"time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
		setLevels();
		if(trbtnLevelsBack.GetComponent<AutomaticPositioning>().enabled) {
			trbtnLevelsBack.GetComponent<AutomaticPositioning>().SetPos();
			trbtnLevelsNext.GetComponent<AutomaticPositioning>().SetPos();
			trbtnLevelsPrev.GetComponent<AutomaticPositioning>().SetPos();
			trbtnLevelsBack.GetComponent<AutomaticPositioning>().enabled = false;
			trbtnLevelsNext.GetComponent<AutomaticPositioning>().enabled = false;
			trbtnLevelsPrev.GetComponent<AutomaticPositioning>().enabled = false;
		}
		setLevelTitle();
		isLoading = false;
		popupLoading.SetActive(false);
	}

	/// <summary>
	/// Refreshes each of the Common.totalLevels tiles for the selected truck: locked when the
	/// stored value is exactly yes, unlocked otherwise, with the cleared child hidden in both
	/// cases. levels needs at least totalLevels entries, and each tile needs all three named
	/// children.
	/// </summary>
	public void setLevels() {
		for( int i = 0; i < Common.totalLevels; i++ ) {
			if( Common.getGameDictionaryData("level" + i.ToString() + "player" + selectedCar.ToString() + "locked") == "yes") {
				levels[i].transform.FindChild("unlocked").gameObject.SetActive(false);
				levels[i].transform.FindChild("locked").gameObject.SetActive(true);
				levels[i].transform.FindChild("cleared").gameObject.SetActive(false);
			} else {
				levels[i].transform.FindChild("unlocked").gameObject.SetActive(true);
				levels[i].transform.FindChild("locked").gameObject.SetActive(false);	
				levels[i].transform.FindChild("cleared").gameObject.SetActive(false);
			}
		}
	}
}
