// Stand-in for the billing library's Unibiller (the app store can't be had here): every purchase
// answers unpaid and a restore finds nothing; it writes no purchase key.
using System;

public static class Unibiller
{
	public static void initiatePurchase(string productId)
	{
		Console.WriteLine("billing: purchase not paid");
	}

	public static void restoreTransactions()
	{
		Console.WriteLine("billing: nothing to restore");
	}
}
