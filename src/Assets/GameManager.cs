/*
 * Runs one race scene, from countdown to results. Awake reads the saved race settings from
 * PlayerPrefs, gives each runner the waypoints of the track with the same index, makes runners[3]
 * the human player, and copies its upgrade levels to the bots along with a random skill and a
 * name. Update then counts startTimer down from 5, setting attention on all runners, then the
 * player's Attention phase, and finally march on every runner. After that, alternating taps routed
 * to AddSpeed raise tempo and spend stamina. runButtonTimer drains at a rate scaled by tempo and
 * decides when the next tap hint appears. Each finishing runner is passed to EndRace in order, and
 * the shared place counter decides podium slots and the reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{	
	//Singleton
	private static GameManager _instance;
	/// <summary>
	/// Finds the first GameManager in the scene on first use and caches it; returns null if the
	/// scene has none.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<GameManager>();
			}
			
			return _instance;
		}	
	}
	
	//cams
	public GameObject[] cams;
	public Transform camBox;
	private int playerId;
	
	//levelGeneration
	public PlayerController player;
	/// <summary>
	/// Indexed in parallel with runners, so it needs at least runners.Length entries.
	/// </summary>
	public Transform[] raceTracks;
	public PlayerController[] runners;
	/// <summary>
	/// One name is removed per bot, so the list needs at least runners.Length - 1 entries.
	/// </summary>
	public List<string> names;
	
	public bool isRaceWithObstcls;
	/// <summary>
	/// Race length id 0 to 3, read from "idRace"; it picks the slider length, the bot skill range
	/// and the reward formula.
	/// </summary>
	public int idDistance;
	public int[] disRaces;
	public int[] disRacesWithObstcls;
	
	[Header("RaceInfo")]
	public float startTimer;
	public bool isStarted;
	public int missionLevel;
	
	public float raceTime =0;
	
	
	//GUI
	[Header("GUI")]
	public Text startTimerText;
	public Image startImage;
	public Slider disTraveled;
	public Image staminaBar;
	public Text timeText;
	
	public Button startButton;
	public GameObject controllPanel;
	public Button btnRunLeft;
	public Button btnRunRight;
	
	public Text raceTimeText;
	public Text raceRewardText;
	public GameObject wndGame;
	public GameObject wndWin;
	public GameObject wndLose;
	public Text[] winnersNames;
	public Text[] winnersStats;
	
	public GameObject windowTutorial;
	public Image successImage;
	public Image failedImage;
	
	Coroutine successImageCoroutine;
	Coroutine failedImageCoroutine;
	
	public Sprite startIcon;
	
	/// <summary>
	/// Seconds-like countdown until the next tap is due; PositiveInfinity keeps it from ever
	/// expiring.
	/// </summary>
	float runButtonTimer;
	bool isRightBtn;
	public bool raceEnded;
	
	public int money;

	
	
	TimeSpan timeSpan;
    /// <summary>
    /// Finishing position handed to the next runner that reaches EndRace; it starts at 1.
    /// </summary>
    int place = 1;
	int camId;
	
	
	bool isLose;
	
	public GameObject tapRun1,tapRun2;
	public bool rightTrigger,leftTrigger;
	
	public GameObject tap;
	
	float startTime;
	
	DynamicWater dynamicWater;
	
	
	void Awake()
	{
		// Keys that were never saved read as 0.
		money=PlayerPrefs.GetInt("money");
		missionLevel=PlayerPrefs.GetInt("level");
		isRaceWithObstcls=(PlayerPrefs.GetInt("obstcl")==1)?true:false;
		
		idDistance=PlayerPrefs.GetInt("idRace");
		
		// Any other idDistance leaves the slider's maxValue as set in the scene.
		switch(idDistance)
		{
			case 0:
			disTraveled.maxValue=100;
			break;
			case 1:
			disTraveled.maxValue=200;
			break;
			case 2:
			disTraveled.maxValue=300;
			break;
			case 3:
			disTraveled.maxValue=600;
			break;
		}
		
		// Five seconds, matching the /5 used for startImage.fillAmount in Update.
		startTimer=5;
		
		playerId=PlayerPrefs.GetInt("modelId");
		
		for(int i=0; i<runners.Length; i++)
		{
			// GetComponentsInChildren also returns the track's own transform as the first element.
			runners[i].wayPoints=raceTracks[i].GetComponentsInChildren<Transform>();
			runners[i].idRunner=i;
		}
		
		// The human player is always runners[3], so the array needs at least four runners.
		runners[3].isBot=false;
		player=runners[3];
		
		camBox.parent = player.transform;
		camBox.position=player.transform.position;
		
		// The "0" suffix matches index 0 of the level arrays that MenuManager saves.
		player.dashLevel=PlayerPrefs.GetInt("dashLvl0");
		player.staminaLevel=PlayerPrefs.GetInt("staminaLvl0");
		player.speedLevel=PlayerPrefs.GetInt("speedLvl0");
		player.startspeedlevel=PlayerPrefs.GetInt("startspeedLvl0");
		
		bool maxSkill=false;
		
		foreach(PlayerController runner in runners)
		{
			if(runner!=player)
			{
				
				runner.dashLevel = player.dashLevel;
				runner.staminaLevel = player.staminaLevel;
				runner.speedLevel = player.speedLevel;
				runner.startspeedlevel = player.startspeedlevel;
				switch(idDistance)
				{
				case 0:
					// Bots on distances 0 to 2 get a skill between 0.8 and 1. Distance 3 uses 0.9
					// to 1.2.
					runner.skillLevel=UnityEngine.Random.Range(0.8f,1f);			
					break;
				case 1:
					runner.skillLevel=UnityEngine.Random.Range(0.8f,1f);
					break;
				case 2:
					runner.skillLevel=UnityEngine.Random.Range(0.8f,1f);
					break;
				case 3:
					runner.skillLevel=UnityEngine.Random.Range(0.9f,1.2f);
					break;
				}
				
				// The int overload excludes the upper bound. Removing the picked name keeps two
				// bots from sharing one.
				int index = UnityEngine.Random.Range(0, names.Count);
				runner.name = names[index];
				names.RemoveAt(index);
			}
			else
			{
				runner.name = "Player";
				
			}
		}
		
		// Infinity holds Update's tap-hint branch off until March or ApplyReverse sets a finite
		// value.
		runButtonTimer=float.PositiveInfinity;
		
		startImage.color=Color.white;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		dynamicWater = FindObjectOfType<DynamicWater>();
		
		camId = -1;
		ChangeCamera();
		
		if(!PlayerPrefs.HasKey("tutorial"))
		{
			// The pause and tutorial happen once, because the key is written at the same moment.
			Time.timeScale = 0;
			windowTutorial.SetActive(true);
			PlayerPrefs.SetInt("tutorial",1);
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(player.ResetTimer>0)
		{
			player.ResetTimer-=Time.deltaTime;
		}
		
		// The race clock and the distance slider update only while the player is in one of these
		// running phases.
		if(player.phase==PlayerController.RunPhase.March || player.phase==PlayerController.RunPhase.AwaitForReverse || player.phase==PlayerController.RunPhase.Reversing)
		{
			float t = Time.time - startTime;
			
			timeSpan =TimeSpan.FromSeconds(t);
			disTraveled.value=player.distanceTravelled;
			// Milliseconds run from 0 to 999, so 65.25 s shows as "01:05:250".
			timeText.text=string.Format("{0:D2}:{1:D2}:{2:D2}",  timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
		}
		
		
		staminaBar.fillAmount=player.staminaCurrent/player.staminaMax;
		startImage.fillAmount=startTimer/5;
		
		if(!isStarted)
		{
			if(startTimer>0)
			{
				// Truncates to one decimal: 3.47 gives (int)34.7 = 34, shown as 3.4.
				startTimerText.text=((int)(startTimer*10)/10f).ToString();
				startTimer-=Time.deltaTime;
				
			}
			
			// Checked after the decrement. From 1.5 to 1, runners get the attention flag. From 1
			// to 0.02, the player is put in Attention. Below 0.02, the race starts once, and
			// isStarted ends this block.
			if(startTimer<1.5f && startTimer>=1)
			{
				
				foreach(PlayerController runner in runners)
				{
					if(runner.phase!=PlayerController.RunPhase.Attention)
					{
						runner.attention=true;
						
					}
				}
			}
			else if(startTimer<1 && startTimer>0.02f)
			{
				player.phase=PlayerController.RunPhase.Attention;
			}
			else if(startTimer<0.02f)
			{
				btnRunLeft.interactable=true;
				btnRunRight.interactable=true;
				tapRun1.SetActive(true);
				tapRun2.SetActive(true);
				GetComponent<AudioSource>().Play();
				foreach(PlayerController runner in runners)
				{
					runner.march=true;
				}
				isStarted=true;
				startTime=Time.time;
			}
			
			else if(startTimer <=0)
			{
				raceTime+=Time.deltaTime;
			}
		}
		
		// A player still in Attention after the start needs both triggers held at once to begin
		// marching.
		if(player.phase==PlayerController.RunPhase.Attention && isStarted)
		{
			tapRun1.SetActive(true);
			tapRun2.SetActive(true);
			
			if (leftTrigger && rightTrigger)
			{
				March();
			}
		}
		
		if(runButtonTimer>0)
		{
			// Decay scales with tempo: at tempoCurrent = tempoMax, a 0.5 timer empties in 0.125 s;
			// at half tempo it takes 0.25 s.
			runButtonTimer-=4*Time.deltaTime*player.tempoCurrent/player.tempoMax;
		}
		else
		{
			// Once the timer runs out, exactly one hint is shown, picked by the last button
			// pressed. If ResetTimer has also run out, the player is flagged dontClick.
			tapRun1.SetActive(!isRightBtn);
			tapRun2.SetActive(isRightBtn);
			if(player.ResetTimer<=0)
			{
				player.dontClick=true;
			}
		}
	}
	
	
	/// <summary>
	/// Freezes the tap timer, disables both run buttons and shows both hints until ApplyReverse is
	/// called.
	/// </summary>
	public void QueryReverse()
	{
		runButtonTimer=float.PositiveInfinity;
		btnRunLeft.enabled=false;
		btnRunRight.enabled=false;
		tapRun1.SetActive(true);
		tapRun2.SetActive(true);
	}
	
	public void ApplyReverse()
	{
		// isRightBtn false means AddSpeed will next accept only a tap with rBtn true.
		runButtonTimer=1f;
		btnRunLeft.enabled=true;
		btnRunRight.enabled=true;
		isRightBtn=false;
		tapRun1.SetActive(false);
		tapRun2.SetActive(false);
	}
	
	/// <summary>
	/// Above 1 s left, a player in ToStart moves to Attention with dash scaled by the timer: at 4
	/// s, dash is divided by 4; at 1.2 s, it is multiplied by 1.2. At or below 1 s, it forces March
	/// and swaps the start UI for the controls.
	/// </summary>
	public void SetPhase()
	{
		if(startTimer>1)
		{
			if(player.phase==PlayerController.RunPhase.ToStart)
			{
				player.phase=PlayerController.RunPhase.Attention;
				if(startTimer>1.5)
				{
					player.dash/=startTimer;
				}
				else
				{
					player.dash*=startTimer;
				}
					
			}
		}
		else if(startTimer<=1)
		{
			player.phase=PlayerController.RunPhase.March;
			startButton.gameObject.SetActive(false);
			startTimerText.transform.parent.gameObject.SetActive(false);
			controllPanel.SetActive(true);
		}
	}
	
	public void March()
	{
		// Ignored until the countdown reaches 1 s. Setting the timer to 1 delays the first tap
		// hint until it drains.
		if(startTimer<=1)
		{
			player.March();
			startButton.gameObject.SetActive(false);
			startTimerText.transform.parent.gameObject.SetActive(false);
			controllPanel.SetActive(true);
			runButtonTimer=1;
			tapRun1.SetActive(false);
			tapRun2.SetActive(false);
			btnRunLeft.interactable=true;
			btnRunRight.interactable=true;
		}
	}
	
	
	public void ShowTutorial()
	{
		Time.timeScale=0;
		windowTutorial.SetActive(true);
	}
	
	public void AddSpeed(bool rBtn)
	{
		// Taps count only while the controls are visible, and only on the opposite button to the
		// last accepted tap.
		if(!controllPanel.activeSelf)return;
		
		if(rBtn!=isRightBtn)
		{
			// A late tap, after the timer expired, resets tempo to tempoMax. An on-time tap adds
			// player.speed, capped at 1.2 × tempoMax: with max 10, current 11 and speed 2, the
			// result is 12. Either kind needs at least 10 stamina.
			if(runButtonTimer<=0)
			{
				if (player.staminaCurrent>=10)
				{
					player.dontClick = false;
					player.ResetTimer = player.initResetTimer;
					isRightBtn = rBtn;
					player.tempoCurrent = player.tempoMax;
					if(player.tempoCurrent>player.tempoMax*1.2f)player.tempoCurrent=player.tempoMax*1.2f;
					player.staminaCurrent -= player.staminaspend;
					runButtonTimer = 0.5f;
					// Stops the previous flash so two fades don't write to the same image.
					if(successImageCoroutine != null)StopCoroutine(successImageCoroutine);
					successImageCoroutine = StartCoroutine(CrossFadeAlpha(successImage,Color.green,0.5f));
				}
			}
			else if (player.staminaCurrent>=10)
			{
				player.ResetTimer = player.initResetTimer;
				player.dontClick = false;
				isRightBtn = rBtn;
				player.tempoCurrent +=player.speed;
				if(player.tempoCurrent>player.tempoMax*1.2f)player.tempoCurrent=player.tempoMax*1.2f;
				player.staminaCurrent -= player.staminaspend;
				runButtonTimer = 0.5f;
				if(successImageCoroutine != null)StopCoroutine(successImageCoroutine);
				successImageCoroutine = StartCoroutine(CrossFadeAlpha(successImage,Color.green,0.5f));
			}
		}
	}
	
	/// <summary>
	/// Alpha falls by the frame's scaled delta time, so a full-alpha colour fades in about one
	/// second. While timeScale is 0, the fade stalls.
	/// </summary>
	IEnumerator CrossFadeAlpha(Image image, Color color, float duration)
	{	
		image.color=color;
		while (color.a > 0.0f)
		{
			yield return 0;
			color.a -= Time.deltaTime;
			image.color = color;
		}
	}
	
	public void SetRightTrigger(bool on)
	{
		rightTrigger = on;
	}
	
	public void SetLeftTrigger(bool on)
	{
		leftTrigger = on;
	}
	
	public void ChangeCamera()
	{
		// Start calls this with camId -1, so the first camera shown is index 0; later calls cycle
		// and wrap.
		camId++;
		
		if(camId==cams.Length)
		{
			camId=0;
		}
		
		foreach(GameObject cam in cams)
		{
			cam.SetActive(false);
		}
		cams[camId].SetActive(true);
	}
	
	public void SetTimeScale(int t)
	{
		// 0 pauses the game and 1 resumes it, for example when closing the tutorial.
		Time.timeScale=t;
	}
	
	public void LoadLevel(int idLevel)
	{
		// Loads a scene by build index.
		Application.LoadLevel(idLevel);
	}
	
	//Final
	
	public void EndRace(PlayerController character)
	{
		// Called once per finisher. Only places 1 to 3 earn (base − place) × 25, with base 5, 6, 7
		// or 9 for distances 0 to 3. On distance 2, place 1 earns 150 and place 3 earns 100.
		int awardMoneyPlace = 0;
		if (place<4)
		{
			awardMoneyPlace=0;
			switch(idDistance)
			{
			case 0:
				awardMoneyPlace = (5 -place)*25;
				break;
			case 1:
				awardMoneyPlace = (6 -place)*25;
				break;
			case 2:
				awardMoneyPlace = (7 -place)*25;
				break;
			case 3:
				awardMoneyPlace = (9 -place)*25;
				break;
			}
			
			// winnersNames and winnersStats need at least three entries.
			winnersNames[place-1].text = character.name;
			winnersStats[place-1].text = "Time: " + timeText.text + "\nReward: " + awardMoneyPlace;
		}
		// Only the human player's finish closes the race UI, pays out and saves.
		if(!character.isBot)
		{
			wndGame.SetActive(false);
			raceEnded=true;
			wndWin.SetActive(true);
			
			money+=awardMoneyPlace;
			// With no reward, the string passed to GBNHZshow.Instance.Show depends on the
			// distance.
			if(awardMoneyPlace==0)
			{
				if(idDistance != 3)
				GBNHZshow.Instance.Show("win");
				else GBNHZshow.Instance.Show("lose");
			}
			PlayerPrefs.SetInt("money",money);
			
			raceRewardText.text =awardMoneyPlace.ToString();
			
			timeSpan = TimeSpan.FromSeconds(raceTime);
			// Saved under "raceTime" plus the distance id; MenuManager shows it in its race-time
			// list.
			raceTime = Time.time-startTime;
			raceTimeText.text =timeText.text;
			PlayerPrefs.SetFloat("raceTime" + idDistance.ToString(),raceTime);
			LANRIDORFlurry.Instance.pSetEventKeyVal("Win Race "+idDistance.ToString(),place.ToString()+" place");
			// Marks the player's own podium row in red.
			if (place<4)winnersNames[place-1].color=Color.red;
		}
		// Increments for every finisher, including the player, so later callers get the next
		// place.
		place++;
	}
	
	
	public void ToggleWater()
	{
		// dynamicWater is looked up in Start, so this must not run before Start.
		dynamicWater.gameObject.SetActive(!dynamicWater.gameObject.activeSelf);
	}
	
	
}
