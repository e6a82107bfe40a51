using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily reward, the cross promo, the localization, the world-space arrows, the popup and the
/// wave obstacle, tried in MainScene as the host builds it.
/// </summary>
public class ExtrasTests : IDisposable
{
	static readonly string ShippedSettings = Custom_ID.SettingPath_Android;

	public ExtrasTests()
	{
		NewProcess();
	}

	public void Dispose()
	{
		NewProcess();
		Custom_ID.SettingPath_Android = ShippedSettings;
	}

	// The cross promo's launch count lives in statics: a new process starts them afresh.
	static void NewProcess()
	{
		Data_CrossPromo.isInitial = true;
		Data_CrossPromo.GamePlayCount = 0;
		Data_CrossPromo.Set_InHouseGameOverCount = 1;
	}

	static void Relaunch()
	{
		NewProcess();
		Harness.Start("MainScene", keepData: true);
	}

	static GameObject Find(string path)
	{
		return Commands.Find(path);
	}

	static string Today(int days)
	{
		return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd");
	}

	[Fact]
	public void DailyRewardClaimsCoinsAndOnDayFiveACharacter()
	{
		Harness.Start("MainScene");
		Harness.Run("wait 1");
		Assert.True(Find("Canvas/weeklyReward").activeSelf);
		Assert.Equal(1, Game.SaveData.loginStreak);
		Assert.False(Find("Canvas/weeklyReward/close").activeSelf);
		Harness.Run("click Canvas/weeklyReward/claim", "wait 3");
		Assert.Equal(20, Game.coins);
		Assert.Contains("\"coins\":20", PlayerPrefs.GetString("save", ""));
		string screen = Harness.Run("wait 1", "screen");
		Assert.Contains("weeklyReward/timers/hours: 23", screen);
		Harness.Run("click Canvas/weeklyReward/close", "wait 1");
		Assert.False(Find("Canvas/weeklyReward").activeSelf);

		Relaunch();
		Harness.Run("wait 1");
		Assert.False(Find("Canvas/weeklyReward").activeSelf);

		Game.SaveData.lastLoginDay = Today(-1);
		Game.SaveData.loginStreak = 4;
		Game.SaveGame();
		Relaunch();
		Harness.Run("wait 1");
		int locked = Game.DB.charachters.Count(c => !c.unlocked);
		Harness.Run("click Canvas/weeklyReward/claimChar", "wait 1");
		Assert.Equal(locked - 1, Game.DB.charachters.Count(c => !c.unlocked));
		Assert.False(Game.UI.prizeMenu.hidden);
		Assert.Contains(Game.DB.charachters, c => c.unlocked && c.name == Game.UI.prizeMenu.prizeText.text);
		Assert.Equal(20, Game.coins);
		Assert.False(Find("Canvas/weeklyReward").activeSelf);

		// Closed before the coins land: they are still added and saved; shown again, it closes.
		Game.SaveData.lastLoginDay = Today(-1);
		Game.SaveGame();
		Relaunch();
		Harness.Run("wait 1", "click Canvas/weeklyReward/claim", "click Canvas/weeklyReward/close", "wait 3");
		Assert.Contains("\"coins\":40", PlayerPrefs.GetString("save", ""));
		Find("Canvas/weeklyReward").GetComponent<WeeklyReward>().Show(6, false, TimeSpan.FromHours(1));
		Harness.Run("click Canvas/weeklyReward/close", "wait 1");
		Assert.False(Find("Canvas/weeklyReward").activeSelf);
	}

	// The streak grows on consecutive days, wraps after day 7 and restarts after a missed day; the
	// strip starts at day min(streak, 3) with the reached days pink; day 5 claims the character.
	[Theory]
	[InlineData(-1, 1, 2, "DAY 2", 1)]
	[InlineData(-1, 4, 5, "DAY 3", 3)]
	[InlineData(-1, 7, 1, "DAY 1", 1)]
	[InlineData(-2, 4, 1, "DAY 1", 1)]
	public void DailyRewardStreakAndStrip(int lastDay, int streak, int expected, string first, int pink)
	{
		Harness.Start("MainScene");
		Game.SaveData.lastLoginDay = Today(lastDay);
		Game.SaveData.loginStreak = streak;
		Game.SaveGame();
		Relaunch();
		Harness.Run("wait 1");
		Assert.Equal(expected, Game.SaveData.loginStreak);
		Assert.Equal(first, Find("Canvas/weeklyReward/day0/dayText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(pink, Enumerable.Range(0, 5).Count(i => Find("Canvas/weeklyReward/day" + i + "/pink").activeSelf));
		Assert.Equal("20", Find("Canvas/weeklyReward/day4/coinText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(expected == 5, Find("Canvas/weeklyReward/claimChar").activeSelf);
		Assert.Equal(expected != 5, Find("Canvas/weeklyReward/claim").activeSelf);
	}

	[Fact]
	public void CrossPromoShowsFromTheSecondLaunch()
	{
		Harness.Start("MainScene");
		Harness.Run("wait 1");
		Assert.False(Find("CrossPromo/panel/anchor/promo").activeSelf);

		Relaunch();
		Harness.Run("wait 1");
		Assert.True(Find("CrossPromo/panel/anchor/promo").activeSelf);
		Assert.NotNull(Find("CrossPromo/panel/anchor/promo/image").GetComponent<UITexture>().mainTexture);
		Assert.True(Find("UICamera").activeSelf);
		string output = Harness.Run("click CrossPromo/panel/anchor/promo/yes");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.promoone", output);
		Assert.False(Find("CrossPromo/panel").activeSelf);
		Assert.False(Find("UICamera").activeSelf);

		// A promo shown during a run pauses it.
		Harness.Run("click Canvas/startScreen/play", "wait 4");
		Assert.True(Game.isPlaying);
		CustomCrossPromo.instance.initCrossPromo();
		Harness.Run("wait 0.1");
		Assert.True(Game.isPaused);
	}

	// No promo with remove-ads or when every promoted app is installed; an installed one is skipped;
	// no hides the panel.
	[Theory]
	[InlineData(false, "", 0)]
	[InlineData(false, "com.example.promoone", 1)]
	[InlineData(false, "com.example.promoone com.example.promotwo", -1)]
	[InlineData(true, "", -1)]
	public void CrossPromoSkipsInstalledAppsAndRemoveAds(bool removeAds, string installed, int shown)
	{
		Harness.Start("MainScene");
		PlayerPrefs.SetInt("removeads", removeAds ? 1 : 0);
		Relaunch();
		EngineHost.InstalledPackages.AddRange(installed.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		Harness.Run("wait 1");
		Assert.Equal(shown >= 0, Find("CrossPromo/panel/anchor/promo").activeSelf);
		if (shown < 0)
			return;
		Assert.Equal(shown, CustomCrossPromo.SelectedIndex);
		Assert.DoesNotContain("OpenURL", Harness.Run("click CrossPromo/panel/anchor/promo/no"));
		Assert.False(Find("CrossPromo/panel").activeSelf);
		Assert.Null(Find("CrossPromo/panel/anchor/promo/image").GetComponent<UITexture>().mainTexture);
	}

	static string Settings(string threshold, string frequencies)
	{
		string path = Path.Combine(EngineHost.DataPath, "promo-settings.txt");
		File.WriteAllLines(path, new[]
		{
			"ADSeconds", "-", "30", "Set_InHouseGameOverCount", "-", threshold, "Banner", "#",
			"Data/CrossPromoBlank.png;Data/CrossPromoBlank.png", "https://a.example;https://b.example",
			frequencies, "com.a;com.b", "2;1", "#", "#", "#",
		});
		return "file://" + path;
	}

	// The settings file: each key, a skipped line, its value; the Banner block's five lists.
	[Fact]
	public void CrossPromoSettingsFileIsRead()
	{
		Harness.Start("MainScene");
		Custom_ID.SettingPath_Android = Settings("0", "1;1");
		Relaunch();
		Harness.Run("wait 1");
		Assert.Equal(30, Data_CrossPromo.ADSeconds);
		Assert.Equal(0, Data_CrossPromo.Set_InHouseGameOverCount);
		Assert.True(File.Exists(Path.Combine(EngineHost.DataPath, "SettingsCrossPromo.txt")));
		Assert.True(Find("CrossPromo/panel/anchor/promo").activeSelf);
		Assert.Contains("OpenURL: https://a.example", Harness.Run("click CrossPromo/panel/anchor/promo/yes"));
	}

	// From the highest index down, each promo shows as many launches as its frequency, then the
	// rotation starts again; after 9 hours away it starts again from the top.
	[Fact]
	public void CrossPromoRotatesByIndexAndFrequency()
	{
		Harness.Start("MainScene");
		Custom_ID.SettingPath_Android = Settings("1", "2;2");
		var shown = new int[7];
		for (int i = 0; i < shown.Length; i++)
		{
			Relaunch();
			Harness.Run("wait 0.2");
			shown[i] = CustomCrossPromo.SelectedIndex;
		}
		Assert.Equal(new[] { 0, 0, 1, 1, 0, 0, 0 }, shown);
		// Next would be the second promo (as on the third launch), but not after 9 hours away.
		PlayerPrefs.SetString("sysLastLogin", DateTime.Now.AddHours(-10).ToBinary().ToString());
		Relaunch();
		Harness.Run("wait 0.2");
		Assert.Equal(0, CustomCrossPromo.SelectedIndex);
	}

	[Fact]
	public void SystemLanguagePicksTheLabels()
	{
		Harness.Start("MainScene", language: SystemLanguage.French);
		Assert.Contains("startScreen/play/Text: JOUER", Harness.Run("wait 0.5", "screen"));
	}

	// Named languages (Thai as "Thailand", Vietnamese with its trailing space) and the fallback to
	// English for any other; an unknown key stays as it is.
	[Theory]
	[InlineData(SystemLanguage.German, "PLAY", "SPIELEN")]
	[InlineData(SystemLanguage.Thai, "PLAY", "เล่น")]
	[InlineData(SystemLanguage.Vietnamese, "PLAY", "CHƠI")]
	[InlineData(SystemLanguage.ChineseTraditional, "PLAY", "开始")]
	[InlineData(SystemLanguage.Italian, "PLAY", "PLAY")]
	[InlineData(SystemLanguage.French, "NO SUCH KEY", "NO SUCH KEY")]
	public void LocalizationFallsBackToEnglish(SystemLanguage language, string key, string expected)
	{
		Harness.Start("MainScene", language: language);
		Assert.Equal(expected, Local.Localize(key));
	}

	[Fact]
	public void HoldingAnArrowTurnsTheBoard()
	{
		Harness.Start("MainScene");
		var board = Find("Main Camera/WorldUI/shit").transform;
		// The right arrow sits at the right edge, halfway up: x 5.125 of 5.625 world units.
		Assert.Contains("Began", Harness.Run("touch 1032 960 1"));
		Assert.InRange(board.localEulerAngles.z, 95f, 105f);
		Harness.Run("touch 48 960 0.5");
		Assert.InRange(board.localEulerAngles.z, 45f, 55f);
		Assert.DoesNotContain("Began", Harness.Run("touch 540 960 0.5"));
		Assert.InRange(board.localEulerAngles.z, 45f, 55f);
	}

	// The camera is 11.25 by 20 units; a 1-unit sprite stays half its scaled size plus the offset
	// inside the edge of its anchor; centred axes are left alone.
	[Theory]
	[InlineData(TextAnchor.UpperLeft, 1f, -4.925f, 9.2f)]
	[InlineData(TextAnchor.UpperCenter, 1f, 3f, 9.2f)]
	[InlineData(TextAnchor.MiddleRight, 1f, 4.925f, 3f)]
	[InlineData(TextAnchor.LowerCenter, 1f, 3f, -9.2f)]
	[InlineData(TextAnchor.LowerRight, 2f, 4.425f, -9.2f)]
	public void ArrowsAreLaidOutByAnchor(TextAnchor anchor, float scale, float x, float y)
	{
		Harness.Start("MainScene");
		var element = new GameObject("element").AddComponent<WUIElement>();
		element.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), Vector2.zero);
		element.transform.localScale = new Vector3(scale, 1f, 1f);
		element.transform.localPosition = new Vector3(3f, 3f, 0f);
		element.anchor = anchor;
		element.offset = new Vector2(0.2f, 0.3f);
		element.DoLayout();
		Assert.Equal(x, element.transform.localPosition.x, 3);
		Assert.Equal(y, element.transform.localPosition.y, 3);
	}

	[Fact]
	public void PopupShrinksIntoItsButtonAndGrowsBack()
	{
		Harness.Start("MainScene");
		var popup = Find("Canvas/popup").GetComponent<DUI.DUIPopup>();
		var origin = Find("Canvas/popupButton").GetComponent<RectTransform>().anchoredPosition;
		var visible = popup.rectTransform.anchoredPosition;
		Assert.False(popup.gameObject.activeSelf);
		Harness.Run("click Canvas/popupButton", "wait 0.1");
		Assert.True(popup.gameObject.activeSelf);
		Assert.InRange(popup.rectTransform.localScale.x, 0.01f, 0.99f);
		Assert.InRange(popup.rectTransform.anchoredPosition.x, visible.x + 1f, origin.x - 1f);
		Harness.Run("wait 0.5");
		Assert.Equal(1f, popup.rectTransform.localScale.x);
		Assert.Equal(visible, popup.rectTransform.anchoredPosition);
		Harness.Run("click Canvas/popupButton", "wait 0.1");
		Assert.InRange(popup.rectTransform.localScale.x, 0.01f, 0.99f);
		Harness.Run("wait 0.5");
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(origin, popup.rectTransform.anchoredPosition);
	}

	[Fact]
	public void WaveTilesLieEndToEndAndCostALife()
	{
		Harness.Start("MainScene");
		foreach (var wave in UnityEngine.Object.FindObjectsOfType<WaveObstacle>())
		{
			var size = wave.tilePrefab.GetComponent<BoxCollider>().size;
			var tiles = Enumerable.Range(0, wave.transform.childCount).Select(i => wave.transform.GetChild(i)).Where(t => t.gameObject.activeSelf).ToList();
			Assert.Equal(wave.count, tiles.Count);
			for (int i = 0; i < tiles.Count; i++)
			{
				Assert.Equal(size.z / 2 + size.z * i, tiles[i].localPosition.z, 3);
				Assert.Equal(-size.y / 2, tiles[i].localPosition.y, 3);
				Assert.Equal(13, tiles[i].gameObject.layer);
			}
		}
		Harness.Run("click Canvas/weeklyReward/claim", "wait 3", "click Canvas/weeklyReward/close", "click Canvas/startScreen/play", "wait 4");
		Assert.Equal(1, Game.Player.lifes);
	}
}
