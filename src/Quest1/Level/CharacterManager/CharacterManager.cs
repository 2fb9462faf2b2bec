using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Quest1.Level.CharacterManager
{
	/// <summary>
	/// The characters of the game data and the current one.
	/// </summary>
	public class CharacterManager
	{
		private readonly List<JObject> characters = new List<JObject>();
		private string currentCharacterID;

		public CharacterManager(JArray data)
		{
			foreach (JObject character in data)
				characters.Add(character);
		}

		public bool IsCharacterAvailable(string id)
		{
			var character = characters.Find(c => (string)c["id"] == id);
			return character != null && (bool)character["available"];
		}

		/// <summary>The first character until one is set.</summary>
		public string GetCurrentCharacterID()
		{
			return currentCharacterID ?? (string)characters[0]["id"];
		}

		public void SetCurrentCharacterID(string id)
		{
			currentCharacterID = id;
		}
	}
}
