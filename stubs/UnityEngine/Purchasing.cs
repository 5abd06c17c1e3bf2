// Stand-in for the app store's billing, not a store: it answers unpaid. Only a test, through
// the internal switch, may make it answer paid.
using System;

namespace UnityEngine.Purchasing
{
	public static class Store
	{
		internal static bool testAnswersPaid;

		public static bool Purchase(string productId)
		{
			Console.WriteLine("purchase " + productId + (testAnswersPaid ? ": paid" : ": refused"));
			return testAnswersPaid;
		}
	}
}
