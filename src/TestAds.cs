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
		LANRIDORCloud.FetchBook(bookId, new Action<string, bool>(OnLoad));
		GBNHZinit.AddOnLoadListener(new Action<bool>(OnAdsLoad));
		charText.text = "Загрузка данных..\n";
    }

	private void OnDestroy()
	{
		GBNHZinit.RemoveOnLoadListener(new Action<bool>(OnAdsLoad));
	}

	private void OnAdsLoad(bool ok)
	{
        string text = this.charText.text;
		this.charText.text = text + ((!ok) ? "Не загружены данные по Crosspromo и Youtube\n" : "Загружены данные по Crosspromo и Youtube\n");
		this.adsLoaded = true;
		if (this.balanceLoaded)
		{
			this.loadingPanel.SetActive(false);
		}
	}

	private void OnLoad(string id, bool succsess)
	{
		if (id == bookId)
		{
			TestAds.CharInfo[] array = LANRIDORCloud.ReadSheet<TestAds.CharInfo>(bookId, "characters");
			if (array != null)
			{
				string text = this.charText.text;
				this.charText.text = text + ((!succsess) ? "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n" : "Облако доступно\nЗагружены данные из <b>облака</b>\n");
				for (int i = 0; i < array.Length; i++)
				{
					Text charText = this.charText;
					string text2 = charText.text;
					charText.text = text2 + i.ToString() + " - " + array[i].name + " (" + array[i].age + ") <color=red>" + array[i].health + "</color>\n";
				}
			}
			else
			{
				string text3 = this.charText.text;
				this.charText.text = text3 + ((!succsess) ? "<color=red>Облако недоступно</color>\nДанных в файле нет\n" : "Облако доступно\nДанных нет\n");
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
