/*
 * Drives the splash and menu scenes with taps, keys and waits. It checks how the camera moves
 * between the main, truck and level views, along with the level pages, lock flags, sound setting,
 * exit popup and printed ad lines. Several tests call Start twice to check that what one run saves
 * to the PlayerPrefs file is read on the next. GoToLevels leads to the level screen, and its
 * 1.1-second wait outlasts the loading popup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	/// <summary>
	/// World position of the menu camera, compared with the marker of the view it should have
	/// reached.
	/// </summary>
	Vector3 CamPos => Find("camMain").transform.position;

	void GoToLevels() {
		Start("menu");
		Do("tap btnPlay", "tap btnGo", "wait 1.1");
	}

	/// <summary>
	/// Local x of a level page; the pages sit 30 apart and the current one is at 0.
	/// </summary>
	float PageX(int page) => Find("levelPage" + page).transform.localPosition.x;

	[Fact]
	public void SplashLoadsTheMenuAfterOneSecond() {
		Start("splash");
		// The splash scene still shows at 0.9 seconds and has loaded the menu by 1.1.
		Do("wait 0.9");
		Assert.Equal("splash", Engine.scene);
		Do("wait 0.2");
		Assert.Equal("menu", Engine.scene);
	}

	[Fact]
	public void FirstRunSavesTheDefaultLocksAndALaterRunReadsWhatWasSaved() {
		// The first start writes the built-in lock flags to PlayerPrefs. After a change, the
		// second start resets the table to built-in values but reads back the saved no, while
		// unchanged keys stay yes.
		Start("menu");
		Assert.Equal("no", PlayerPrefs.GetString("level0player3locked"));
		Assert.Equal("yes", PlayerPrefs.GetString("level1player0locked"));
		Assert.Equal("yes", PlayerPrefs.GetString("playertruck3locked"));
		Common.changeGameDictionary("level5player1locked", "no");
		Start("menu");
		Assert.Equal("no", Common.getGameDictionaryData("level5player1locked"));
		Assert.Equal("yes", Common.getGameDictionaryData("level5player0locked"));
	}

	[Fact]
	public void GameDataThrowsOnAnUnknownKeyAndSavesEachChange() {
		// An unknown key throws; setting it adds it, the last value wins, and each change is
		// written to the file as a key=value line.
		Assert.Throws<KeyNotFoundException>(() => Common.getGameDictionaryData("level30time"));
		Common.changeGameDictionary("level30time", "99");
		Common.changeGameDictionary("level30time", "98");
		Assert.Equal("98", Common.getGameDictionaryData("level30time"));
		Assert.Contains("level30time=98", File.ReadAllLines(prefs));
	}

	[Fact]
	public void MenuShowsTheBannerAndEachPlaceItsFullscreenAd() {
		Start("menu");
		Do("wait 0.1");
		// After the banner at position 7, each named place prints its own interstitial, and
		// "other" prints nothing.
		foreach (string place in new[] { "gameover", "pause", "start", "exit", "other" }) Common.showFullscreenAds(place);
		Assert.Equal(new[] { "ad: banner at position 7", "ad: interstitial gamegift", "ad: interstitial gamepause",
			"ad: interstitial gamestart", "ad: interstitial gameexit" }, Ads);
	}

	[Fact]
	public void SoundButtonMutesAndTheChoiceHoldsAfterARestart() {
		Start("menu");
		// Muting sets the volume to 0 and shows the off image, which stays after a restart.
		// Unmuting restores volume 1 and saves GameSound as 1.
		Do("tap btnSound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("soundOff", Find("btnSound").GetComponent<Renderer>().material.name);
		Start("menu");
		Do("wait 0.1");
		Assert.Equal("soundOff", Find("btnSound").GetComponent<Renderer>().material.name);
		Do("tap btnSound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
	}

	[Fact]
	public void PlayShrinksOnPressThenShowsTheTrucksAndMovesTheCamera() {
		Start("menu");
		Do("wait 0.1");
		GameObject play = Find("btnPlay");
		// Pressing shrinks the button from 0.8 to 0.75 and releasing restores it. The release then
		// shows the truck view, whose camera reaches the first truck within 0.5 seconds.
		ObserverMultiTouch.Press(0, play.GetComponent<ObserverCollider>());
		Assert.Equal(0.75f, play.transform.localScale.x, 3);
		ObserverMultiTouch.Release(0);
		Assert.Equal(0.8f, play.transform.localScale.x, 3);
		Assert.Null(Find("btnMenu"));
		Assert.NotNull(Find("btnTruckSel"));
		Do("wait 0.5");
		Near(Find("truckPos0").transform.position, CamPos);
	}

	[Fact]
	public void TruckArrowsStopAtEitherEnd() {
		Start("menu");
		// Prev at the first truck stays at truckPos0, and four Next taps stop at the last of the
		// four positions, truckPos3.
		Do("tap btnPlay", "tap btnPrev", "wait 0.6");
		Near(Find("truckPos0").transform.position, CamPos);
		Do("tap btnNext", "tap btnNext", "tap btnNext", "tap btnNext", "wait 0.6");
		Near(Find("truckPos3").transform.position, CamPos);
	}

	[Fact]
	public void BackReturnsToTheMenuView() {
		Start("menu");
		Do("tap btnPlay", "wait 0.6", "tap btnBack", "wait 0.6");
		Assert.NotNull(Find("btnMenu"));
		Assert.Null(Find("btnTruckSel"));
		// Back restores the main view's camera position, a yaw of 86.6 degrees and a GUI camera
		// size of 20.
		Near(Find("mainCamPos").transform.position, CamPos);
		Assert.Equal(86.6f, Find("camMain").transform.eulerAngles.y, 2);
		Assert.Equal(20, Find("camGUI").GetComponent<Camera>().orthographicSize);
	}

	[Fact]
	public void GoShowsTheLevelScreenForTheSelectedTruck() {
		Start("menu");
		// Unlocks level 2 for truck 1, so with truck 1 picked, level 2 shows unlocked while level
		// 1 keeps its built-in lock.
		Common.changeGameDictionary("level2player1locked", "no");
		Do("tap btnPlay", "tap btnNext", "tap btnGo");
		// Go prints the start ad and shows the loading popup, which is gone after 1.1 seconds.
		Assert.Equal("ad: interstitial gamestart", Ads.Last());
		Assert.NotNull(Find("popupLoading"));
		Do("wait 1.1");
		Assert.Null(Find("popupLoading"));
		Assert.Null(Find("btnTruckSel"));
		Assert.Equal(new[] { 0f, 30f, 60f }, new[] { PageX(0), PageX(1), PageX(2) });
		Assert.True(Find("2").transform.FindChild("unlocked").gameObject.activeSelf);
		Assert.True(Find("1").transform.FindChild("locked").gameObject.activeSelf);
		Assert.False(Find("1").transform.FindChild("unlocked").gameObject.activeSelf);
		Assert.Equal("novice", Find("goLevelTitle").GetComponent<TextMesh>().text);
		Assert.Equal("novice", Find("goLevelTitle").transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("selectedcar"));
		// The next-page arrow has automatic positioning turned off and stands at x 19.2.
		Assert.False(Find("btnLevelsNext").GetComponent<AutomaticPositioning>().enabled);
		Assert.Equal(19.2f, Find("btnLevelsNext").transform.position.x, 2);
	}

	[Fact]
	public void LevelPagesSlideAndStopAtEitherEnd() {
		GoToLevels();
		// Prev on the first page does nothing. Next slides page 0 out to -30 and page 1 to 0,
		// while page 2 waits at 60.
		Do("tap btnLevelsPrev", "wait 0.5");
		Assert.Equal(0, PageX(0));
		Do("tap btnLevelsNext", "wait 0.5");
		Assert.Equal(new[] { -30f, 0f, 60f }, new[] { PageX(0), PageX(1), PageX(2) });
		// Extra Next taps stop at page 2, and Prev slides page 2 back out to 60.
		Do("tap btnLevelsNext", "wait 0.5", "tap btnLevelsNext", "wait 0.5");
		Assert.Equal(0, PageX(2));
		Do("tap btnLevelsPrev", "wait 0.5");
		Assert.Equal(new[] { 0f, 60f }, new[] { PageX(1), PageX(2) });
	}

	[Fact]
	public void LevelsBackShowsTheTrucksAgain() {
		GoToLevels();
		Do("tap btnLevelsBack");
		Assert.Null(Find("btnLevels"));
		Assert.NotNull(Find("btnTruckSel"));
	}

	[Fact]
	public void OpenLevelLoadsGameplayAndALockedOneDoesNothing() {
		GoToLevels();
		// Level 1 is locked for truck 0, so tapping it neither loads nor shows the loading popup;
		// level 0 loads gameplay.
		Do("tap 1");
		Assert.Equal("menu", Engine.scene);
		Assert.Null(Find("popupLoading"));
		Do("tap 0");
		Assert.Equal("gameplay", Engine.scene);
		Assert.Equal(0, menu.selectedLevel);
	}

	[Fact]
	public void EscapeAsksBeforeQuittingAndTurnsTheMenuOff() {
		Start("menu");
		// While the exit popup is up, tapping Play leaves the main menu view in place. No closes
		// the popup and Play works again, and Yes quits.
		Do("key Escape", "tap btnPlay");
		Assert.Equal("ad: interstitial gameexit", Ads.Last());
		Assert.NotNull(Find("btnMenu"));
		Do("tap btnExitNo", "tap btnPlay");
		Assert.Null(Find("popupExit"));
		Assert.Null(Find("btnMenu"));
		Do("key Escape", "tap btnExitYes");
		Assert.True(Host.quit);
	}

	[Fact]
	public void EscapeStillWorksAfterALevelAndHome() {
		GoToLevels();
		// Escape still opens the exit popup after going home from a game over.
		Do("tap 0", "wait 0.1", "send scriptObject showGameOver", "tap btnGOHome", "key Escape");
		Assert.NotNull(Find("popupExit"));
	}
}
