using System;
using Newtonsoft.Json.Linq;

namespace Quest1.Level
{
	/// <summary>
	/// The day levels of the game data.
	/// </summary>
	public class LevelManager
	{
		/// <summary>The id of the chapter that holds the day levels.</summary>
		public const string DayLevelChapterPrefix = "day";

		private readonly JArray dayLevels;

		public LevelManager(JArray dayLevels)
		{
			this.dayLevels = dayLevels;
		}

		/// <summary>How many day levels dated the day of the given time are not completed.</summary>
		public int GetNotCompletedDayLevelsByDay(DateTime day)
		{
			int count = 0;
			foreach (var level in dayLevels)
			{
				if (((DateTime)level["date"]).Date == day.Date && !(bool)level["completed"])
					count++;
			}
			return count;
		}
	}
}
