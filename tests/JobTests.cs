/*
 * Plays the example's scenes under xUnit and asserts what each script did, with the expected
 * numbers taken from the GameData resource. xUnit builds a new instance for each fact. The
 * constructor therefore clears PlayerPrefs, sets timeScale back to 1 and reloads the managers
 * before each fact, and Dispose sends OnDestroy to the last chapter row after it. LoadRow does the
 * same teardown before building a new row, so a fact can load the row more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using Newtonsoft.Json.Linq;
using Quest1;
using Quest1.GUI;
using Quest1.Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Plays each job through the example's scenes, then checks the rules; one class, as the state is static.</summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// Holds the last row that LoadRow built; it stays null in facts that never load one, so
	/// Dispose skips it.
	/// </summary>
	private ChapterButtonsCreator row;

	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Scenes.LoadGameData();
	}

	public void Dispose()
	{
		if (row != null)
			row.gameObject.SendMessage("OnDestroy");
	}

	private DayLevelsIndicator LoadRow()
	{
		Dispose();
		var scene = Scenes.ChapterSelect();
		row = scene.Item1;
		return scene.Item2;
	}

	/// <summary>
	/// A null child name returns the sphere itself.
	/// </summary>
	private Transform Sphere(int i, string child)
	{
		var sphere = row.transform.GetChild(i).FindChild("Sphere");
		return child == null ? sphere : sphere.FindChild(child);
	}

	private SpriteRenderer Background(string layer)
	{
		return row.Background.transform.FindChild(layer).GetComponent<SpriteRenderer>();
	}

	[Fact]
	public void ChooseCharacter()
	{
		var boxes = Scenes.CharacterSelect();
		Scenes.Tap(boxes[1]);
		Assert.Equal("ChapterSelectScene", Application.loadedLevelName);
		Scenes.Tap(boxes[2]);
		Assert.Null(Application.loadedLevelName);
		Assert.Equal("girl", ResourceManagerBehaviour.characterManager.GetCurrentCharacterID());
	}

	[Fact]
	public void ChapterRow()
	{
		LoadRow();
		Assert.Equal(3, row.transform.childCount);
		// These are the earned coins and all coins per chapter, so chapter 0 shows 5 Coin and 8 -
		// 5 = 3 CoinAbsence objects. Only the first sphere shows FirstLevelObject, and only the
		// third has the locked material.
		var earned = new[] { 5, 2, 0 };
		var coins = new[] { 8, 12, 12 };
		for (int i = 0; i < 3; i++)
		{
			var names = Enumerable.Range(0, Sphere(i, null).childCount).Select(c => Sphere(i, null).GetChild(c).gameObject.name).ToList();
			Assert.Equal(i * row.width, row.transform.GetChild(i).localPosition.x, 3);
			Assert.Equal(earned[i], names.Count(n => n == "Coin"));
			Assert.Equal(coins[i] - earned[i], names.Count(n => n == "CoinAbsence"));
			Assert.Equal(i == 0, Sphere(i, "FirstLevelObject").gameObject.activeSelf);
			Assert.Equal(i == 2, Sphere(i, null).GetComponent<MeshRenderer>().material == row.SphereNotAvailableMaterial);
		}
		Assert.Equal("2", Sphere(1, "Available").FindChild("Digit").GetComponent<MeshFilter>().mesh.name);
		var cost = Sphere(2, "NotAvailable").FindChild("Cost");
		Assert.Equal("150", string.Concat(Enumerable.Range(0, cost.childCount).Select(i => cost.GetChild(i).GetComponent<MeshFilter>().mesh.name)));

		// With chapter id 2 current before loading, the row is expected to open already shifted to
		// -width * coef.
		ResourceManagerBehaviour.chapterManager.SetCurrentChapterID("2");
		LoadRow();
		Assert.Equal(-row.width * row.coef, row.transform.localPosition.x, 3);
	}

	[Fact]
	public void ChangeChapter()
	{
		LoadRow();
		Scenes.Frames(row, 30);
		CommonEvents.OnGameSwipe(CommonEvents.SwipeType.Left);
		// The second swipe, five frames after the first, is expected to leave CurrentChapter at 1
		// with layer 2 partway faded in. After 100 more frames, layer 2 holds the desert fully
		// opaque.
		Scenes.Frames(row, 5);
		CommonEvents.OnGameSwipe(CommonEvents.SwipeType.Left);
		Assert.Equal(1, row.CurrentChapter);
		Assert.Equal("Backgrounds/desert", Background("1").sprite.name);
		Assert.Equal("Backgrounds/forest", Background("2").sprite.name);
		Assert.InRange(Background("2").color.a, 0.5f, 0.99f);
		Scenes.Frames(row, 100);
		Assert.Equal(-row.width * row.coef, row.transform.localPosition.x, 3);
		Assert.Equal("Backgrounds/desert", Background("2").sprite.name);
		Assert.Equal(1, Background("2").color.a);

		CommonEvents.OnGameSwipe(CommonEvents.SwipeType.Left);
		row.NextChapter();
		Assert.Equal(2, row.CurrentChapter);
		Assert.False(row.NextBtn.GetComponent<Button>().interactable);
		Assert.True(row.PrevBtn.GetComponent<Button>().interactable);
		// Three calls from chapter 2 check that Prev stops at 0.
		for (int i = 0; i < 3; i++)
			row.PrevChapter();
		Assert.Equal(0, row.CurrentChapter);
		Assert.False(row.PrevBtn.GetComponent<Button>().interactable);
		Assert.True(row.NextBtn.GetComponent<Button>().interactable);

		// With ShowNextChapter set, the first load opens chapter 1 and the next opens chapter 0,
		// so the flag is expected to act on one load only.
		PlayerPrefs.SetInt("ShowNextChapter", 1);
		LoadRow();
		Assert.Equal(1, row.CurrentChapter);
		LoadRow();
		Assert.Equal(0, row.CurrentChapter);
	}

	[Fact]
	public void OpenChapter()
	{
		LoadRow();
		Scenes.Tap(row.transform.GetChild(1));
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
		Scenes.Tap(row.transform.GetChild(2));
		Assert.Null(Application.loadedLevelName);
		Assert.Equal("2", ResourceManagerBehaviour.chapterManager.GetCurrentChapterID());
	}

	[Fact]
	public void DayLevelsBadge()
	{
		// Doubled braces are literal braces for string.Format; {0} is both records' date and {1}
		// the second record's completed flag. Today with both records open gives 2, while tomorrow
		// leaves no level for today, so the badge hides.
		var levels = "[{{'date':'{0:yyyy-MM-dd}','completed':false}},{{'date':'{0:yyyy-MM-dd}','completed':{1}}}]";
		ResourceManagerBehaviour.levelManager = new LevelManager(JArray.Parse(string.Format(levels, DateTime.Today, "false")));
		Assert.Equal("2", LoadRow().countText.text);
		ResourceManagerBehaviour.levelManager = new LevelManager(JArray.Parse(string.Format(levels, DateTime.Today.AddDays(1), "true")));
		Assert.False(LoadRow().gameObject.activeSelf);
	}

	[Fact]
	public void Pause()
	{
		var pause = Scenes.Game().Item1;
		var image = pause.GetComponent<Image>();
		var sprite = image.sprite;
		var color = image.color;
		var events = new List<bool>();
		CommonEvents.PauseEvent += events.Add;
		// Setting a time scale other than 1 before pausing shows that resuming brings back the
		// earlier value, not 1.
		Time.timeScale = 0.5f;

		pause.OnClick();
		Assert.Equal(0, Time.timeScale);
		Assert.Same(pause.PlayButtonSprite, image.sprite);
		Assert.Equal(Color.white, image.color);
		Assert.True(pause.ReloadButon.activeSelf && pause.HomeButon.activeSelf);

		pause.OnClick();
		CommonEvents.PauseEvent -= events.Add;
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Same(sprite, image.sprite);
		Assert.Equal(color, image.color);
		Assert.False(pause.ReloadButon.activeSelf || pause.HomeButon.activeSelf);
		Assert.Equal(new[] { true, false }, events);
	}

	[Fact]
	public void JetpackHint()
	{
		var hand = Scenes.Game().Item2;
		// Each step is one frame of that many seconds, and each height is where the hand is
		// expected to be after it.
		var steps = new[] { 0.2f, 1f, 0.5f, 1f, 0.1f };
		var heights = new[] { -142f, -120f, -140f, -160f, -151f };
		for (int i = 0; i < steps.Length; i++)
		{
			Scenes.Frames(hand, 1, steps[i]);
			Assert.Equal(heights[i], hand.GetComponent<RectTransform>().anchoredPosition.y, 3);
		}
		// Turning the hint off is expected to hide the hand only at its next Update, not at once.
		JetpackHintHand.JetpackHintHand_Off();
		Assert.True(hand.gameObject.activeSelf);
		Scenes.Frames(hand, 1);
		Assert.False(hand.gameObject.activeSelf);
	}

	[Fact]
	public void RestorePurchases()
	{
		Scenes.Shop().Click();
		Assert.False(PlayerPrefs.HasKey("UnlimJumpUse"));
		Assert.True(Scenes.Game().Item2.gameObject.activeSelf);

		// The owned list is static and nothing here clears it, so the product stays owned for the
		// rest of the run.
		AppStore.MarkOwned(PurchaseManager.UnlimJumpProduct);
		Scenes.Shop().Click();
		Assert.False(Scenes.Game().Item2.gameObject.activeSelf);
	}

	[Fact]
	public void UnknownIdsAndAbsentFieldsFallBack()
	{
		Assert.False(ResourceManagerBehaviour.chapterManager.IsChapterAvailable("9"));
		Assert.False(ResourceManagerBehaviour.characterManager.IsCharacterAvailable("nobody"));
		// The last chapter record is expected to give no background and 0 coins, so both fall
		// back.
		var day = ResourceManagerBehaviour.chapterManager.GetAllChaptersData().Last();
		Assert.Equal("none", day.GetValue<string>("background", "none"));
		Assert.Equal(0, day.CoinsCount);
	}
}
