using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Quest1.Level.ChapterManager
{
	/// <summary>
	/// The chapters of the game data, in their order, and the current one.
	/// </summary>
	public class ChapterManager
	{
		private readonly List<ChapterData> chapters = new List<ChapterData>();
		private string currentChapterID;

		public ChapterManager(JArray data)
		{
			foreach (JObject chapter in data)
				chapters.Add(new ChapterData(chapter));
		}

		public List<ChapterData> GetAllChaptersData()
		{
			return chapters;
		}

		/// <summary>The first chapter until one is set.</summary>
		public string GetCurrentChapterID()
		{
			return currentChapterID ?? chapters[0].Id;
		}

		public void SetCurrentChapterID(string id)
		{
			currentChapterID = id;
		}

		public bool IsChapterAvailable(string id)
		{
			var chapter = chapters.Find(c => c.Id == id);
			return chapter != null && chapter.Available;
		}
	}
}
