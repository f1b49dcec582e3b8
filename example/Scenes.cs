// The scenes, built in code as the scene files would hold them: 0 the menu, 1 the race, 2 the balance and ads test.
// Art is left out: swimmers are bare objects, materials blank ones with a name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When these builders run through Host.Load, every object made here exists before any Awake,
/// because Host.Load awakens root objects only after the builder returns, so the fields set below
/// are in place when the behaviours wake.
/// </summary>
public static class Scenes
{
	// The materials of each shop, indexed by ShopType; the race dresses its swimmers from them too.
	public static readonly Material[][] shopMaterials = { Materials("Cap"), Materials("Suit") };

	/// <summary>
	/// Gives four materials in the order White, Red, Blue, Gold, named colour then part, so
	/// Materials("Suit")[1] is "Red Suit"; index 0 is White.
	/// </summary>
	static Material[] Materials(string part)
	{
		string[] colours = { "White", "Red", "Blue", "Gold" };
		return Array.ConvertAll(colours, colour => new Material { name = colour + " " + part });
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		// The new object sits at the origin, so keeping its world pose here changes nothing; the
		// local position set next is then taken relative to the parent, or as the world position
		// when the parent is null.
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// A swimmer: per ShopType a child with a Renderer and a ShopRendererHelper.
	static GameObject Swimmer(string name, Transform parent, float x)
	{
		GameObject swimmer = Obj(name, parent, x);
		// Children are made in enum order, so child index equals (int)type; Menu relies on this
		// when it looks up each swimmer's parts with GetChild((int)type).
		foreach (ShopType type in Enum.GetValues<ShopType>())
		{
			GameObject part = Obj(type.ToString(), swimmer.transform);
			part.AddComponent<Renderer>();
			ShopRendererHelper helper = part.AddComponent<ShopRendererHelper>();
			helper.shopType = type;
			// The helper holds the same array object as shopMaterials, which Menu also wraps into
			// shop items, so the shop and the swimmers share the same Material instances.
			helper.availableMaterials = shopMaterials[(int)type];
		}
		return swimmer;
	}

	public static void Menu()
	{
		GameObject camPosStart = Obj("CamPosStart", null, 4f, 2f, -10f);
		// The main camera starts at CamPosStart's world position, (4, 2, -10).
		Make<Camera>("Main Camera").transform.position = camPosStart.transform.position;
		MenuManager menu = Make<MenuManager>("MenuManager");
		menu.camposstart = camPosStart;
		menu.characters = new Character[3];
		for (int i = 0; i < menu.characters.Length; i++)
		{
			// Character i stands at x = i * 4, and its camera spot sits at the same x, 1.5 up and
			// 4 in front, so swimmer 2 is at x 8 with its camera spot at (8, 1.5, -4).
			Transform camPos = Obj("CamPos" + i, null, i * 4f, 1.5f, -4f).transform;
			// Prices are i * 500: 0, 500 and 1000, so the first character costs nothing.
			menu.characters[i] = new Character { go = Swimmer("Swimmer" + i, null, i * 4f), price = i * 500, camPos = camPos };
		}
		menu.moneyText = Make<Text>("Money");
		menu.levelText = Make<Text>("Level");
		menu.price = Make<Text>("Price");
		menu.buyOrSelectButton = Make<Button>("BuyOrSelect");
		menu.btnBuyText = Make<Text>("BuyText", menu.buyOrSelectButton.transform);
		// Four race entries, as many as the race distances set in Race.
		menu.racesTime = new Text[4];
		menu.racesSelection = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			menu.racesTime[i] = Make<Text>("RaceTime" + i);
			menu.racesSelection[i] = Make<Image>("Race" + i + "Selected").gameObject;
		}
		// Ten prices in rising order.
		menu.pricesSkills = new[] { 100, 150, 200, 300, 400, 500, 650, 800, 1000, 1200 };
		menu.staminaLvl = new int[1];
		menu.speedLvl = new int[1];
		menu.dashLvl = new int[1];
		menu.startspeedLvl = new int[1];
		// Bar returns the bar and hands the price Text back through out, straight into the menu's
		// field.
		menu.staminaBar = Bar("Stamina", out menu.staminaPrice);
		menu.speedBar = Bar("Speed", out menu.speedPrice);
		menu.dashBar = Bar("Recovery", out menu.dashPrice);
		menu.startspeedBar = Bar("StartSpeed", out menu.startspeedPrice);
		foreach (ShopType type in Enum.GetValues<ShopType>())
		{
			MaterialsShop shop = Make<MaterialsShop>(type + "Shop");
			shop.shopType = type;
			shop.items = Array.ConvertAll(shopMaterials[(int)type], material => new ShopItem { material = material });
			for (int i = 0; i < shop.items.Length; i++)
			{
				// Item i costs i * 100, so White is 0, Red 100, Blue 200 and Gold 300.
				shop.items[i].price = i * 100;
			}
			// One helper per character, taken from the swimmer child whose index is the shop type.
			shop.renderers = Array.ConvertAll(menu.characters, character => character.go.transform.GetChild((int)type).GetComponent<ShopRendererHelper>());
			shop.buttonBuy = Obj(type + "Buy", shop.transform);
			shop.button = Make<Button>(type + "Button", shop.transform);
			shop.buttonText = Make<Text>(type + "ButtonText", shop.button.transform);
			// The price text hangs under the bare buyButton object.
			shop.price = Make<Text>(type + "Price", shop.buttonBuy.transform);
		}
	}

	static Bar Bar(string skill, out Text price)
	{
		Bar bar = Make<Bar>(skill + "Bar");
		// The Image goes on the same object as the Bar.
		bar.gameObject.AddComponent<Image>();
		price = Make<Text>(skill + "Price");
		return bar;
	}

	public static void Race()
	{
		GameManager manager = Make<GameManager>("GameManager");
		manager.gameObject.AddComponent<AudioSource>();
		manager.camBox = Obj("CamBox").transform;
		// A child of camBox, so it follows camBox at an offset of 3 up and 6 back.
		GameObject followCamera = Obj("FollowCamera", manager.camBox, 0f, 3f, -6f);
		followCamera.transform.localRotation = Quaternion.Euler(new Vector3(10f, -15f, 0f));
		// A fixed camera in world space, turned 90 degrees to the side and tilted down 20.
		GameObject sideCamera = Obj("SideCamera", null, -12f, 6f, 25f);
		sideCamera.transform.rotation = Quaternion.Euler(new Vector3(20f, 90f, 0f));
		manager.cams = new[] { followCamera, sideCamera };
		Array.ForEach(manager.cams, cam => cam.AddComponent<Camera>());
		// The prefabs: one a menu swimmer, under an inactive holder, so that they neither wake nor show.
		GameObject prefabs = Obj("Prefabs");
		GameObject[] models = new GameObject[3];
		for (int i = 0; i < models.Length; i++)
		{
			models[i] = Swimmer("Model" + i, prefabs.transform, 0f);
			models[i].AddComponent<Animator>();
		}
		// This is done after the models are built, so the holder and its contents are created
		// while active and only then switched off.
		prefabs.SetActive(false);
		manager.raceTracks = new Transform[4];
		manager.runners = new PlayerController[4];
		for (int i = 0; i < 4; i++)
		{
			// Tracks are 3 apart on x; each runner starts at its track's x, 0.5 up, and each far
			// wall is 50 along z from its track.
			manager.raceTracks[i] = Obj("Track" + i, null, i * 3f).transform;
			Obj("FarWall" + i, manager.raceTracks[i], 0f, 0f, 50f);
			PlayerController runner = Obj("Runner" + i, null, i * 3f, 0.5f).AddComponent<PlayerController>();
			runner.gameObject.AddComponent<AudioSource>();
			// Runners 0 to 2 are bots; only runner 3 is not.
			runner.isBot = i < 3;
			runner.splashSounds = new[] { new AudioClip() };
			// All four runners share one models array.
			runner.models = models;
			GameObject body = Obj("Body", runner.transform);
			body.AddComponent<BotBorderChecker>();
			body.AddComponent<RotateAnimationFix>();
			Obj("Splash", runner.transform).AddComponent<BuoyancyForce>();
			Obj("NameTag", runner.transform, 0f, 1.5f).AddComponent<Billboard>();
			manager.runners[i] = runner;
		}
		// Five names for four runners.
		manager.names = new List<string> { "Anna", "Boris", "Chen", "Dana", "Emil" };
		// Four distances, one per race entry.
		manager.disRaces = new[] { 100, 200, 300, 600 };
		manager.wndGame = Obj("GameWindow");
		Transform game = manager.wndGame.transform;
		manager.startTimerText = Make<Text>("StartTimer", Obj("StartPanel", game).transform);
		manager.startImage = Make<Image>("StartImage", game);
		manager.disTraveled = Make<Slider>("Distance", game);
		manager.staminaBar = Make<Image>("Stamina", game);
		manager.timeText = Make<Text>("Time", game);
		manager.startButton = Make<Button>("StartButton", game);
		manager.controllPanel = Obj("ControlPanel", game);
		manager.btnRunLeft = Make<Button>("RunLeft", manager.controllPanel.transform);
		manager.btnRunRight = Make<Button>("RunRight", manager.controllPanel.transform);
		// Both run buttons start disabled and their panel hidden.
		manager.btnRunLeft.interactable = manager.btnRunRight.interactable = false;
		manager.controllPanel.SetActive(false);
		manager.tapRun1 = Obj("TapLeft", game);
		manager.tapRun2 = Obj("TapRight", game);
		manager.tap = Obj("Tap", game);
		manager.successImage = Make<Image>("Success", game);
		manager.failedImage = Make<Image>("Failed", game);
		manager.wndWin = Obj("WinWindow");
		Transform win = manager.wndWin.transform;
		manager.raceTimeText = Make<Text>("RaceTime", win);
		manager.raceRewardText = Make<Text>("Reward", win);
		// Three slots, named one-based: Winner1 to Winner3.
		manager.winnersNames = new Text[3];
		manager.winnersStats = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			manager.winnersNames[i] = Make<Text>("Winner" + (i + 1), win);
			manager.winnersStats[i] = Make<Text>("Stats" + (i + 1), win);
		}
		// The win, lose and tutorial windows all start hidden.
		manager.wndWin.SetActive(false);
		manager.wndLose = Obj("LoseWindow");
		manager.wndLose.SetActive(false);
		manager.windowTutorial = Obj("Tutorial");
		manager.windowTutorial.SetActive(false);
		Obj("Water").AddComponent<DynamicWater>();
	}

	public static void BalanceTest()
	{
		TestAds testAds = Make<TestAds>("TestAds");
		// These fields are private, so they are set by reflection through Serialized.
		Serialized(testAds, "loadingPanel", Make<Image>("LoadingPanel").gameObject);
		Serialized(testAds, "charText", Make<Text>("CharText"));
		Serialized(testAds, "bookId", "balance");
		ClickBehaviour click = Make<ClickBehaviour>("ClickBehaviour");
		click.clickObject = testAds.gameObject;
		click.clickFunction = "Reward";
		Make<SceneSwaper>("SceneSwaper");
		AdsActivator activator = Make<AdsActivator>("AdsActivator");
		activator.ads = new[] { Make<Image>("Ad").gameObject };
		// The single ad starts hidden.
		activator.ads[0].SetActive(false);
	}

	// A private field that the scene file fills ([SerializeField]).
	static void Serialized(object component, string field, object value)
	{
		// Only non-public instance fields are found; for a name that matches none, GetField
		// returns null and the call throws NullReferenceException.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}
}
