/*
 * Runs the race scene through Play, using typed commands and simulated waits. Race seeds a
 * tutorial flag and a distance choice, appended after the test's own pairs so they win over them.
 * Dive waits out the countdown and then presses and releases both triggers. Until advances time in
 * 0.1 s steps until a condition holds or the steps run out. The tests cover setup from saved
 * progress, the countdown and tutorial, the start, tapping and stamina, turns, bots and results,
 * rewards, cameras and a second race.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests
{
	static PlayerController Player
	{
		get { return GameManager.Instance.player; }
	}

	static void Race(int distance, params (string key, int value)[] progress)
	{
		Play.Start(1, progress.Append(("tutorial", 1)).Append(("idRace", distance)).ToArray());
	}

	static void Dive()
	{
		// Five seconds of scaled time cover the countdown checked below, from 4.9 at one second
		// down to the start. Pressing then releasing both triggers launches the swim.
		Play.Type("wait 5", "GameManager SetLeftTrigger true", "GameManager SetRightTrigger true", "GameManager SetLeftTrigger false", "GameManager SetRightTrigger false");
	}

	static void Until(Func<bool> done)
	{
		// At 0.1 s per step the loop gives up after 400 s of game time, and the last assert fails
		// the test if done never became true.
		for (int i = 0; i < 4000 && !done(); i++)
		{
			Play.Type("wait 0.1");
		}
		Assert.True(done());
	}

	[Fact]
	public void TheRaceIsSetUpFromTheSavedProgress()
	{
		// The asserts below tie these values to their effects. Distance 1 gives a slider maximum
		// of 200, and speed level 3 gives the player a speed of 1.3 and every bot level 3. Cap 2
		// and suit 1 show as Blue Cap and Red Suit.
		Race(1, ("modelId", 2), ("speedLvl0", 3), ("materialsShopCap_selectedItem", 2), ("materialsShopSuit_selectedItem", 1));

		Assert.Equal(200f, Play.Find<GameManager>().disTraveled.maxValue);
		Assert.Equal("Model2(Clone)", Player.wModel.name);
		Assert.Equal(new[] { "Blue Cap", "Red Suit" }, Player.GetComponentsInChildren<Renderer>().Select(renderer => renderer.sharedMaterials[0].name));
		PlayerController[] bots = GameManager.Instance.runners.Where(runner => runner.isBot).ToArray();
		// Three distinct bot names must come from this pool of five.
		Assert.Equal(3, bots.Select(bot => bot.name).Intersect(new[] { "Anna", "Boris", "Chen", "Dana", "Emil" }).Count());
		Assert.All(bots, bot => Assert.True(bot.speedLevel == 3 && bot.skillLevel >= 0.8f && bot.skillLevel <= 1f && bot.wModel != null));
		Assert.Equal(1.3f, Player.speed, 3);
	}

	[Fact]
	public void TheFirstRaceOpensTheTutorialPausedThenTheCountdownRunsToTheStartSignal()
	{
		Play.Start(1);
		// With no tutorial key, the tutorial opens with time stopped and the timer at 4.9.
		Play.Type("wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("4.9", Play.Text("StartTimer"));
		Assert.True(Play.Named("Tutorial").activeSelf);

		// With time running again, 4.4 s bring the timer to 0.5, where every runner stands in
		// Attention. After 0.6 s more the race has started.
		Play.Type("GameManager SetTimeScale 1", "wait 4.4");
		Assert.Equal("0.5", Play.Text("StartTimer"));
		Assert.All(GameManager.Instance.runners, runner => Assert.Equal(PlayerController.RunPhase.Attention, runner.phase));
		Play.Type("wait 0.6");
		Assert.True(GameManager.Instance.isStarted);

		Play.Type("GameManager ShowTutorial");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AnEarlyStartChangesTheDashAndBothTriggersAfterTheSignalDive()
	{
		Race(0);
		// Setting the phase at two seconds, before the signal, leaves the player in Attention with
		// a dash below 2.
		Play.Type("wait 2", "GameManager SetPhase");
		Assert.Equal(PlayerController.RunPhase.Attention, Player.phase);
		Assert.True(Player.dash < 2f);

		// After the signal one trigger is not enough; the second moves the player to March and
		// shows the control panel.
		Play.Type("wait 3", "GameManager SetLeftTrigger true");
		Assert.Equal(PlayerController.RunPhase.Attention, Player.phase);
		Play.Type("GameManager SetRightTrigger true");
		Assert.Equal(PlayerController.RunPhase.March, Player.phase);
		Assert.True(Play.Named("ControlPanel").activeInHierarchy);
	}

	[Fact]
	public void TappingAlternateSidesRaisesTheTempoAndSpendsStaminaWhichRefillsWhenTheTappingStops()
	{
		Race(0);
		Dive();
		Play.Type("wait 1");

		// The first tap sets tempo to its maximum and costs one staminaspend from 100.
		Play.Type("GameManager AddSpeed true");
		Assert.Equal(Player.tempoMax, Player.tempoCurrent, 1);
		Assert.Equal(100f - Player.staminaspend, Player.staminaCurrent, 3);
		// A second tap on the same side costs nothing, and only the other side spends again.
		Play.Type("GameManager AddSpeed true");
		Assert.Equal(100f - Player.staminaspend, Player.staminaCurrent, 3);
		Play.Type("GameManager AddSpeed false");
		Assert.Equal(100f - 2f * Player.staminaspend, Player.staminaCurrent, 3);

		// Seven seconds without taps refill stamina past its level after one tap.
		Play.Type("wait 7");
		Assert.True(Player.staminaCurrent > 100f - Player.staminaspend);
	}

	[Fact]
	public void TheSwimmerTurnsOnBothTriggersOrByItselfAtTheWallEachLengthFifty()
	{
		Race(1);
		Dive();
		Until(() => Player.phase == PlayerController.RunPhase.AwaitForReverse);
		// Both triggers at the wall count the first turn and carry the swimmer more than 1.2 from
		// waypoint 1.
		Play.Type("GameManager SetLeftTrigger true", "GameManager SetRightTrigger true", "GameManager SetLeftTrigger false");
		Assert.Equal(1, Player.reverses);
		Assert.True(Vector3.Distance(Player.transform.position, Player.wayPoints[1].position) > 1.2f);

		// With no input the second turn happens by itself. By then 90 to 100 of the distance is
		// covered, z is between 0 and 2, and the clock has passed one minute.
		Until(() => Player.reverses == 2 && Player.phase == PlayerController.RunPhase.March);
		Assert.InRange(Play.Find<GameManager>().disTraveled.value, 90f, 100f);
		Assert.InRange(Player.transform.position.z, 0f, 2f);
		Assert.StartsWith("01:", Play.Text("Time"));
	}

	[Fact]
	public void BotsSwimTurnAndFinishOnTheirOwnAndAPlayerWithNoRewardGetsAnAd()
	{
		Race(0, ("money", 40));
		// The player has not dived, so only the bots swim. All three turn once, then Stats3 fills,
		// and the top three places hold bot names.
		Until(() => GameManager.Instance.runners.Count(runner => runner.isBot && runner.reverses == 1) == 3);
		Until(() => Play.Text("Stats3") != "");
		Assert.Equal(3, Enumerable.Range(1, 3).Select(place => Play.Text("Winner" + place)).Intersect(new[] { "Anna", "Boris", "Chen", "Dana", "Emil" }).Count());

		Dive();
		// Output is collected across steps, since the ad line may be printed during any one-second
		// wait.
		string printed = "";
		Until(() => (printed += Play.Printed("wait 1")).Contains("[ads] show win"));
		Assert.Equal("0", Play.Text("Reward"));
		Assert.Equal(40, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void TheFinishPaysThePlayerByPlaceAndDistanceAndSavesTheTime()
	{
		Race(0, ("money", 40));
		Dive();
		// Alternating sides every half second keeps the player swimming until the win window
		// opens, with at most 600 taps.
		for (int tap = 0; tap < 600 && !Play.Named("WinWindow").activeSelf; tap++)
		{
			Play.Type("GameManager AddSpeed " + (tap % 2 == 0), "wait 0.5");
		}

		int place = Array.FindIndex(GameManager.Instance.winnersNames, text => text.text == "Player") + 1;
		// Place 1 pays 100 and place 4 pays 25, and a player missing from the winners list gets 0.
		int reward = place > 0 ? (5 - place) * 25 : 0;
		Assert.Equal(reward.ToString(), Play.Text("Reward"));
		Assert.Equal(40 + reward, PlayerPrefs.GetInt("money"));
		string time = Play.Text("RaceTime");
		// Back in the menu, the time saved for race 0 must match the text shown at the finish.
		Play.Type("GameManager LoadLevel 0", "wait 0.1");
		Assert.Equal(time, Play.Text("RaceTime0"));
	}

	[Fact]
	public void CamerasCycleWaterTogglesNameTagsFaceTheCameraAndASecondRaceRunsAsTheFirst()
	{
		Race(0);
		// Two camera changes end on FollowCamera, and the water toggles off and back on.
		Play.Type("GameManager ChangeCamera");
		Assert.Equal("SideCamera", Camera.main.name);
		Play.Type("GameManager ChangeCamera", "GameManager ToggleWater");
		Assert.Equal("FollowCamera", Camera.main.name);
		Assert.False(Play.Named("Water").activeSelf);
		Play.Type("GameManager ToggleWater");
		Assert.True(Play.Named("Water").activeSelf);

		Transform near = GameManager.Instance.runners[2].GetComponentInChildren<Billboard>().transform;
		Transform far = GameManager.Instance.runners[0].GetComponentInChildren<Billboard>().transform;
		Vector3 camera = Camera.main.transform.position;
		// The dot product of the tag's forward vector and the unit direction to the camera must be
		// 1, so runner 2's tag faces the camera exactly. Runner 0's tag is drawn larger.
		Assert.Equal(1f, Vector3.Dot(near.forward, camera - near.position) / Vector3.Distance(camera, near.position), 3);
		Assert.True(far.localScale.x > near.localScale.x);

		// Starting again from the menu reloads scene 1, where the timer reads 4 after 0.95 s, so
		// the countdown restarts.
		Play.Type("GameManager LoadLevel 0", "MenuManager StartGame", "wait 0.95");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("4", Play.Text("StartTimer"));
	}
}
