using Newtonsoft.Json.Linq;

namespace Quest1.Level.ChapterManager
{
	/// <summary>
	/// One chapter record of the game data.
	/// </summary>
	public class ChapterData
	{
		private readonly JObject data;

		public ChapterData(JObject data)
		{
			this.data = data;
		}

		public string Id
		{
			get { return GetValue<string>("id", null); }
		}

		/// <summary>The coins in the chapter.</summary>
		public long CoinsCount
		{
			get { return GetValue<long>("coins", 0); }
		}

		/// <summary>The coins the player has earned in the chapter.</summary>
		public long CoinsUserMaxCount
		{
			get { return GetValue<long>("coinsUserMax", 0); }
		}

		/// <summary>The price of a locked chapter.</summary>
		public long Cost
		{
			get { return GetValue<long>("cost", 0); }
		}

		public bool Available
		{
			get { return GetValue<bool>("available", false); }
		}

		/// <summary>Any field of the record, or defaultValue where it is absent.</summary>
		public T GetValue<T>(string key, T defaultValue)
		{
			var value = data[key];
			return value == null ? defaultValue : value.ToObject<T>();
		}
	}
}
