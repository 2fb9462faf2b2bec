using System;

namespace Quest1
{
	/// <summary>
	/// Game-wide events: the swipes of the touch input and the pause state.
	/// </summary>
	public static class CommonEvents
	{
		public enum SwipeType
		{
			Left,
			Right
		}

		public static event Action<SwipeType> GameSwipe;
		public static event Action<bool> PauseEvent;

		public static void OnGameSwipe(SwipeType type)
		{
			if (GameSwipe != null)
				GameSwipe(type);
		}

		public static void OnPauseEvent(bool isPaused)
		{
			if (PauseEvent != null)
				PauseEvent(isPaused);
		}
	}
}
