/*
 * Shows a loading panel while two independent loads run: a book fetched by bookId through
 * LANRIDORCloud, and a load reported through GBNHZinit. Each callback appends a status line to
 * charText and sets its own flag, and whichever finishes second hides the panel. Restart shows the
 * panel and reloads scene 0, and Reward replaces the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour
{
	[Serializable]
	public class CharInfo
	{
		public string name;

		public int age;

		public float health;
	}
    
	[SerializeField]
	private GameObject loadingPanel;

	[SerializeField]
	private Text charText;
    
	[SerializeField]
	private string bookId;

	private bool adsLoaded;

	private bool balanceLoaded;
	private void Start()
	{
		loadingPanel.SetActive(true);
		LANRIDORCloud.FetchBook(bookId, OnLoad);
		GBNHZinit.AddOnLoadListener(OnAdsLoad);
		charText.text = "Загрузка данных..\n";
    }

	private void OnDestroy()
	{
		// Unregisters the listener added in Start so it is not called after this object is
		// destroyed.
		GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
	}

	private void OnAdsLoad(bool ok)
	{
		this.charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
		this.adsLoaded = true;
		if (this.balanceLoaded)
		{
			this.loadingPanel.SetActive(false);
		}
	}

	private void OnLoad(string id, bool success)
	{
		// Callbacks for other book ids are ignored and do not set balanceLoaded.
		if (id == bookId)
		{
			// The sheet's rows fill CharInfo entries. A null result takes the no-data branch,
			// which still counts as loaded.
			CharInfo[] characters = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
			if (characters != null)
			{
				this.charText.text += success ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
				for (int i = 0; i < characters.Length; i++)
				{
					this.charText.text += i + " - " + characters[i].name + " (" + characters[i].age + ") <color=red>" + characters[i].health + "</color>\n";
				}
			}
			else
			{
				this.charText.text += success ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
			}
			this.balanceLoaded = true;
			if (this.adsLoaded)
			{
				this.loadingPanel.SetActive(false);
			}
		}
	}

	public void Restart()
	{
		this.loadingPanel.SetActive(true);
		SceneManager.LoadScene(0);
	}

	public void Reward()
	{
		this.charText.text = "Reward\n";
	}
}
