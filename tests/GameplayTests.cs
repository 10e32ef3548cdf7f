/*
 * Plays levels of the gameplay scene with a chosen truck and drives them with scripted commands
 * such as waits, touches, sends and taps. It then checks the camera, steering wheel, ratings,
 * unlock flags, popups, ads and time scale that follow. Each test gets a fresh PlayerPrefs file
 * and built-in lock table from the base class, and Play writes the truck into that file before the
 * scene starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest {
	/// <summary>
	/// Reads the text shown by the TextMesh on a named label, such as a rating.
	/// </summary>
	static string Text(string name) => Find(name).GetComponent<TextMesh>().text;

	[Fact]
	public void GameplayPlacesTheLevelTheTruckAndTheSky() {
		// Time scale is set to 0 first, so the last assertion shows that starting gameplay puts it
		// back to 1.
		Time.timeScale = 0;
		Play(2, 1);
		Assert.NotNull(Find("level2(Clone)"));
		// Only the picked truck, here index 1, is present, and it stands at the level's start
		// marker.
		Assert.Null(Find("Player0"));
		Near(Find("levelStart2").transform.position, Find("Player1").transform.position);
		Assert.StartsWith("sky", Find("sky").GetComponent<Renderer>().material.name);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ChaseCameraFollowsBehindAndSwitchesToTopDown() {
		Play(0, 1);
		Do("wait 0.1");
		Transform cam = Find("camMain").transform;
		Vector3 truck = Find("Player1").transform.position;
		// The chase view sits 4 above and 7.5 behind the truck, pitched down 23 degrees. Each
		// changeCamera toggles to the top-down view, 14 above at 90 degrees, and back.
		Near(truck + new Vector3(0, 4, -7.5f), cam.position);
		Assert.Equal(23, cam.eulerAngles.x, 2);
		Do("send camMain changeCamera", "wait 0.1");
		Near(truck + new Vector3(0, 14, 0), cam.position);
		Assert.Equal(90, cam.eulerAngles.x, 1);
		Do("send camMain changeCamera", "wait 0.1");
		Near(truck + new Vector3(0, 4, -7.5f), cam.position);
	}

	[Fact]
	public void SteeringWheelTurnsWithinItsLimitAndSpringsBack() {
		Play(0, 0);
		var wheel = Find("steeringWheel").GetComponent<SteeringControl>();
		Do("touch 208 240", "move 268 180");
		// The drag turns the wheel to its -85 limit, which Unity reports as a local z angle of 360
		// - 85 = 275.
		Assert.Equal(-85, wheel.wheelAngle);
		Assert.Equal(275, wheel.transform.localRotation.eulerAngles.z, 2);
		Do("lift", "wait 0.5");
		Assert.Equal(0, wheel.wheelAngle);
		// A touch away from the wheel leaves it at rest.
		Do("touch 400 400", "move 460 400", "lift");
		Assert.Equal(0, wheel.wheelAngle);
	}

	[Fact]
	public void LevelClearRatesUnlocksTheNextLevelAndFreezesOnce() {
		Play(0, 0);
		// After 40 seconds, level 0 with truck 0 rates 120. The rating goes into totalratings and
		// unlocks level 1 for truck 0 only, in both the table and PlayerPrefs.
		Do("wait 40");
		AudioSource sound = Find("Player0").GetComponent<AudioSource>();
		sound.Play();
		Do("finish");
		Assert.Equal(new[] { "ad: interstitial gamegift" }, Ads);
		Assert.False(sound.isPlaying);
		Assert.Equal("120", Text("txtHillRatings"));
		Assert.Equal("120", Text("txtTotalRatings"));
		Assert.Equal("no", Common.getGameDictionaryData("level1player0locked"));
		Assert.Equal("no", PlayerPrefs.GetString("level1player0locked"));
		Assert.Equal("yes", Common.getGameDictionaryData("level1player1locked"));
		Assert.False(Find("steeringWheel").GetComponent<Collider>().enabled);
		Assert.Equal(0, Time.timeScale);
		// A second finish adds no ad and does not add to the total.
		Do("finish");
		Assert.Single(Ads);
		Assert.Equal(120, PlayerPrefs.GetInt("totalratings"));
	}

	[Fact]
	public void RatingGrowsWithTheTruckIsZeroWithNoTimeAndTheLastLevelUnlocksNothing() {
		Play(29, 2);
		// Truck 2 on level 29 rates 1500 after 26 seconds, and there is no level 30 key to unlock.
		Do("wait 26", "finish");
		Assert.Equal("1500", Text("txtHillRatings"));
		Assert.Throws<KeyNotFoundException>(() => Common.getGameDictionaryData("level30player2locked"));
		Play(0, 0);
		// With time stopped no time passes, so the rating is 0.
		Time.timeScale = 0;
		Do("wait 0.1", "finish");
		Assert.Equal("0", Text("txtHillRatings"));
	}

	[Fact]
	public void GameOverShowsItsPopupOnce() {
		Play(0, 0);
		Do("wait 0.1");
		AudioSource sound = Find("Player0").GetComponent<AudioSource>();
		sound.Play();
		Do("send scriptObject showGameOver");
		Assert.NotNull(Find("popupGameOver"));
		Assert.False(sound.isPlaying);
		Assert.False(Find("steeringWheel").GetComponent<Collider>().enabled);
		Assert.Equal(0, Time.timeScale);
		// Once game over is shown, a second call and a finish add nothing: one ad and no
		// level-clear popup.
		Do("send scriptObject showGameOver", "finish");
		Assert.Equal(new[] { "ad: interstitial gamegift" }, Ads);
		Assert.Null(Find("popupLevelClear"));
	}

	[Fact]
	public void GameOverButtonsRestartOrGoToTheLevels() {
		Play(0, 0);
		Do("wait 0.1", "send scriptObject showGameOver", "tap btnGORestart");
		Assert.Null(Find("popupGameOver"));
		Assert.Equal(1, Time.timeScale);
		// Levels returns to the menu scene on its level screen rather than the main menu view.
		Do("wait 0.1", "send scriptObject showGameOver", "tap btnGOLevels", "wait 1.1");
		Assert.Equal("menu", Engine.scene);
		Assert.NotNull(Find("btnLevels"));
		Assert.Null(Find("btnMenu"));
	}

	[Fact]
	public void LevelClearButtonsGoOnFromTheLastLevelToTheFirstOrHome() {
		Play(29, 0);
		Do("wait 0.1", "finish", "tap btnNextLevel");
		// Next level after the last one, 29, wraps to level 0.
		Assert.Equal(0, menu.selectedLevel);
		Assert.NotNull(Find("level0(Clone)"));
		Do("wait 0.1", "finish", "tap btnNextLevel");
		Assert.NotNull(Find("level1(Clone)"));
		Do("wait 0.1", "finish", "tap btnLCHome", "wait 1.1");
		Assert.Equal("menu", Engine.scene);
		Assert.NotNull(Find("btnMenu"));
	}

	[Fact]
	public void TestSceneShowsThePickedLevelAndItsTerrain() {
		// Starts the test scene directly, without Play writing a truck to PlayerPrefs.
		menu.selectedLevel = 4;
		Start("test");
		Do("wait 0.1");
		Assert.NotNull(Find("level4"));
		Assert.Null(Find("level3"));
		Assert.NotNull(Find("terrain4(Clone)"));
	}
}
