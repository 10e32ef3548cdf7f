/*
 * Holds the game's static settings and progress table as string keys and string values, keeps
 * truck and level lock flags in step with PlayerPrefs, and offers shared helpers for scale tweens,
 * collider toggling and ad display. The lock states live in gameDictionary. savePlayerData writes
 * the default flags into PlayerPrefs for any key not yet stored. getPlayerData then copies the
 * stored flags back over the dictionary entries, so on a fresh install the save call must come
 * first; otherwise missing keys come back as empty strings. changeGameDictionary updates both
 * stores at once.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

public class Common : MonoBehaviour {
	
	/// <summary>
	/// Loop bounds for the persistence methods, which build keys from these counts, e.g. level 3
	/// and truck 2 give "level3player2locked".
	/// </summary>
	public static int totalLevelPages = 3; 
	public static int totalLevels = 30; 	
	public static int totalPlayerTrucks = 4;
	
	public SimpleSQLManager dbManager;
	
	public static int AdTurn = 0;
	public static int DelayAdTurn = 0;
	public static int delayCount = 0;
	
	public static string highscoreId = "YOUR_LEADERBOARD_ID";
	static string AdMobInterstitialId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	static string AdMobBannerId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
		
	//game dictionary where we store all the game data.
	static Dictionary<string,string> gameDictionary = new Dictionary<string, string>() {	
		{"playertruck0locked","yes"},{"playertruck0unlockvalue","000"},{"playertruck0name","General A741"},{"playertruck0resistance","5"},
		{"playertruck1locked","yes"},{"playertruck1unlockvalue","$ 0.99"},{"playertruck1name","BAZ 7576"},{"playertruck1resistance","5"},
		{"playertruck2locked","yes"},{"playertruck2unlockvalue","$ 1.99"},{"playertruck2name","DF 876"},{"playertruck2resistance","5"},
		{"playertruck3locked","yes"},{"playertruck3unlockvalue","$ 2.99"},{"playertruck3name","GAZ Warko"},{"playertruck3resistance","5"},
		{"playertruck4locked","yes"},{"playertruck4unlockvalue","$ 2.99"},{"playertruck4name","GAZ Warko"},{"playertruck4resistance","5"},
		
		{"level0time","48"},{"level0score","1000"},{"level0player0locked","no"},{"level0player1locked","no"},{"level0player2locked","no"},{"level0player3locked","no"},{"level0player4locked","no"},
		{"level1time","65"},{"level1score","1200"},{"level1player0locked","yes"},{"level1player1locked","yes"},{"level1player2locked","yes"},{"level1player3locked","yes"},{"level1player4locked","yes"},	
		{"level2time","60"},{"level2score","1500"},{"level2player0locked","yes"},{"level2player1locked","yes"},{"level2player2locked","yes"},{"level2player3locked","yes"},{"level2player4locked","yes"},
		{"level3time","50"},{"level3score","1700"},{"level3player0locked","yes"},{"level3player1locked","yes"},{"level3player2locked","yes"},{"level3player3locked","yes"},{"level3player4locked","yes"},
		{"level4time","40"},{"level4score","1900"},{"level4player0locked","yes"},{"level4player1locked","yes"},{"level4player2locked","yes"},{"level4player3locked","yes"},{"level4player4locked","yes"},
		{"level5time","75"},{"level5score","2100"},{"level5player0locked","yes"},{"level5player1locked","yes"},{"level5player2locked","yes"},{"level5player3locked","yes"},{"level5player4locked","yes"},
		{"level6time","113"},{"level6score","2300"},{"level6player0locked","yes"},{"level6player1locked","yes"},{"level6player2locked","yes"},{"level6player3locked","yes"},{"level6player4locked","yes"},
		{"level7time","41"},{"level7score","2500"},{"level7player0locked","yes"},{"level7player1locked","yes"},{"level7player2locked","yes"},{"level7player3locked","yes"},{"level7player4locked","yes"},
		{"level8time","68"},{"level8score","2700"},{"level8player0locked","yes"},{"level8player1locked","yes"},{"level8player2locked","yes"},{"level8player3locked","yes"},{"level8player4locked","yes"},
		{"level9time","53"},{"level9score","2900"},{"level9player0locked","yes"},{"level9player1locked","yes"},{"level9player2locked","yes"},{"level9player3locked","yes"},{"level9player4locked","yes"},
		
		{"level10time","73"},{"level10score","3200"},{"level10player0locked","yes"},{"level10player1locked","yes"},{"level10player2locked","yes"},{"level10player3locked","yes"},{"level10player4locked","yes"},
		{"level11time","50"},{"level11score","3500"},{"level11player0locked","yes"},{"level11player1locked","yes"},{"level11player2locked","yes"},{"level11player3locked","yes"},{"level11player4locked","yes"},
		{"level12time","75"},{"level12score","3800"},{"level12player0locked","yes"},{"level12player1locked","yes"},{"level12player2locked","yes"},{"level12player3locked","yes"},{"level12player4locked","yes"},
		{"level13time","60"},{"level13score","4100"},{"level13player0locked","yes"},{"level13player1locked","yes"},{"level13player2locked","yes"},{"level13player3locked","yes"},{"level13player4locked","yes"},
		{"level14time","53"},{"level14score","4400"},{"level14player0locked","yes"},{"level14player1locked","yes"},{"level14player2locked","yes"},{"level14player3locked","yes"},{"level14player4locked","yes"},
		{"level15time","52"},{"level15score","4700"},{"level15player0locked","yes"},{"level15player1locked","yes"},{"level15player2locked","yes"},{"level15player3locked","yes"},{"level15player4locked","yes"},
		{"level16time","60"},{"level16score","5000"},{"level16player0locked","yes"},{"level16player1locked","yes"},{"level16player2locked","yes"},{"level16player3locked","yes"},{"level16player4locked","yes"},
		{"level17time","50"},{"level17score","5300"},{"level17player0locked","yes"},{"level17player1locked","yes"},{"level17player2locked","yes"},{"level17player3locked","yes"},{"level17player4locked","yes"},
		{"level18time","45"},{"level18score","5600"},{"level18player0locked","yes"},{"level18player1locked","yes"},{"level18player2locked","yes"},{"level18player3locked","yes"},{"level18player4locked","yes"},
		{"level19time","55"},{"level19score","5900"},{"level19player0locked","yes"},{"level19player1locked","yes"},{"level19player2locked","yes"},{"level19player3locked","yes"},{"level19player4locked","yes"},
		
		{"level20time","73"},{"level20score","6300"},{"level20player0locked","yes"},{"level20player1locked","yes"},{"level20player2locked","yes"},{"level20player3locked","yes"},{"level20player4locked","yes"},
		{"level21time","140"},{"level21score","6700"},{"level21player0locked","yes"},{"level21player1locked","yes"},{"level21player2locked","yes"},{"level21player3locked","yes"},{"level21player4locked","yes"},
		{"level22time","73"},{"level22score","7100"},{"level22player0locked","yes"},{"level22player1locked","yes"},{"level22player2locked","yes"},{"level22player3locked","yes"},{"level22player4locked","yes"},
		{"level23time","120"},{"level23score","7500"},{"level23player0locked","yes"},{"level23player1locked","yes"},{"level23player2locked","yes"},{"level23player3locked","yes"},{"level23player4locked","yes"},
		{"level24time","100"},{"level24score","7900"},{"level24player0locked","yes"},{"level24player1locked","yes"},{"level24player2locked","yes"},{"level24player3locked","yes"},{"level24player4locked","yes"},
		{"level25time","90"},{"level25score","8300"},{"level25player0locked","yes"},{"level25player1locked","yes"},{"level25player2locked","yes"},{"level25player3locked","yes"},{"level25player4locked","yes"},
		{"level26time","110"},{"level26score","8700"},{"level26player0locked","yes"},{"level26player1locked","yes"},{"level26player2locked","yes"},{"level26player3locked","yes"},{"level26player4locked","yes"},
		{"level27time","105"},{"level27score","9100"},{"level27player0locked","yes"},{"level27player1locked","yes"},{"level27player2locked","yes"},{"level27player3locked","yes"},{"level27player4locked","yes"},
		{"level28time","121"},{"level28score","9500"},{"level28player0locked","yes"},{"level28player1locked","yes"},{"level28player2locked","yes"},{"level28player3locked","yes"},{"level28player4locked","yes"},
		{"level29time","130"},{"level29score","9900"},{"level29player0locked","yes"},{"level29player1locked","yes"},{"level29player2locked","yes"},{"level29player3locked","yes"},{"level29player4locked","yes"},
	};

	//get the list of game dictionary information.
	public static string getGameDictionaryData (string levelKey){
		// The indexer throws KeyNotFoundException for a key that is not in the table, e.g. any
		// level index of 30 or more, since the entries stop at level29.
		return gameDictionary[levelKey];		
	}
	
	//change game dictionary information
	public static void changeGameDictionary (string key,string val){
		// Remove then Add acts as an upsert: Remove on a missing key returns false instead of
		// throwing, so new keys can be added too, and Add never meets a duplicate.
		gameDictionary.Remove(key);
		gameDictionary.Add (key,val);
		// The same key and value also go to PlayerPrefs so the change outlives the session;
		// PlayerPrefs.Save is not called here.
		PlayerPrefs.SetString (key,val);
	}
		
	//saving games data
	public static void savePlayerData (){
		
		// Only keys absent from PlayerPrefs are written, so a truck unlocked in an earlier session
		// keeps its stored flag instead of being reset to the default.
		for(int i=0;i<totalPlayerTrucks;i++){
			if(!PlayerPrefs.HasKey("playertruck"+i+"locked")){		
				PlayerPrefs.SetString("playertruck"+i+"locked",gameDictionary["playertruck"+i+"locked"]);
			}
		}
		// Same seeding for every level and truck pair: with the current bounds that is 30 × 4 =
		// 120 keys, e.g. "level0player0locked" seeded as "no" and "level1player0locked" as "yes".
		for(int i=0;i<totalLevels;i++){
			for(int j=0;j<totalPlayerTrucks;j++){
				if(!PlayerPrefs.HasKey("level"+i+"player"+j+"locked")){			
					PlayerPrefs.SetString("level"+i+"player"+j+"locked",gameDictionary["level"+i+"player"+j+"locked"]);
				}
			}
		}
	}
	
	//collect game data back to common gameDictionary
	public static void getPlayerData (){
		
		// Overwrites each level and truck flag with the stored string; a key never stored comes
		// back as the empty string, which is neither "yes" nor "no".
		for(int i=0;i<totalLevels;i++){
			for(int j=0;j<totalPlayerTrucks;j++){
				gameDictionary.Remove("level"+i+"player"+j+"locked");
				gameDictionary.Add("level"+i+"player"+j+"locked",PlayerPrefs.GetString("level"+i+"player"+j+"locked"));
			}
		}
		// The truck loop touches keys disjoint from the level loop, so running it second does not
		// change the result.
		for(int i=0;i<totalPlayerTrucks;i++){
			gameDictionary.Remove("playertruck"+i+"locked");
			gameDictionary.Add("playertruck"+i+"locked",PlayerPrefs.GetString("playertruck"+i+"locked"));			
		}
	}
		
	/// <summary>
	/// Tweens to the absolute scale scaleSize over scaleTime seconds; ignoretimescale keeps the
	/// tween running while Time.timeScale is 0, such as when the game is paused.
	/// </summary>
	public static void scaleAnim (GameObject scaleObject,Vector3 scaleSize,float scaleTime){
		iTween.ScaleTo(scaleObject, iTween.Hash("x",scaleSize.x,"y",scaleSize.y,"z",scaleSize.z,"time", scaleTime, "ignoretimescale", true));			
	}
		
	/// <summary>
	/// Each ObserverCollider's GameObject must carry a Collider, because the result of GetComponent
	/// is used directly.
	/// </summary>
	public static void EnableColliders(bool isEnable,ObserverCollider[] allColliders){
		foreach(ObserverCollider collisionObj in allColliders){
			collisionObj.GetComponent<Collider>().enabled = isEnable;	
		}
	}
	
	/// <summary>
	/// Skipped in the macOS editor; on other platforms it asks the Adunion4Unity singleton for a
	/// banner, passing 7.
	/// </summary>
	public static void showBannerAds(){
		if (Application.platform != RuntimePlatform.OSXEditor) {
			Adunion4Unity.Instance.showBannerAd(7);
		}
	}
	
	/// <summary>
	/// Maps the caller's location name to an interstitial placement name; an unrecognised location
	/// shows nothing, and in the macOS editor no ad is requested at all.
	/// </summary>
	public static void showFullscreenAds(string adlocation){
			if (Application.platform != RuntimePlatform.OSXEditor) {
				
				// "gameover" maps to the "gamegift" placement rather than to a placement of the
				// same name.
				if(adlocation=="gameover"){
					Adunion4Unity.Instance.showInterstitialAd("gamegift");
				}else
				if(adlocation=="pause"){
					Adunion4Unity.Instance.showInterstitialAd("gamepause");
				}else
				if(adlocation=="start"){
					Adunion4Unity.Instance.showInterstitialAd("gamestart");
				}else
				if(adlocation=="exit"){
					Adunion4Unity.Instance.showInterstitialAd("gameexit");
				}
			}
	}
}
