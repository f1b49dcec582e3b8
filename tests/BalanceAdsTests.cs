using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BalanceAdsTests
{
	static string CharText(string cloud)
	{
		// The variable is set only for this run, then cleared, so that other runs fall back to the
		// game's local copy under Books.
		Environment.SetEnvironmentVariable("LANRIDOR_CLOUD", cloud);
		Play.Start(2);
		Play.Type("wait 0.1");
		Environment.SetEnvironmentVariable("LANRIDOR_CLOUD", null);
		return Play.Text("CharText");
	}

	[Fact]
	public void TheBookComesFromTheCloudFolderOrElseFromTheLocalFileAndASheetlessBookHasNoData()
	{
		string cloud = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(cloud, "balance"));

		// The cloud folder exists but holds no characters.csv, so ReadSheet returns null for that
		// sheet.
		Assert.Contains("Облако доступно\nДанных нет\n", CharText(cloud));
		File.WriteAllText(Path.Combine(cloud, "balance", "characters.csv"), "name,health,age\nZoe,77.5,30\n");
		Assert.Contains("Облако доступно\nЗагружены данные из <b>облака</b>\n0 - Zoe (30) <color=red>77.5</color>\n", CharText(cloud));
		Assert.Contains("<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n0 - Anna (21) <color=red>100</color>\n1 - Boris", CharText(null));
		Directory.Delete(cloud, true);
	}

	[Fact]
	public void TheAdsAnswerIsWrittenAndTheLoadingPanelHidesOnceBothAnswersAreIn()
	{
		Play.Start(2);
		Assert.Equal("Загрузка данных..\n", Play.Text("CharText"));
		Assert.True(Play.Named("LoadingPanel").activeSelf);

		Play.Type("wait 0.1");
		Assert.EndsWith("Не загружены данные по Crosspromo и Youtube\n", Play.Text("CharText"));
		Assert.False(Play.Named("LoadingPanel").activeSelf);
	}

	[Fact]
	public void RewardRestartNextSceneAndTheAdsActivator()
	{
		Play.Start(2);
		Assert.True(Play.Named("Ad").activeSelf);
		Play.Type("wait 0.1", "ClickBehaviour PerformClick");
		Assert.Equal("Reward\n", Play.Text("CharText"));
		Play.Type("SceneSwaper NextScene");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

		Play.Start(2);
		Play.Type("wait 0.1", "TestAds Reward");
		Assert.Equal("Reward\n", Play.Text("CharText"));
		Play.Type("TestAds Restart");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
	}
}
