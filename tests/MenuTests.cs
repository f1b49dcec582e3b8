/*
 * Drives the menu scene through Play. Each test seeds PlayerPrefs, starts scene 0 and types
 * commands in the form "Component Method argument". It then checks texts, active objects and saved
 * values. Calling Program.Start again reloads the scene, which shows what survives a restart. The
 * tests cover the progress display, browsing and buying swimmers, skill upgrades, the materials
 * shops, level and race choice, shop camera moves with ad requests, and key S.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheMenuShowsSavedProgress()
	{
		Play.Start(0, ("money", 700), ("level", 3), ("modelId", 2), ("bModels_2", 1), ("staminaLvl0", 2), ("speedLvl0", 10));
		// Play.Start stores only ints, so the float race time is set here.
		PlayerPrefs.SetFloat("raceTime1", 65.25f);
		// The restart makes the menu read that float. The asserts below expect 65.25 s to show as
		// 01:05:250. Stamina level 2 gives a 0.2 bar fill and a price of 200, and speed level 10
		// shows MAX.
		Program.Start(0);

		Assert.Equal("700", Play.Text("Money"));
		Assert.Equal("3", Play.Text("Level"));
		Assert.Equal("01:05:250", Play.Text("RaceTime1"));
		Assert.Equal("1000", Play.Text("Price"));
		Assert.Equal("200", Play.Text("StaminaPrice"));
		Assert.Equal("MAX", Play.Text("SpeedPrice"));
		Assert.Equal(0.2f, Play.Named("StaminaBar").GetComponent<Image>().fillAmount, 3);
		Assert.True(Play.Named("Swimmer2").activeSelf);
		Assert.False(Play.Named("Swimmer0").activeSelf);
	}

	[Fact]
	public void BrowsingWrapsAndMovesTheCameraBuyingNeedsTheMoneyAndABoughtSwimmerIsSelected()
	{
		Play.Start(0, ("money", 600));
		MenuManager menu = Play.Find<MenuManager>();

		// A step back from model 0 wraps to model 2. The wait gives the camera time to reach
		// CamPos2. Pressing buy on model 2 with 600 money changes neither the money nor its bought
		// state.
		Play.Type("MenuManager ChangeSelectedModel -1", "wait 1", "MenuManager BuyOrSelectModel");
		Assert.Equal(2, menu.selectedModel);
		Assert.True(Play.Named("Swimmer2").activeSelf && !Play.Named("Swimmer0").activeSelf);
		Assert.Equal(0f, Vector3.Distance(Camera.main.transform.position, Play.Named("CamPos2").transform.position), 3);
		Assert.Equal(600, menu.money);
		Assert.False(menu.characters[2].bought);

		// Model 1 costs 500 here, so 600 drops to 100, and both the purchase and the selection are
		// saved.
		Play.Type("MenuManager ChangeSelectedModel -1", "MenuManager BuyOrSelectModel");
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("bModels_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("modelId"));

		// Model 0 is selected with no charge. Stepping back from 0 then wraps to 2, while the
		// saved modelId stays 0.
		Play.Type("MenuManager ChangeSelectedModel -1", "MenuManager BuyOrSelectModel", "MenuManager ChangeSelectedModel -1");
		Assert.Equal(0, PlayerPrefs.GetInt("modelId"));
		Assert.Equal(2, menu.selectedModel);
		Assert.Equal(100, menu.money);
	}

	[Fact]
	public void SkillsCostTheirLevelsPriceUpToTen()
	{
		Play.Start(0, ("money", 250), ("staminaLvl0", 10));

		// Two speed upgrades use all 250, so the third is refused with no money left. Stamina,
		// already at 10, stays at 10.
		Play.Type("MenuManager UpgradeSkill 1", "MenuManager UpgradeSkill 1", "MenuManager UpgradeSkill 1", "MenuManager UpgradeSkill 0");

		Assert.Equal(2, PlayerPrefs.GetInt("speedLvl0"));
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal("200", Play.Text("SpeedPrice"));
		Assert.Equal(10, Play.Find<MenuManager>().staminaLvl[0]);
		Assert.Equal("MAX", Play.Text("StaminaPrice"));
	}

	[Fact]
	public void AMaterialsShopPreviewsBuysThroughTheMenuAndSelectsPerShopType()
	{
		Play.Start(0, ("money", 150));

		// After these three moves the cap preview shows Red Cap.
		Play.Type("CapShop PrevItem", "CapShop NextItem", "CapShop NextItem");
		Assert.Equal("Red Cap", Play.Named("Cap").GetComponent<Renderer>().sharedMaterials[0].name);
		// Buying the shown cap takes 100 of the 150 and saves item 1 as owned. With 50 left, the
		// next cap and the suit are not bought, and the suit shop's saved selection stays 0.
		Play.Type("CapShop BuyItem", "CapShop NextItem", "CapShop BuyItem", "SuitShop NextItem", "SuitShop BuyItem");
		Assert.Equal(50, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("materialsShopCap_1"));
		Assert.Equal(0, PlayerPrefs.GetInt("materialsShopCap_2"));
		Assert.Equal(0, PlayerPrefs.GetInt("materialsShopSuit_selectedItem"));

		// Going back to item 0 and pressing buy saves it as the cap selection, under a key of its
		// own for each shop type.
		Play.Type("CapShop PrevItem", "CapShop PrevItem", "CapShop BuyItem");
		Assert.Equal(0, PlayerPrefs.GetInt("materialsShopCap_selectedItem"));
		Play.Type("CapShop NextItem", "CapShop BuyItem");
		// After the restart the shop loads the saved choice of item 1, and its button reads
		// SELECTED.
		Program.Start(0);
		Assert.Equal(1, Play.Named("CapShop").GetComponent<MaterialsShop>().selectedItem);
		Assert.Equal("SELECTED", Play.Text("CapButtonText"));
	}

	[Fact]
	public void LevelsWrapTheRaceChoiceIsKeptAndStartGameLoadsTheRace()
	{
		Play.Start(0, ("level", 10));

		// Level 10 plus one wraps to 1, and the two steps back give 10 and then 9.
		Play.Type("MenuManager ChangeLevel 1", "MenuManager ChangeLevel -1", "MenuManager ChangeLevel -1", "MenuManager SelectRace 2");
		Assert.Equal(9, Play.Find<MenuManager>().selectedLevel);
		Program.Start(0);
		Assert.True(Play.Named("Race2Selected").activeSelf && !Play.Named("Race0Selected").activeSelf);

		// The step forward ends at level 1, which StartGame saves before loading scene 1.
		Play.Type("MenuManager ChangeLevel 1", "MenuManager StartGame");
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		// GameManager lives in the race scene and answers typed commands once the scene has
		// switched.
		Play.Type("GameManager SetTimeScale 1");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ShopsMoveTheCameraAndEveryThirdExitAsksForADelayedAd()
	{
		Play.Start(0);
		Transform cam = Camera.main.transform;

		Play.Type("MenuManager EnterShop", "wait 1");
		Assert.Equal(0f, Vector3.Distance(cam.position, Play.Named("CamPos0").transform.position), 3);
		Play.Type("MenuManager Exitshop", "wait 1");
		Assert.Equal(0f, Vector3.Distance(cam.position, Play.Named("CamPosStart").transform.position), 3);

		// Printed captures console output. Of the exit calls captured here, the first two print no
		// delayed ad and the third does.
		Assert.DoesNotContain("delayed", Play.Printed("MenuManager ExitShop", "MenuManager ExitShop"));
		Assert.Contains("delayed ad in 4.5 s", Play.Printed("MenuManager ExitShop"));
	}

	[Fact]
	public void KeySDeletesTheSavedProgress()
	{
		Play.Start(0, ("money", 300));

		// A typed key press reaches the menu like a command, and afterwards no money key remains
		// saved.
		Play.Type("key S");

		Assert.False(PlayerPrefs.HasKey("money"));
	}
}
