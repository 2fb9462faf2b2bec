using Newtonsoft.Json.Linq;
using UnityEngine;
using Quest1.Level;
using Quest1.Level.ChapterManager;
using Quest1.Level.CharacterManager;

namespace Quest1
{
	/// <summary>
	/// Loads the game data and holds the managers that every scene reads.
	/// </summary>
	public class ResourceManagerBehaviour : MonoBehaviour
	{
		public static ChapterManager chapterManager;
		public static CharacterManager characterManager;
		public static LevelManager levelManager;

		void Awake()
		{
			var data = JObject.Parse(Resources.Load<TextAsset>("GameData").text);
			chapterManager = new ChapterManager((JArray)data["chapters"]);
			characterManager = new CharacterManager((JArray)data["characters"]);
			levelManager = new LevelManager((JArray)data["dayLevels"]);
		}
	}
}
