// A stand-in for the app store's billing service, not the store: the player owns nothing unless a
// test's own call marks a product owned.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Quest1.Tests")]

namespace Billing
{
	/// <summary>The app store's billing service.</summary>
	public static class AppStore
	{
		private static readonly List<string> owned = new List<string>();

		internal static void MarkOwned(string productId)
		{
			owned.Add(productId);
		}

		/// <summary>Hands back each product the player owns.</summary>
		public static void RestoreTransactions(Action<string> onRestored)
		{
			foreach (var productId in owned)
				onRestored(productId);
		}
	}
}
