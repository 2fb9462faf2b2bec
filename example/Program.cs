// The start: plays the engine's part for Quest1's scripts. Builds each scene's objects as its scene
// file would, starts them, taps and swipes as a player would, and prints what the scripts did.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Quest1;
using Quest1.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Each scene's objects, wired as the Inspector would, loaded and started.</summary>
public static class Scenes
{
	/// <summary>
	/// Sends Awake by name, as the engine would on load. The engine's SendMessage finds the method
	/// by reflection on each MonoBehaviour, so the private Awake runs and fills
	/// ResourceManagerBehaviour's static managers. Call this first, because Print, Main and the
	/// tests read those managers.
	/// </summary>
	public static void LoadGameData()
	{
		new GameObject("ResourceManager").AddComponent<ResourceManagerBehaviour>().gameObject.SendMessage("Awake");
	}

	public static CharacterSelectionBoxButton[] CharacterSelect()
	{
		// Builds one box for each entry of the game data's characters array, in file order, so box
		// i matches entry i. CharacterID is set before Start is sent, as an Inspector value would
		// be.
		return JObject.Parse(Resources.Load<TextAsset>("GameData").text)["characters"].Select(c =>
		{
			var box = new GameObject("Box");
			box.AddComponent<Animator>();
			var button = box.AddComponent<CharacterSelectionBoxButton>();
			button.CharacterID = (string)c["id"];
			box.SendMessage("Start");
			return button;
		}).ToArray();
	}

	/// <summary>
	/// The parent setter appends to the parent's child list, so the order of Child calls fixes the
	/// GetChild indices, and FindChild finds each child by this name.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public static Tuple<ChapterButtonsCreator, DayLevelsIndicator> ChapterSelect()
	{
		// Frames adds to timeSinceLevelLoad across scenes, so each scene starts its clock again at
		// 0.
		Time.timeSinceLevelLoad = 0;
		var row = new GameObject("Chapters").AddComponent<ChapterButtonsCreator>();
		row.ChapterPrefab = new GameObject("Chapter");
		row.ChapterPrefab.AddComponent<Animator>();
		row.ChapterPrefab.AddComponent<ChapterSelectionBoxButton>();
		// Program and the tests look these children up by name, and a renamed child makes
		// FindChild return null there.
		var sphere = Child(row.ChapterPrefab, "Sphere");
		sphere.AddComponent<MeshRenderer>();
		Child(sphere, "FirstLevelObject");
		Child(Child(sphere, "Available"), "Digit").AddComponent<MeshFilter>();
		Child(Child(sphere, "NotAvailable"), "Cost");
		row.CoinPrefab = new GameObject("Coin");
		row.CoinAbsencePrefab = new GameObject("CoinAbsence");
		row.DigitPrefab = new GameObject("Digit");
		row.DigitPrefab.AddComponent<MeshFilter>();
		// The ten meshes are named 0 to 9, so a digit object's mesh name reads as its digit, and
		// Meshes joins the digits 1, 5 and 0 into 150.
		row.DigitMeshs = Enumerable.Range(0, 10).Select(i => new Mesh { name = i.ToString() }).ToArray();
		row.Background = new GameObject("Background");
		Child(row.Background, "1").AddComponent<SpriteRenderer>();
		Child(row.Background, "2").AddComponent<SpriteRenderer>();
		row.SphereNotAvailableMaterial = new Material();
		row.PrevBtn = new GameObject("Prev");
		row.PrevBtn.AddComponent<Button>();
		row.NextBtn = new GameObject("Next");
		row.NextBtn.AddComponent<Button>();
		row.gameObject.SendMessage("Start");
		// SendMessage reaches only the object's own components, so each chapter that the row made
		// during its Start gets its own Start here. childCount is read after that Start, once
		// those children exist.
		for (int i = 0; i < row.transform.childCount; i++)
			row.transform.GetChild(i).gameObject.SendMessage("Start");

		var badge = new GameObject("DayLevels").AddComponent<DayLevelsIndicator>();
		badge.countText = badge.gameObject.AddComponent<Text>();
		badge.gameObject.SendMessage("Start");
		return Tuple.Create(row, badge);
	}

	public static Tuple<GamePauseButton, JetpackHintHand> Game()
	{
		// The clock is reset as in ChapterSelect, so the hint's printed times count from this
		// scene's start.
		Time.timeSinceLevelLoad = 0;
		var pause = new GameObject("Pause");
		var image = pause.AddComponent<Image>();
		image.sprite = new Sprite { name = "pause" };
		image.color = new Color(1, 0.8f, 0, 1);
		var button = pause.AddComponent<GamePauseButton>();
		button.PlayButtonSprite = new Sprite { name = "play" };
		button.ReloadButon = new GameObject("Reload");
		button.ReloadButon.SetActive(false);
		button.HomeButon = new GameObject("Home");
		button.HomeButon.SetActive(false);
		pause.SendMessage("Start");

		var hint = new GameObject("Hint");
		// Bind replaces the default Transform, since a RectTransform is a Transform.
		// GetComponent<RectTransform> then finds it, and the hand starts at y -160.
		hint.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, -160);
		var hand = hint.AddComponent<JetpackHintHand>();
		hint.SendMessage("Start");
		return Tuple.Create(button, hand);
	}

	public static RestorePurchase Shop()
	{
		// No Start is sent to this object: the caller calls Click directly, and IAP is set by hand
		// as the Inspector would set it.
		var shop = new GameObject("Shop").AddComponent<RestorePurchase>();
		shop.IAP = shop.gameObject.AddComponent<PurchaseManager>();
		return shop;
	}

	/// <summary>A player's tap; the scene asked for stays null unless the tap asks for one.</summary>
	public static void Tap(Component c)
	{
		// Cleared first, so a null read after the tap means this tap asked for no scene, not that
		// an earlier request remained. The three messages follow the engine's order for a click.
		Application.loadedLevelName = null;
		foreach (var m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
			c.gameObject.SendMessage(m);
	}

	/// <summary>Frames of deltaTime seconds each; an inactive object gets no Update.</summary>
	public static void Frames(Component c, int count, float deltaTime = 1 / 30f)
	{
		// Each frame sets deltaTime and adds it to timeSinceLevelLoad, so 30 frames at the default
		// 1/30 s advance the clock by 1 s. Time still passes while the object is inactive; only
		// Update is skipped.
		for (int i = 0; i < count; i++)
		{
			Time.deltaTime = deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			if (c.gameObject.activeSelf)
				c.gameObject.SendMessage("Update");
		}
	}
}

/// <summary>Plays each scene as a player would, a printed line a step.</summary>
public static class Program
{
	/// <summary>
	/// Joins the mesh names of the named child's children in child order; children named 1, 5 and 0
	/// give 150.
	/// </summary>
	static string Meshes(Transform t, string name)
	{
		t = t.FindChild(name);
		return string.Concat(Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<MeshFilter>().mesh.name));
	}

	static string Sprite(GameObject background, string layer)
	{
		return background.transform.FindChild(layer).GetComponent<SpriteRenderer>().sprite.name;
	}

	/// <summary>
	/// CurrentChapter serves as an index into the chapter list, not as an id, and that chapter's Id
	/// is printed.
	/// </summary>
	static void Print(string step, ChapterButtonsCreator row)
	{
		Console.WriteLine("{0}: chapter {1}, row x {2:0.###}, prev {3}, next {4}, background {5} under {6}", step,
			ResourceManagerBehaviour.chapterManager.GetAllChaptersData()[row.CurrentChapter].Id, row.transform.localPosition.x,
			row.PrevBtn.GetComponent<Button>().interactable, row.NextBtn.GetComponent<Button>().interactable,
			Sprite(row.Background, "1"), Sprite(row.Background, "2"));
	}

	/// <summary>
	/// The scenes run in order on shared static state, so each step sees what the one before left:
	/// the current character and chapter, Time.timeScale and PlayerPrefs.
	/// </summary>
	static void Main()
	{
		Scenes.LoadGameData();
		foreach (var box in Scenes.CharacterSelect())
		{
			Scenes.Tap(box);
			Console.WriteLine("character {0}: scene {1}, current {2}", box.CharacterID, Application.loadedLevelName,
				ResourceManagerBehaviour.characterManager.GetCurrentCharacterID());
		}

		var chapters = Scenes.ChapterSelect();
		var row = chapters.Item1;
		foreach (var chapter in Enumerable.Range(0, row.transform.childCount).Select(row.transform.GetChild))
		{
			var sphere = chapter.FindChild("Sphere");
			// Matching the name Coin counts the coins earned. StartsWith also matches CoinAbsence,
			// so the second count is every coin of the chapter, for example 5 of 8.
			var coins = Enumerable.Range(0, sphere.childCount).Select(i => sphere.GetChild(i).gameObject.name);
			Console.WriteLine("sphere {0}: x {1:0.###}, coins {2} of {3}, locked {4}, digit {5}, cost {6}",
				chapter.GetComponent<ChapterSelectionBoxButton>().ChapterID, chapter.localPosition.x,
				coins.Count(n => n == "Coin"), coins.Count(n => n.StartsWith("Coin")),
				sphere.GetComponent<MeshRenderer>().material == row.SphereNotAvailableMaterial,
				sphere.FindChild("Available").FindChild("Digit").GetComponent<MeshFilter>().mesh?.name, Meshes(sphere.FindChild("NotAvailable"), "Cost"));
		}
		Console.WriteLine("day levels badge: {0}", chapters.Item2.gameObject.activeSelf ? chapters.Item2.countText.text : "hidden");

		Print("loaded", row);
		// One second of frames runs before the swipe. After it, 3 frames at 1/30 s make the 0.1 s
		// that the next label names.
		Scenes.Frames(row, 30);
		CommonEvents.OnGameSwipe(CommonEvents.SwipeType.Left);
		Scenes.Frames(row, 3);
		Print("swiped left", row);
		CommonEvents.OnGameSwipe(CommonEvents.SwipeType.Left);
		Print("swiped left again 0.1 s later", row);
		Scenes.Frames(row, 100);
		Print("100 frames on", row);
		row.NextChapter();
		Print("next", row);
		row.NextChapter();
		Print("next again", row);
		row.PrevChapter();
		Print("prev", row);
		foreach (var i in new[] { 1, 2 })
		{
			var sphere = row.transform.GetChild(i).GetComponent<ChapterSelectionBoxButton>();
			Scenes.Tap(sphere);
			Console.WriteLine("chapter {0}: scene {1}, current {2}", sphere.ChapterID, Application.loadedLevelName,
				ResourceManagerBehaviour.chapterManager.GetCurrentChapterID());
		}
		// Ends the chapter scene as unloading it would, before the game scene is built.
		row.gameObject.SendMessage("OnDestroy");

		var game = Scenes.Game();
		// Six rounds of 15 frames at 1/30 s print the hand at 0.5, 1, 1.5 s and so on up to 3 s,
		// because Game reset the clock.
		for (int i = 0; i < 6; i++)
		{
			Scenes.Frames(game.Item2, 15);
			Console.WriteLine("hint at {0:0.#} s: y {1:0.#}", Time.timeSinceLevelLoad, game.Item2.GetComponent<RectTransform>().anchoredPosition.y);
		}
		var pause = game.Item1;
		foreach (var step in new[] { "paused", "resumed" })
		{
			pause.OnClick();
			Console.WriteLine("{0}: timeScale {1}, sprite {2}, reload {3}, home {4}", step, Time.timeScale,
				pause.GetComponent<Image>().sprite.name, pause.ReloadButon.activeSelf, pause.HomeButon.activeSelf);
		}

		// Nothing in this program marks a product owned, so the restore hands back no product and
		// the key stays unset.
		Scenes.Shop().Click();
		Console.WriteLine("restored: UnlimJumpUse set {0}", PlayerPrefs.HasKey("UnlimJumpUse"));
		// A fresh game scene is built, so its hint meets the purchase flag as it stands after the
		// restore.
		Console.WriteLine("new hint shows: {0}", Scenes.Game().Item2.gameObject.activeSelf);
	}
}
