/*
 * Runs the main menu: character shop, skill upgrades, level and race choice. Start loads money,
 * owned and chosen characters, level, current race, saved race times and upgrade levels from
 * PlayerPrefs into fields. Update redraws every label, bar, price and the buy/select button from
 * those fields each frame. Button handlers change the fields and call Save, which writes all of
 * them back. Camera moves run one at a time through camCoroutine, which is stopped before each new
 * move starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One shop character: its scene object, price, ownership flag and the camera anchor used when it
/// is viewed.
/// </summary>
[Serializable]
public class Character
{
	public GameObject go;
	public int price;
	public bool bought;
	public Transform camPos;
}

public class MenuManager : MonoBehaviour 
{
	public GameObject camposstart;
	public int selectedLevel;
	
	/// <summary>
	/// selectedModel is the character being previewed; modelId is the committed one saved as
	/// "modelId".
	/// </summary>
	public int selectedModel;
	public int modelId;
	
	public Character[] characters;
	
	public int money;
	
	public Text levelText;
	public Text moneyText;
	
	public Text[] racesTime;
	
	public Button buyOrSelectButton;
	public Text price;
	public Text btnBuyText;
	
	TimeSpan timeSpan;
	
	/// <summary>
	/// Only index 0 is shown and upgraded. Loading and saving loop over staminaLvl.Length, so the
	/// other three arrays must be at least that long.
	/// </summary>
	public int[] staminaLvl;
	public int[] speedLvl; 
	public int[] dashLvl;
	public int[] startspeedLvl;

	public Bar staminaBar;
	public Bar speedBar;
	public Bar dashBar;
	public Bar startspeedBar;
	
	/// <summary>
	/// Indexed by the current level from 0 to 9, so it needs ten entries.
	/// </summary>
	public int[] pricesSkills;
	public Text staminaPrice,speedPrice,dashPrice,startspeedPrice;
	public GameObject[] racesSelection;
	
	public Transform cam;
	
	Coroutine camCoroutine;
	
	public int paidVersionMoney = 2000;
	
	// Use this for initialization
	void Start () 
	{
		money=PlayerPrefs.GetInt("money",0);
		// Writes the value back so the "money" key exists from here on.
		PlayerPrefs.SetInt("money",money);
		
		modelId=selectedModel=PlayerPrefs.GetInt("modelId");
		selectedLevel=PlayerPrefs.GetInt("level",1);
		
		// Starts at 1 because character 0 is always owned.
		for(int i=1; i<characters.Length; i++)
		{
			characters[i].bought=(PlayerPrefs.GetInt("bModels_"+i)==0)?false:true;
		}
		characters[0].bought=true;
		
		int currRace =  PlayerPrefs.GetInt("idRace");
		foreach(GameObject race in racesSelection)race.SetActive(false);
		// The saved "idRace" must be a valid index into racesSelection.
		racesSelection[currRace].SetActive(true);
		
		foreach(Character character in characters)character.go.SetActive(false);
		characters[selectedModel].go.SetActive(true);
		for(int i=0; i<racesTime.Length; i++)
		{
			// A distance with no saved time reads as 0 and shows "00:00:00".
			timeSpan =TimeSpan.FromSeconds(PlayerPrefs.GetFloat("raceTime" + i.ToString()) );
			racesTime[i].text=string.Format("{0:D2}:{1:D2}:{2:D2}",  timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
		}
		
		for(int i=0;i<staminaLvl.Length;i++)
		{
			staminaLvl[i]=PlayerPrefs.GetInt("staminaLvl"+i);
		}
		for(int i=0;i<staminaLvl.Length;i++)
		{
			speedLvl[i]=PlayerPrefs.GetInt("speedLvl"+i);
		}
		for(int i=0;i<staminaLvl.Length;i++)
		{
			dashLvl[i]=PlayerPrefs.GetInt("dashLvl"+i);
		}
		for(int i=0;i<staminaLvl.Length;i++)
		{
			startspeedLvl[i]=PlayerPrefs.GetInt("startspeedLvl"+i);
		}
		
		cam=Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Forced every frame, so any pause left over from the race scene is cleared in the menu.
		Time.timeScale = 1;
		// Clears all saved data. Values already loaded into fields stay until the scene reloads.
		if(Input.GetKeyDown(KeyCode.S)) PlayerPrefs.DeleteAll();
		
		
		
		moneyText.text=money.ToString();
		
		levelText.text=selectedLevel.ToString();
		
		price.text=characters[selectedModel].price.ToString();
		
		staminaBar.Fill=staminaLvl[0];
		speedBar.Fill=speedLvl[0];
		startspeedBar.Fill=startspeedLvl[0];
		if(dashBar!=null)dashBar.Fill=dashLvl[0];
		
		// Level 10 is the cap; below it, the price is the entry at the current level.
		if(staminaLvl[0]<10)
			staminaPrice.text=pricesSkills[staminaLvl[0]].ToString();
		else
			staminaPrice.text="MAX";
			
		if(speedLvl[0]<10)
			speedPrice.text=pricesSkills[speedLvl[0]].ToString();
		else
			speedPrice.text="MAX";
		
		if(dashBar!=null)
		{
			if(dashLvl[0]<10)
				dashPrice.text=pricesSkills[dashLvl[0]].ToString();
			else
				dashPrice.text="MAX";
		}
		
		if(startspeedBar!=null)
		{
			if(startspeedLvl[0]<10)
				startspeedPrice.text=pricesSkills[startspeedLvl[0]].ToString();
			else
				startspeedPrice.text="MAX";
		}
		
		// An owned character can be selected unless it is already the committed one. An unowned
		// one shows its price and stays clickable.
		if(characters[selectedModel].bought)
		{
			price.gameObject.SetActive(false);
			if(selectedModel==modelId)
			{
				
				btnBuyText.text="SELECTED";
				buyOrSelectButton.interactable=false;
			}
			else
			{
				btnBuyText.text="SELECT";				
				buyOrSelectButton.interactable=true;
			}
		}
		else
		{
			price.gameObject.SetActive(true);
			btnBuyText.text="";
			buyOrSelectButton.interactable=true;
		}
		
		
	}
	
	/// <summary>
	/// Deducts the price and saves only when money covers it, then reports whether it did;
	/// MaterialsShop uses this.
	/// </summary>
	public bool Buy(int price)
	{
		if(money>= price)
		{
			money-=price;
			Save();
			return true;
		}
		return false;
	}
	
	public void EnterShop()
	{
		if(camCoroutine!=null)
		{
			StopCoroutine(camCoroutine);
		}
		camCoroutine=StartCoroutine(SetCamPos(0.5f,characters[selectedModel].camPos));
	}
	
	public void Exitshop()
	{
		if(camCoroutine!=null)
		{
			StopCoroutine(camCoroutine);
		}
		
		camCoroutine=StartCoroutine(SetCamPos(0.5f,camposstart.transform));
	}
	
	/// <summary>
	/// Wraps at both ends: with 4 characters, index 3 + 1 gives 0 and index 0 − 1 gives 3.
	/// </summary>
	public void ChangeSelectedModel(int side)
	{
		
		selectedModel+=side;
		if(selectedModel<0)
		{
			selectedModel=characters.Length-1;
		}
		if(selectedModel==characters.Length)
		{
			selectedModel=0;
		}
		if(camCoroutine!=null)
		{
			StopCoroutine(camCoroutine);
		}
		camCoroutine=StartCoroutine(SetCamPos(0.5f,characters[selectedModel].camPos));
		foreach(Character character in characters)character.go.SetActive(false);
		characters[selectedModel].go.SetActive(true);
		
	}
	
	/// <summary>
	/// t rises by delta/time each frame, so t reaches 1 after about 0.5 s here. Each frame lerps
	/// from the current pose by the SmoothStep of t, then holds the camera at the target until the
	/// next move stops this coroutine.
	/// </summary>
	IEnumerator SetCamPos(float time,Transform target)
	{
		float t = 0;
		
		while(time>0)
		{
			t+= Time.deltaTime / time;
			float step=Mathf.SmoothStep(0,1,t);
			cam.position=Vector3.Lerp(cam.position,target.position,step);
			cam.rotation=Quaternion.Lerp(cam.rotation,target.rotation, step);
			yield return 0;
		}
		camCoroutine = null;
	}	
	
	public void BuyOrSelectModel()
	{
		// An owned character is just committed. An unowned one is paid for, marked owned and
		// committed only when money covers its price.
		if(characters[selectedModel].bought)
		{
			modelId=selectedModel;
			LANRIDORFlurry.Instance.pSetEventKeyVal("Select Model ",modelId.ToString());
			Save();
		}
		else if(money>=characters[selectedModel].price)
		{	
			GBNHZshow.Instance.Show("buyitem");
			money-=characters[selectedModel].price;
			modelId=selectedModel;
			characters[selectedModel].bought=true;
			
			LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Model ",modelId.ToString());
			Save();
		}
		
		
	}
	
	public void ChangeLevel(int side)
	{

		// Wraps within 1 to 10.
		selectedLevel+=side;
		if(selectedLevel<1)
		{
			selectedLevel=10;
		}
		if(selectedLevel>10)
		{
			selectedLevel=1;
		}
	}
	
	public void SelectRace(int idRace)
	{
		// Saved immediately; GameManager's Awake reads it as idDistance.
		PlayerPrefs.SetInt("idRace",idRace);
	}
	
	public void StartGame()
	{
		// The level is saved before scene 1 loads, because GameManager reads "level" in Awake.
		LANRIDORFlurry.Instance.pSetEventKeyVal("Start Level ",selectedLevel.ToString());
		PlayerPrefs.SetInt("level",selectedLevel);
		Application.LoadLevel(1);	
	}
	public void Save()
	{
		PlayerPrefs.SetInt("money",money);
		PlayerPrefs.SetInt("modelId",modelId);
		
		for(int i=0; i<characters.Length; i++)
		{
			PlayerPrefs.SetInt("bModels_"+i,characters[i].bought?1:0);
		}
		
		for(int i=0;i<staminaLvl.Length;i++)
		{
			PlayerPrefs.SetInt("staminaLvl"+i,staminaLvl[i]);
		}
		for(int i=0;i<staminaLvl.Length;i++)
		{
			PlayerPrefs.SetInt("speedLvl"+i,speedLvl[i]);
		}
		for(int i=0;i<staminaLvl.Length;i++)
		{
			PlayerPrefs.SetInt("dashLvl"+i,dashLvl[i]);
		}
		for(int i=0;i<staminaLvl.Length;i++)
		{
			PlayerPrefs.SetInt("startspeedLvl"+i,startspeedLvl[i]);
		}
	}
	
	public void ExitShop()
	{
		// Drops any uncommitted preview and returns the camera to the committed character.
		selectedModel=modelId;
		if(camCoroutine!=null)
		{
			StopCoroutine(camCoroutine);
		}
		camCoroutine=StartCoroutine(SetCamPos(0.5f,characters[selectedModel].camPos));
		
		// Counts exits in "adsShop". Every third exit calls DelayedAds.ShowDelayed(4.5f) and
		// resets the count.
		int shopItemchanged = PlayerPrefs.GetInt("adsShop",0);
		shopItemchanged++;
		if(shopItemchanged == 3)
		{
			DelayedAds.ShowDelayed(4.5f);
			shopItemchanged = 0;
		}
		
		PlayerPrefs.SetInt("adsShop",shopItemchanged);
		
	}
	
	public void UpgradeSkill(int idSkill)
	{

		// Ids 0 to 3 are stamina, speed, dash and start speed; other ids do nothing. Each id needs
		// a level below 10 and money for the current level's price: at level 2 it costs
		// pricesSkills[2], then the level becomes 3.
		switch(idSkill)
		{
			
			case 0:
			if(staminaLvl[0]<10 && money>= pricesSkills[staminaLvl[0]])
			{
			money-=pricesSkills[staminaLvl[0]];
			staminaLvl[0]++;
			GBNHZshow.Instance.Show("upgrade");
			LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade Endurance Lvl ",staminaLvl[0].ToString());
			Save();
			}
			break;
			
			case 1:
			if(speedLvl[0]<10 && money>= pricesSkills[speedLvl[0]])
			{
			money-=pricesSkills[speedLvl[0]];
			speedLvl[0]++;
			GBNHZshow.Instance.Show("upgrade");
			LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade Speed Lvl ",speedLvl[0].ToString());
			Save();
			}
			break;
			
			case 2:
			if(dashLvl[0]<10 && money>= pricesSkills[dashLvl[0]])
			{
			money-=pricesSkills[dashLvl[0]];
			dashLvl[0]++;
			GBNHZshow.Instance.Show("upgrade");
			LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade Recovery Lvl ",dashLvl[0].ToString());
			Save();
			}
			break;
			
			case 3:
			if(startspeedLvl[0]<10 && money>= pricesSkills[startspeedLvl[0]])
			{
			money-=pricesSkills[startspeedLvl[0]];
			startspeedLvl[0]++;
			GBNHZshow.Instance.Show("upgrade");
			LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade Start Speed Lvl ",startspeedLvl[0].ToString());
			Save();
			}
			break;
		}
	}
	
	public void EnterInShop()
	{
		
	}
}
