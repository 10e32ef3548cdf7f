/*
 * Runs one play session of the selected level with the selected truck, and handles how the session
 * ends. On wake it loads the level prefab chosen in the menu, puts the truck matching the saved
 * "selectedcar" index at that level's start transform and picks a random sky. Start wires the
 * touch handlers to every observer collider and caches the player's Car. Both showGameOver and
 * showLevelClear stop the car's audio, disable the control colliders and set time scale to zero.
 * The pop-up buttons then reload the menu or gameplay scene, setting static flags that outlive the
 * load.
 */
using UnityEngine;

public class gameplay : MonoBehaviour{
	
	public ObserverCollider[] allColliders;	
	public GameObject[] playerTrucks;
	public Transform[] levelStartPos;
	public GameObject[] levels;
	
	public GameObject popupGameOver;
	public GameObject popupLevelClear;
	public GameObject popupLoading;
	
	public static bool isGameCompleted = false;
	public static bool isShowLevels = false;
	public static bool isLoading = false;
	
	private controls objControls;

	public TextMesh txtHillRatings, txtTotalRatings;	
	private Car objCar;

	public AudioSource auClick;
	public Material[] matSky;
	public GameObject goSky;
	
	//Activating player vehicle, putting it in its position and loading the level
	private void Awake(){
		// Both end screens set Time.timeScale to 0, and that value carries across scene loads, so
		// it is reset to 1 before play.
		Time.timeScale = 1.0f;
		isGameCompleted = false;
		isShowLevels = false;
		
		objControls = GameObject.Find("controlsUI").GetComponent<controls>();
		
		// The prefab path comes from the level index, so selectedLevel 2 loads "levels/level2".
		Instantiate(Resources.Load("levels/level" + menu.selectedLevel) as GameObject);
		// The same saved index also picks the "Player" object found in Start; index 1 means
		// "Player1".
		playerTrucks[PlayerPrefs.GetInt("selectedcar")].SetActive(true);
		playerTrucks[PlayerPrefs.GetInt("selectedcar")].transform.position = levelStartPos[menu.selectedLevel].position;
		playerTrucks[PlayerPrefs.GetInt("selectedcar")].transform.rotation = levelStartPos[menu.selectedLevel].rotation;
		
		goSky.SetActive(true);
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
		// be chosen.
		goSky.GetComponent<Renderer>().material = matSky[Random.Range(0, matSky.Length)];
	}

	void Start(){
		foreach(ObserverCollider objCollider in allColliders){
			// Every collider gets both handlers; each handler decides what to do from the touched
			// collider's name.
			objCollider.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			objCollider.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		
		// Start runs after every Awake, so the truck activated there is already active and
		// GameObject.Find can see it.
		objCar = GameObject.Find("Player" + PlayerPrefs.GetInt("selectedcar")).GetComponent<Car>();
	}
	
	void Update(){
		if(isLoading) return;
	}
	
	public void showGameOver(){
		// Only the first of game over or level clear takes effect, because both set
		// isGameCompleted.
		if(isGameCompleted) return;
		
		Common.showFullscreenAds("gameover");
		objCar.GetComponent<AudioSource>().Stop();
		isGameCompleted = true;
		popupGameOver.SetActive(true);
		Common.EnableColliders(false, objControls.allColliders);
		// Time scale 0 freezes the car physics while the pop-up stays on screen.
		Time.timeScale = 0.0f;
	}
	
	public void showLevelClear(){
		double levelRatings = 0, hillTime = 0, carTime = 0;
		if(isGameCompleted) return;
		
		Common.showFullscreenAds("gameover");
		objCar.GetComponent<AudioSource>().Stop();
		
		// The level's reference time is read as text from the game dictionary and parsed as an
		// int.
		hillTime = int.Parse(Common.getGameDictionaryData("level" + menu.selectedLevel + "time"));
		carTime = objControls.tsTotalTime.TotalSeconds;
		
		// A zero elapsed time leaves the rating at 0 instead of dividing by zero.
		if(carTime>0){
			// Example: reference 60 s, run 80 s, car index 1 gives 60/80*100*2 = 150, so faster
			// runs and higher car indexes score more.
			levelRatings = (hillTime/carTime) * 100 * (PlayerPrefs.GetInt("selectedcar") + 1);
		}
		
		// The rating is rounded before it is added to the saved total, and the same rounded value
		// is shown.
		PlayerPrefs.SetInt("totalratings", PlayerPrefs.GetInt("totalratings") + Mathf.RoundToInt((float)levelRatings));
		txtHillRatings.text = Mathf.RoundToInt((float)levelRatings).ToString();
		txtTotalRatings.text = PlayerPrefs.GetInt("totalratings").ToString();
		
		// The unlock key holds the next level and the car index, so a clear unlocks the next level
		// only for the car just driven.
		if(menu.selectedLevel<Common.totalLevels - 1 && Common.getGameDictionaryData("level" + (menu.selectedLevel+1) + "player" + PlayerPrefs.GetInt("selectedcar") + "locked")=="yes"){	//Player has cleared this level, so unlock the next one
			Common.changeGameDictionary("level" + (menu.selectedLevel+1) + "player" + PlayerPrefs.GetInt("selectedcar") + "locked", "no");			
		}
		
		isGameCompleted = true;
		popupLevelClear.SetActive(true);
		Common.EnableColliders(false, objControls.allColliders);
		Time.timeScale = 0.0f;
	}
	
	//Process buttons down.
	public void processButtonsDown(ObserverTouch source){
		string buttonName = source.TouchCollider.name;
		GameObject objButton = source.TouchCollider.gameObject;
		
		if(buttonName == "btnGOHome"){
			auClick.Play();
			// A press shrinks the button to 2.0 by 0.6, and the release handler brings it back to
			// 2.28 by 0.66.
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			isShowLevels = false;
			isLoading = true;
			popupLoading.SetActive(true);
			popupGameOver.SetActive(false);
			Application.LoadLevel("menu");
		}
		else if(buttonName == "btnGOLevels"){
			auClick.Play();
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			isShowLevels = true;
			isLoading = true;
			popupLoading.SetActive(true);
			popupGameOver.SetActive(false);
			Application.LoadLevel("menu");
		}
		else if(buttonName == "btnGORestart"){
			auClick.Play();
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			isLoading = true;
			popupLoading.SetActive(true);
			popupGameOver.SetActive(false);
			Application.LoadLevel("gameplay");
		}
		else if(buttonName == "btnLCHome"){
			auClick.Play();
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			isShowLevels = false;
			isLoading = true;
			
			popupLoading.SetActive(true);
			popupLevelClear.SetActive(false);
			Application.LoadLevel("menu");
		}
		else if(buttonName == "btnLCLevels"){
			auClick.Play();
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			isShowLevels = true;
			isLoading = true;
			
			popupLoading.SetActive(true);
			popupLevelClear.SetActive(false);
			Application.LoadLevel("menu");
		}
		else if(buttonName == "btnLCRestart"){
			auClick.Play();
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			popupLoading.SetActive(true);
			popupLevelClear.SetActive(false);
			Application.LoadLevel("gameplay");
		}
		else if(buttonName == "btnNextLevel"){
			auClick.Play();
			Common.scaleAnim(objButton, new Vector3(2.0f, 0.6f, 1.0f), 0.0f);
			
			// Next Level wraps around: with 10 levels, index 9 goes back to 0 and index 4 goes to
			// 5.
			if(menu.selectedLevel<Common.totalLevels - 1){	//Going forward, before the last level
				menu.selectedLevel ++;
				isLoading = true;
				popupLoading.SetActive(true);
				popupLevelClear.SetActive(false);
				Application.LoadLevel("gameplay");
			}
			else if(menu.selectedLevel==Common.totalLevels - 1){ //Last level reached, so reset level counter.
				menu.selectedLevel = 0;
				isLoading = true;
				popupLoading.SetActive(true);
				popupLevelClear.SetActive(false);
				Application.LoadLevel("gameplay");
			}
		}
	}
	
	//Process buttons up
	public void processButtonsUp(ObserverTouch source){
		// Release only restores each pop-up button's scale; all actions run on press.
		string buttonName = source.TouchCollider.name;
		GameObject objButton = source.TouchCollider.gameObject;
		
		if(buttonName == "btnGOHome"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}
		else if(buttonName == "btnGOLevels"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}
		else if(buttonName == "btnGORestart"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}	
		else if(buttonName == "btnLCHome"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}	
		else if(buttonName == "btnLCLevels"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}	
		else if(buttonName == "btnLCRestart"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}	
		else if(buttonName == "btnNextLevel"){
			Common.scaleAnim(objButton, new Vector3(2.28f, 0.66f, 1.0f), 0.0f);
		}
	}
}
